using static GalmeVio.G;
using GalmeVio.Domain;
using System;

namespace GalmeVio.Model
{
    /// <summary>
    /// A GPS coordinate, along with some extra info.
    /// </summary>
    [Serializable]
    public class GpsCoordinate
    {
        /// <inheritdoc />
        /// <summary>
        /// Initialise the fields.
        /// </summary>
        public GpsCoordinate()
        {
            EntityType = Entities.None;
            Code = "";
            Barcode = "";
            Description = "";
            Latitude = "0";
            Longitude = "0";
            Altitude = "0";
            // This must run after Latitude and Longitude are set. It makes the stored text
            // non-empty, so the getter follows the fields.
            MarkerText = Latitude + "," + Longitude;

            DerivedType = Entities.None;
            DerivedTypeSecondary = Entities.None;
            DerivedLatitude = "0";
            DerivedLongitude = "0";
            DerivedAltitude = "0";
            LinearAssetHeadAltitude = "0";
            LinearAssetHeadLatitude = "0";
            LinearAssetHeadLongitude = "0";
        }

        /// <inheritdoc />
        public GpsCoordinate(string latitude, string longitude, string altitude)
        {
            // Unlike the default constructor, this one marks the coordinate as AssetStatus.
            EntityType = Entities.AssetStatus;
            Code = "";
            Barcode = "";
            Description = "";
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
            // Null arguments still give ",", which is non-empty, so the getter tracks the fields.
            MarkerText = latitude + "," + longitude;

            DerivedType = Entities.None;
            DerivedTypeSecondary = Entities.None;
            DerivedLatitude = "0";
            DerivedLongitude = "0";
            DerivedAltitude = "0";
            LinearAssetHeadAltitude = "0";
            LinearAssetHeadLatitude = "0";
            LinearAssetHeadLongitude = "0";
        }

        /// <summary>
        /// Maps to Google Map code
        /// </summary>
        public string Latitude;
        
        /// <summary>
        /// Maps to Google Map code
        /// </summary>
        public string Longitude;
        
        /// <summary>
        /// The coordinate's altitude.
        /// </summary>
        public string Altitude;

        /// <summary>
        /// The stored map label text.
        /// </summary>
        private string _markerText;
        
        /// <summary>
        /// The text for a map label.
        /// </summary>
        public string MarkerText
        {
            get
            {
                // The stored text only acts as a flag. When it is null or empty the label is
                // always "0,0", even if Latitude and Longitude are set later.
                if (string.IsNullOrEmpty(_markerText))
                {
                    return "0,0";
                }
                // The stored text is ignored here. The label is rebuilt from the current fields,
                // so later coordinate edits show up. For example, Latitude "51.5" and Longitude
                // "-0.1" give "51.5,-0.1".
                return Latitude + "," + Longitude;
            }
            set => _markerText = value;
        }

        /// <summary>
        /// The parent's type.
        /// </summary>
        public Entities DerivedType;

        /// <summary>
        /// The parent's secondary type.
        /// </summary>
        public Entities DerivedTypeSecondary;

        /// <summary>
        /// The parent's latitude.
        /// </summary>
        public string DerivedLatitude;

        /// <summary>
        /// The parent's longitude.
        /// </summary>
        public string DerivedLongitude;

        /// <summary>
        /// The parent's altitude.
        /// </summary>
        public string DerivedAltitude;

        /// <summary>
        /// The type.
        /// </summary>
        public Entities EntityType;

        /// <summary>
        /// The latitude of the linear asset's head.
        /// </summary>
        public string LinearAssetHeadLatitude;
        
        /// <summary>
        /// The longitude of the linear asset's head.
        /// </summary>
        public string LinearAssetHeadLongitude;
        
        /// <summary>
        /// The altitude of the linear asset's head.
        /// </summary>
        public string LinearAssetHeadAltitude;

        /// <summary>
        /// Is there already a coordinate for the parent?
        /// </summary>
        /// <returns>A flag.</returns>
        public bool IsDerivedAvailable()
        {
            // Without a parent type, the derived values are never used.
            if (DerivedType == Entities.None)
            {
                return false;
            }

            // Null or empty parts are rejected before calling Equals, which would throw on null.
            if (string.IsNullOrEmpty(DerivedLatitude) || string.IsNullOrEmpty(DerivedLongitude))
            {
                return false;
            }

            // A parent at exactly 0,0 counts as having no coordinate. Only the literal strings "0"
            // and "0.0" match, so "0.00" passes. A zero on just one axis is still accepted.
            if ((DerivedLatitude.Equals("0") || DerivedLatitude.Equals("0.0"))
                && (DerivedLongitude.Equals("0") || DerivedLongitude.Equals("0.0")))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The item code.
        /// </summary>
        public string Code;
        
        /// <summary>
        /// The item barcode.
        /// </summary>
        public string Barcode;
        
        /// <summary>
        /// The item description.
        /// </summary>
        public string Description;
    }
}
