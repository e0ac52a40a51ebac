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
        public GeneralEntities() : base("name=GeneralEntities", "GeneralEntities") { }

        public ObjectSet<Settings> SettingsSet => _SettingsSet ?? (_SettingsSet = CreateObjectSet<Settings>("SettingsSet")); ObjectSet<Settings> _SettingsSet;
        public void AddToSettingsSet(Settings settings) => AddObject("SettingsSet", settings);
    }

    [EdmEntityType(NamespaceName = "GeneralModel", Name = "Settings")]
    public class Settings : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => _Id; set => Set(ref _Id, value); } int _Id;
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string TransactionServerIP { get => _TransactionServerIP; set => Set(ref _TransactionServerIP, value); } string _TransactionServerIP;
        [Range(1, 65535), EdmScalarProperty(IsNullable = false)] public int TransactionServerPort { get => _TransactionServerPort; set => Set(ref _TransactionServerPort, value); } int _TransactionServerPort;
        [EdmScalarProperty(IsNullable = false)] public bool DirectAuthorizationEnabled { get => _DirectAuthorizationEnabled; set => Set(ref _DirectAuthorizationEnabled, value); } bool _DirectAuthorizationEnabled;
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => _CreatedBy; set => Set(ref _CreatedBy, value); } string _CreatedBy;
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => _CreationDate; set => Set(ref _CreationDate, value); } DateTime _CreationDate;
        [EdmScalarProperty] public string ModifiedBy { get => _ModifiedBy; set => Set(ref _ModifiedBy, value); } string _ModifiedBy;
        [EdmScalarProperty] public DateTime? ModifiedDate { get => _ModifiedDate; set => Set(ref _ModifiedDate, value); } DateTime? _ModifiedDate;

        /// <summary>
        /// Throws a RulesException carrying every DataAnnotations error of the settings.
        /// </summary>
        public void Validate()
        {
            var errors = this.GetErrors().ToList();
            if (errors.Any())
                throw new RulesException(errors);
        }
    }
}
