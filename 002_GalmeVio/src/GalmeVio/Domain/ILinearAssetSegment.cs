/*
 * Declares one segment of a linear asset on ICodeEntity, with an Order position, a Contiguous
 * flag, and nullable start and end latitude, longitude and altitude.
 */
namespace GalmeVio.Domain
{
    public interface ILinearAssetSegment : ICodeEntity
    {
        bool Contiguous { get; set; }

        string Description { get; set; }

        double? EndLatitude { get; set; }

        double? EndLongitude { get; set; }

        double? EndAltitude { get; set; }

        string EntityCode { get; set; }

        string EntityDescription { get; set; }

        int Order { get; set; }

        double? StartLatitude { get; set; }

        double? StartLongitude { get; set; }

        double? StartAltitude { get; set; }
    }
}
