using System.Collections.Generic;

using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Represents the UI result response to continue, confirm, or abort processing about moving an entity.
    /// </summary>
    public class EntityMoveUserResponse
    {
        public string Cmd { get; set; }

        public string DestinationTypeName { get; set; }

        public string DestinationCode { get; set; }

        public string AssetCode { get; set; }

        /// <summary>
        /// Not initialised here, so it stays null unless the sender supplies it.
        /// </summary>
        public List<string> ChildAssetCodes { get; set; }

        public bool IsMoveRecursive { get; set; }
    }
}
