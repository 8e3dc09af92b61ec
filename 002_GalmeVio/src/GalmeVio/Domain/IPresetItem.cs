/*
 * Declares one preset question and answer on ICodeEntity, with a standard-list restriction, access
 * flags, a data type character, typed value slots for text, date, time, long, double, currency,
 * GPS and period, and a Clone method returning an IPresetItem.
 */
using static GalmeVio.G;
using System;
using System.Collections;

namespace GalmeVio.Domain
{
    public interface IPresetItem : ICodeEntity
    {
        string Question { get; set; }

        string Answer { get; set; }

        /// <summary>
        /// Sequence is a string, so sorting it as text would place 10 before 9.
        /// </summary>
        string Sequence { get; set; }

        string DefaultText { get; set; }

        string StandardListCode { get; set; }

        bool IsRestrictedToStdList { get; set; }

        Hashtable StandardListData { get; set; }

        bool IsReadOnly { get; set; }

        string Access { get; set; }

        bool IsAllowedRead { get; set; }

        char DataTypeChar { get; set; }

        string EntityTypeString { get; set; }

        string TypedUnicodeString { get; set; }

        DateTime? TypedDate { get; set; }

        DateTime? TypedTime { get; set; }

        long TypedLong { get; set; }

        double TypedDouble { get; set; }

        decimal TypedCurrency { get; set; }

        double TypedGPS { get; set; }

        int TypedPeriod { get; set; }

        bool IsUri { get; set; }

        string TypeKey { get; set; }

        IPresetItem Clone();
    }
}
