/*
 * Translates between enum members and the DataMapping attribute placed on them, using reflection.
 * GetMapping and GetEntityDataMapping read a mapped name from a member. GetEntityMapping goes the
 * other way and finds the G.Entities member whose attribute FullName equals a given code.
 */
using G = GalmeVio.G;
using GalmeVio.Model;
using System;
using System.Linq;
using System.Reflection;
using GalmeVio.Extensions;

namespace GalmeVio
{
    public class EnumHelper
    {
        /// <summary>
        /// Looks up the field named by the value's text. When that field carries a DataMapping
        /// attribute, its ColumnName is returned; otherwise the plain member name is returned.
        /// </summary>
        public static string GetMapping<T>(T value)
        {
            if (typeof(T).GetField(value.ToString()).HasDataMappingAttribute())
                return typeof(T).GetField(value.ToString()).ColumnName();
            return value.ToString();
        }

        public static string GetEntityDataMapping(G.Entities type)
        {
           
            // Returned unchanged when no field of G.Entities both matches the name and carries a
            // DataMapping attribute.
            string code = "NN";
            foreach (var prop in typeof(G.Entities).GetMembers())
            {
                if (prop.MemberType == MemberTypes.Field)
                {
                    if (prop.Name.Equals(type.ToString()) && prop.HasDataMappingAttribute())
                    {
                        // Treats the first custom attribute on the member as the DataMapping and
                        // takes its ShortName.
                        code= ((GalmeVio.Model.DataMapping)prop.GetCustomAttributes(false).ElementAt(0)).ShortName;
                        break;
                    }
                }
            }
            return code;
        }

        public static G.Entities GetEntityMapping(string hcEntityCode)
        {
            // Stays None when no attribute's FullName matches; the comparison is exact and
            // case-sensitive.
            G.Entities entity = G.Entities.None;
            foreach (var prop in typeof(G.Entities).GetMembers())
                if (prop.MemberType == MemberTypes.Field)
                {
                    DataMapping map = prop.GetCustomAttributes(false).FirstOrDefault(m => m.GetType() == typeof(DataMapping)) as DataMapping;
                    if (map != null)
                    {
                        if (map.FullName.Equals(hcEntityCode))
                        {
                            entity = (G.Entities)Enum.Parse( typeof( G.Entities), prop.Name);
                            break;
                        }
                    }
                }
            return entity;
        }
    }


}
