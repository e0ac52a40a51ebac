/*
 * Defines a context over the general model and its settings entity. Validate checks the settings'
 * DataAnnotations limits through DataAnnotationsValidation and reports every failure in one
 * RulesException.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

namespace BrineRia.Model
{
    public class GeneralEntities : ObjectContext
    {
        /// <summary>
        /// Reads the connection string named GeneralEntities from configuration and uses that name
        /// as the default container, so set names resolve against it.
        /// </summary>
        public GeneralEntities() : base("name=GeneralEntities", "GeneralEntities") { }

        /// <summary>
        /// The set is created on first access and cached in the field, so later reads return the
        /// same set.
        /// </summary>
        public ObjectSet<Settings> SettingsSet => _SettingsSet ?? (_SettingsSet = CreateObjectSet<Settings>("SettingsSet")); ObjectSet<Settings> _SettingsSet;
        public void AddToSettingsSet(Settings settings) => AddObject("SettingsSet", settings);
    }

    [EdmEntityType(NamespaceName = "GeneralModel", Name = "Settings")]
    public class Settings : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string TransactionServerIP { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Only 1 to 65535 passes, so a port of 0 adds a Range error in Validate.
        /// </summary>
        [Range(1, 65535), EdmScalarProperty(IsNullable = false)] public int TransactionServerPort { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public bool DirectAuthorizationEnabled { get => Get<bool>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }

        /// <summary>
        /// Throws a RulesException carrying every DataAnnotations error of the settings.
        /// </summary>
        public void Validate()
        {
            // ToList runs the lazy checks once, so Any and the exception see the same errors; with
            // none, the method returns quietly.
            var errors = this.GetErrors().ToList();
            if (errors.Any())
                throw new RulesException(errors);
        }
    }
}
