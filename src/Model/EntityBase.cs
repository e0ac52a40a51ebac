/*
 * Keeps each entity's scalar values in a per-instance dictionary keyed by the calling property's
 * name, so a property body is just a Get or Set call. Set reports changes to Entity Framework only
 * when the value differs. Many and One fetch related collections or references by relationship and
 * role name.
 */
using System.Collections.Generic;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Runtime.CompilerServices;

namespace BrineRia.Model
{
    /// <summary>
    /// Shared base of the entities: keeps each scalar and navigation property to one line, with the
    /// change reports and relationship lookups that generated EntityObject code makes.
    /// </summary>
    public abstract class EntityBase : EntityObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        protected T Get<T>([CallerMemberName] string property = null)
        {
            // An unset property reads as default(T); reading with a different T than was stored
            // throws on the cast.
            return _values.TryGetValue(property, out var value) ? (T)value : default(T);
        }

        protected void Set<T>(T value, [CallerMemberName] string property = null)
        {
            // Assigning the current value again raises no change reports.
            if (EqualityComparer<T>.Default.Equals(Get<T>(property), value))
                return;
            ReportPropertyChanging(property);
            // The store sits between the changing and changed reports, the order EF's change
            // tracking expects.
            _values[property] = value;
            ReportPropertyChanged(property);
        }

        protected EntityCollection<T> Many<T>(string relationship, string role) where T : class, IEntityWithRelationships
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<T>(relationship, role);
        }

        protected EntityReference<T> One<T>(string relationship, string role) where T : class, IEntityWithRelationships
        {
            return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<T>(relationship, role);
        }
    }
}
