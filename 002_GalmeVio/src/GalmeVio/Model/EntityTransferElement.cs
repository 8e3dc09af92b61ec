using System;

using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class EntityTransferElement : IEntityTransferElement
    {
        private IAsset _assetdata;
        private IStock _stockdata;

        /// <summary>
        /// Clear never resets this, so it keeps the initial Asset unless a caller or the
        /// five-argument constructor changes it.
        /// </summary>
        public G.Entities EntityType { get; set; } = G.Entities.Asset;

        public EntityTransferElement()
        {
            this.Clear();
        }

        public EntityTransferElement(string type, string code, string barcode, string serial, string description)
        {
            this.Clear();
            this.EntityCode = code;
            this.EntityBarcode = barcode;
            this.EntitySerialNumber = serial;
            this.EntityName = description;
            // Matched case-insensitively; any other text leaves EntityType at Asset. A null type
            // throws here.
            if (type.ToLower().Equals("asset"))
                this.EntityType = G.Entities.Asset;
            else if (type.ToLower().Equals("stock"))
                this.EntityType = G.Entities.Stock;

            _assetdata = null;
            _stockdata = null;
        }

        public string SourceBarcode { get; set; }
        public string DestBarcode { get; set; }

        public string EntityCode { get; set; }

        public string EntityBarcode { get; set; }

        public string EntitySerialNumber { get; set; }

        public string EntityName { get; set; }

        public string StockItemCode { get; set; }

        public double Quantity { get; set; }

        public double AvailableQuantity { get; set; }

        public G.Entities SourceType { get; set; }

        public string SourceTypeDisplayName { get; set; }

        public string SourceCode { get; set; }

        public string SourceName { get; set; }

        public G.Entities DestType { get; set; }

        public string DestTypeDisplayName { get; set; }

        public string DestCode { get; set; }

        public string DestName { get; set; }

        public DateTime? TransDate { get; set; }

        public DateTime? TransTime { get; set; }

        public bool IsBarcodeAuditRequired { get; set; }

        public string AuditReference { get; set; }

        public string LastPromptAnswer { get; set; }

        public DateTime? Date1 { get; set; }
        public DateTime? Date2 {get; set;}

        /// <summary>
        /// Move any asset 'attached' to the target person to the same location as what is about to be assigned to the person.
        /// </summary>
        public bool IsMoveAssetLocationByPerson { get; set; }

        /// <summary>
        /// Move any asset 'attached' to the target person to the same cost-centre as what is about to be assigned to the person.
        /// </summary>
        public bool IsMoveAssetCostCentreByPerson { get; set; }

        /// <summary>
        /// Remember the location on the person to revert back (for the case of changing the location first, and the cost-centre second.
        /// </summary>
        public string OriginalPersonAttachedLocation { get; set; }

        /// <summary>
        /// Remember the cost-centre on the person to revert back (for the case of changing the location first, and the cost-centre second.
        /// </summary>
        public string OriginalPersonAttachedCostCentre { get; set; }

        /// <summary>
        /// Indicates if having moved the parent, also move-attached entities back recursively (that is, move the children, grand children etc., etc.)
        /// </summary>
        public bool IsMovingAttachedEntities { get; set; }

        /// <summary>
        /// Indicates the flag to decide how to move the child asset codes.
        /// </summary>
        public bool IsMovingAttachedEntitiesRecursively { get; set; }

        /// <summary>
        /// When confirming to proceed with the move recursively, after the UI dialog response, 
        /// the children ids to attach are appended to this property.
        /// </summary>
        public string ReponderChildEntitiyCodes { get; set; }

        public string ApproverCode { get; set; }

        /// <summary>
        /// Any type other than Asset, including Location, returns the stock slot.
        /// </summary>
        public object GetData()
        {
            if (EntityType == G.Entities.Asset)
                return _assetdata;
            else
                return _stockdata;
        }

        /// <summary>
        /// Which slot is written depends on the current EntityType, so set the type before calling
        /// this; changing the type later switches what GetData returns. A null object is ignored
        /// and the previous data kept.
        /// </summary>
        public void SetData(object obj)
        {
            if (obj == null) return;
            try
            {
                if (EntityType == G.Entities.Asset)
                    _assetdata = (IAsset)obj;
                else
                    _stockdata = (IStock)obj;
            }
            catch
            {
            }

        }

        /// <summary>
        /// Resets strings to empty, quantities to zero, and both ends to Location. TransDate, Date1
        /// and Date2 become today at midnight, while TransTime takes the current time including the
        /// clock. EntityType, the person-move flags, the remembered originals, the child codes and
        /// stored data are not touched.
        /// </summary>
        public void Clear()
        {
            EntityCode = "";
            EntityBarcode = "";
            EntitySerialNumber = "";
            EntityName = "";
            StockItemCode = "";
            Quantity = 0.0;
            AvailableQuantity = 0.0;
            AuditReference = "";
            LastPromptAnswer = "";
            SourceType = G.Entities.Location;
            SourceTypeDisplayName = "";
            SourceCode = "";
            SourceBarcode = "";
            SourceName = "";
            DestType = G.Entities.Location;
            DestTypeDisplayName = "";
            DestCode = "";
            DestBarcode = "";
            DestName = "";
            TransDate = DateTime.Today;
            Date1 = DateTime.Today;
            Date2 = DateTime.Today;
            TransTime = DateTime.Now;
            ApproverCode = "";
        }
    }
}
