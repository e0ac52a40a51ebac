/*
 * Checks DataAnnotations attributes on an object's properties and yields one xVal error per
 * failure.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using xVal.ServerSide;

namespace BrineRia.Model
{
    /// <summary>
    /// Turns the DataAnnotations attributes on an entity's properties into xVal errors.
    /// </summary>
    public static class DataAnnotationsValidation
    {
        public static IEnumerable<ErrorInfo> GetErrors(object instance)
        {
            // Runs only when enumerated, and each failing attribute gives its own error, so one
            // property can yield several.
            return from property in TypeDescriptor.GetProperties(instance).Cast<PropertyDescriptor>()
                   from attribute in property.Attributes.OfType<ValidationAttribute>()
                   where !attribute.IsValid(property.GetValue(instance))
                   select new ErrorInfo(property.Name, attribute.FormatErrorMessage(property.Name));
        }

        public static IEnumerable<ErrorInfo> GetErrors(this EntityBase entity)
        {
            // The cast makes overload resolution pick the object version instead of this method
            // calling itself.
            return GetErrors((object)entity);
        }
    }
}
