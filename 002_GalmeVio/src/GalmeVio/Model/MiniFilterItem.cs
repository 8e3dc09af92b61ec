/*
 * Holds filter criteria in five lists of strings and one list of flags, all created empty by the
 * constructor so callers can append without null checks.
 */
using System.Collections.Generic;

namespace GalmeVio.Model
{
    public class MiniFilterItem:IMiniFilterItem
    {
        public List<string> Prop { get; set; }
        public List<string> Key { get; set; }
        public List<string> Oper { get; set; }
        public List<string> Val { get; set; }
        public List<string> Val2 { get; set; }
        public List<bool> IsOrFilter { get; set; }

        /// <summary>
        /// Nothing here keeps the six lists the same length.
        /// </summary>
        public MiniFilterItem()
        {
            Prop = new List<string>();
            Key = new List<string>();
            Oper = new List<string>();
            Val = new List<string>();
            Val2 = new List<string>();
            IsOrFilter = new List<bool>();
        }
    }
}
