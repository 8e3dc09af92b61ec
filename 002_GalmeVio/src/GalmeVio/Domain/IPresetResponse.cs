/*
 * Declares one stored preset answer identified by type, code and item, with a text slot and
 * nullable typed slots for date, time, long, double, currency, GPS and period.
 */
using System;

namespace GalmeVio.Domain
{
    public interface IPresetResponse
    {
        string Type { get; set; }

        string Code { get; set; }

        string Item { get; set; }

        string DataText { get; set; }

        DateTime? DataDate { get; set; }

        DateTime? DataTime { get; set; }

        int? DataLong { get; set; }

        double? DataDouble { get; set; }

        decimal? DataCurrency { get; set; }

        double? DataGPS { get; set; }

        int? DataPeriod { get; set; }

        string TypeKey { get; set; }
    }
}
