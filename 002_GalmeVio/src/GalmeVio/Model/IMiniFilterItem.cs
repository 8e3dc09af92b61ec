/*
 * Filter criteria held as separate string lists, Prop, Key, Oper, Val and Val2, plus a list of
 * IsOrFilter flags.
 */
using System.Collections.Generic;

namespace GalmeVio.Model
{
    public interface IMiniFilterItem
    {
        List<string> Prop { get; set; }
        List<string> Key { get; set; }
        List<string> Oper { get; set; }
        List<string> Val { get; set; }
        List<string> Val2 { get; set; }
        List<bool> IsOrFilter { get; set; }
    }
}
