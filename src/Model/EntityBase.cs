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
        protected void Set<T>(ref T field, T value, [CallerMemberName] string property = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            ReportPropertyChanging(property);
            field = value;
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
