/*
 * Holds the settings for issuing, returning and transferring entities: feature flags, numeric
 * limits, default source and destination values, and many user-facing headings and messages. The
 * constructor first assigns defaults to the non-string values. It then uses reflection to give
 * every public string property a placeholder built by HcGlobalTools.GetDummyKeyText from that
 * property's name. Finally it overrides two of those strings. Callers can replace any value
 * through its setter, and a string that is never set keeps its placeholder.
 */
using GalmeVio.Domain;
using GalmeVio;
using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    public class EntityTransferSettings : IEntityTransferSettings
    {

        /// <summary>
        /// The order of steps matters here. The reflection loop writes to every string property, so
        /// string defaults must be assigned after it, as at the end of this constructor. Any
        /// assignment placed before the loop would be overwritten by a placeholder.
        /// </summary>
        public EntityTransferSettings()
        {
            // default settings used if they are not specified in DB
            IsSerialNumberRequired = false;
            // Starts at one day until a stored value replaces it.
            ReturnDateAutoFillIntervalInDays = 1;
            // Starts as an empty list rather than null, so code that reads it can enumerate it
            // without a null check.
            SetAssetFaultyBarcodes = new List<FaultAssetFlag>();
            // Caps the pending return records shown at ten by default.
            MaximumPendingReturnRecordsToDisplay = 10;

            // The type is named directly instead of using GetType(), so properties declared only
            // in a subclass are not given placeholders.
            Type t = typeof(EntityTransferSettings);

            // Without binding flags this returns the public properties, which here are all the
            // auto-properties below.
            System.Reflection.PropertyInfo[] properties = t.GetProperties();

            foreach (System.Reflection.PropertyInfo property in properties)
            {
                // The bool, int and List properties are skipped, so they keep the values assigned
                // above or their type defaults. IsIssueReturnErrorSoundPlayRequired is declared as
                // a string, so it receives a placeholder like the messages do.
                if (property.PropertyType != typeof(string))
                    continue;

                // fill with place holders in case we missed one in the actual settings table
                property.SetValue(this, HcGlobalTools.GetDummyKeyText(property.Name), null);
            }

            // Replaces the placeholder that the loop wrote for this property.
            AssetMaintConditionCodeForFaulty = "SYSTEM";
            // Replaces the placeholder with an empty string instead of leaving the dummy text.
            TransferApproverCode = "";
        }

        #region Configuration Settings

        // Globals Settings

        public bool IsSerialNumberRequired { get; set; }

        public int ReturnDateAutoFillIntervalInDays { get; set; }

        /// <summary>
        /// Starts as "SYSTEM" from the constructor rather than as a placeholder.
        /// </summary>
        public string AssetMaintConditionCodeForFaulty { get; set; }

        public List<FaultAssetFlag> SetAssetFaultyBarcodes { get; set; }

        public string IssueReturnIssueMenuBarcode { get; set; }

        public string IssueReturnReturnMenuBarcode { get; set; }

        public string IssueReturnLogoutMenuBarcode { get; set; }

        public int MaximumPendingReturnRecordsToDisplay { get; set; }
        
        /// <summary>
        /// Each default source and destination value below starts as its placeholder text until a
        /// caller sets it.
        /// </summary>
        public string DefaultSourceArea { get; set; }
        
        public string DefaultSourceCostCentre { get; set; }
        
        public string DefaultSourceLocation { get; set; }
        
        public string DefaultSourcePerson { get; set; }
        
        public string DefaultDestinationArea { get; set; }
        
        public string DefaultDestinationCostCentre { get; set; }
        
        public string DefaultDestinationLocation { get; set; }
        
        public string DefaultDestinationPerson { get; set; }

        // IssueEntity Page Messages
        public string IssueActionHeading { get; set; }
        public string IssueActionHelp { get; set; }
        public string ReturnActionHeading { get; set; }
        public string ReturnActionHelp { get; set; }
        public string CurrentSelectionsPanelHeader { get; set; }
        public string TransferIssueCommentHeading { get; set; }
        public string TransferReturnCommentHeading { get; set; }
        
        // Sources and Destination entity Grid Column Titles
        public string CodeHeaderHeading { get; set; }
        public string BarcodeHeaderHeading { get; set; }
        public string QuantityHeading { get; set; }
        public string ConfirmActionHeading { get; set; }
        public string DescriptionHeading { get; set; }
        public string RfidHeading { get; set; }
        public string TypeHeaderHeading { get; set; }

        // Various non-constant widget headings
        public string SourceWidgeHeading { get; set; }
        public string IssueDateHeading { get; set; }
        public string DestinationHeading { get; set; }
        public string ReturnDateHeading { get; set; }
        public string TransferHistoryHeading { get; set; }
        public string TransferHistorySubHeading1 { get; set; }
        public string TransferHistorySubHeading2 { get; set; }
        
        // Barcode Scanning
        public string BarcodeScanHelpMessage { get; set; }

        // Source
        public string SourceSelectMessage { get; set; }
        public string SourceMissingErrorMessage { get; set; }
        public string SourceInvalidErrorMessage { get; set; }
        /// <summary>
        /// These three parts are kept as separate properties, and each one gets its own
        /// placeholder.
        /// </summary>
        public string SourceDoesNotMatchRecordsConfirmMessagePart1 { get; set; }
        public string SourceDoesNotMatchRecordsConfirmMessagePart2 { get; set; }
        public string SourceDoesNotMatchRecordsConfirmMessagePart3 { get; set; }
        public string SourceMissmatchYesActionMessage { get; set; }
        public string SourceMissmatchNoActionMessage { get; set; }

        // Destination
        public string DestinationSelectMessage { get; set; }
        public string DestinationMissingErrorMessage { get; set; }
        public string DestinationInvalidErrorMessage { get; set; }
        public string DestinationEqualToSourceErrorMessage { get; set; }
        public string DestinationDuplicateErrorMessage { get; set; }
        public string DestinationChangeBlockedErrorMessage { get; set; }

        // Grid & Barcode
        public string SelectAssetMessage { get; set; }
        public string SelectStockMessage { get; set; }
        public string SelectSerialMessage { get; set; }

        // Transfer Confirmations
        public string TransferSuccessMessage { get; set; }
        public string TransferAssetFailedMessage { get; set; }
        public string TransferStockFailedMessage { get; set; }

        /// <summary>
        /// Like every string message here, this holds the placeholder for its own property name
        /// until a caller assigns it.
        /// </summary>
        public string FaultyItemScannedMessage { get; set; }

        public string SerialNotFoundMessage { get; set; }
        
        // Printing Report
        public string PrintReportHeadingIssue { get; set; }
        public string PrintReportHeadingReturn { get; set; }
        public string PrintReportActionHeading { get; set; }
        public string PrintReportLoggedByHeading { get; set; }
        public string PrintReportDateTimeOfTransferHeading { get; set; }
        public string PrintReportRecipientSignatureHeading { get; set; }


        public string StockIssueBlockedMessage { get; set; }
        public string StockReturnBlockedMessage { get; set; }

        /// <summary>
        /// Each of these fault-barcode messages gets its own name-keyed placeholder from the
        /// constructor.
        /// </summary>
        public string FaultBarcodeForReturnsOnly { get; set; }
        public string FaultBarcodeForAssetsOnly { get; set; }
        public string FaultBarcodeCouldNotFindCorrectAsset { get; set; }
        public string FaultBarcodeConditionCodeMissing { get; set; }
        public string FaultBarcodeConditionConfirmMessage { get; set; }

        public string IssueDateRequiredAndNotSuppliedMessage { get; set; }
        public string ReturnDateRequiredAndNotSuppliedMessage { get; set; }
        public string IssueDateMustBeLowerThanReturnDateMessage { get; set; }
        public string IssueDateInvalid { get; set; }
        public string ReturnDateInvalid { get; set; }


        #region Asset Move parents to child messages

        public string AssetMoveToProblemBlockedMessage { get; set; }

        public string AssetMoveToWorkOrderBlockedMessage { get; set; }

        public string AssetMoveHasChildAssetsPromptMessage { get; set; }

        public string AssetMoveSingleChildPromptText { get; set; }

        public string AssetMoveAllChildPromptText { get; set; }

        public string MoveAllChildAssetsRecursivelyText { get; set; }

        public string MoveChildAssetsCancelText { get; set; }
        #endregion

        #region IssueReturn Pending Records

        public string PendingReturnsSuppressSomeRecordsMessage { get; set; }


        #endregion

        #region Etc

        /// <summary>
        /// This is a string rather than a bool, so its starting value is placeholder text and not
        /// false.
        /// </summary>
        public string IsIssueReturnErrorSoundPlayRequired { get; set; }
        public string IsIssueReturnErrorSoundPlayClientFunctionName { get; set; }
        public string StockItemSelectorDialogTitleText { get; set; }

        #endregion
        #endregion

        /// <summary>
        /// The constructor never sets these three flags, so they start as false, the default for
        /// bool.
        /// </summary>
        public bool IsRequireApproverAsset { get; set; }
        public bool IsRequireApproverStock { get; set; }
        
        public bool IsUseIntegersForTransfer { get; set; }
        
        /// <summary>
        /// Starts as an empty string, because the constructor overwrites its placeholder after the
        /// reflection loop.
        /// </summary>
        public string TransferApproverCode { get; set; }
        
    }
}
