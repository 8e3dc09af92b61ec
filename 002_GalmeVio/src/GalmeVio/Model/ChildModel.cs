/*
 * Attribute naming a related model type; the parameterless constructor leaves Type null.
 */
using System;

namespace GalmeVio.Model
{
    public class ChildModel : Attribute
    {
        public ChildModel()
        {
            Type = null;
        }

        public ChildModel(string type)
        {
            Type = type;
        }

        public string Type { get; set; }
    }
}
