/*
 * Converts between objects and name-to-value dictionaries by reflection. ToObject sets public
 * properties on a new T from the entries, and AsDictionary reads an object's properties back out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GalmeVio.Extensions
{
    public static class ObjectExtensions
    {
        public static T ToObject<T>(this IDictionary<string, object> source) where T : class, new()
        {
            var someObject = new T();
            var someObjectType = someObject.GetType();

            foreach (var item in source)
            {
                // A key with no matching property makes GetProperty return null, so SetValue
                // throws; a value of the wrong type also throws.
                someObjectType.GetProperty(item.Key).SetValue(someObject, item.Value, null);
            }

            return someObject;
        }

        /// <summary>
        /// Default flags read only public instance properties declared on the runtime type itself,
        /// leaving out inherited ones.
        /// </summary>
        public static IDictionary<string, object> AsDictionary(this object source, BindingFlags bindingAttr = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance)
        {
            return source.GetType().GetProperties(bindingAttr).ToDictionary
            (
                propInfo => propInfo.Name,
                propInfo => propInfo.GetValue(source, null)
            );

        }
    }
}
