/*
 * Declares a settings contract for issuing, returning and moving entities: scanner menu barcodes,
 * fault-flag barcodes, default source and destination codes, numeric limits, approver switches,
 * and the headings, prompts and error texts shown during a transfer. Every member is a read-write
 * property with no logic, so an implementation only stores values and callers read them. Most
 * members are strings; a few are bools or ints, and one is a list of FaultAssetFlag. Nothing here
 * validates, defaults or relates one value to another, so any such rules belong to the
 * implementing and consuming code.
 */
using GalmeVio.Model;
using System.Collections.Generic;

namespace GalmeVio.Domain
{
    public interface IEntityTransferSettings
    {
        /// <summary>
        /// The interface neither initialises this list nor forbids null, so readers should handle
        /// both a null and an empty list.
        /// </summary>
        List<FaultAssetFlag> SetAssetFaultyBarcodes { get; set; }

        bool IsSerialNumberRequired { get; set; }

        /// <summary>
        /// A day count held as a plain int; the interface sets no range, so zero or negative values
        /// are not excluded at this level.
        /// </summary>
        int ReturnDateAutoFillIntervalInDays { get; set; }

        string AssetMaintConditionCodeForFaulty { get; set; }

        /// <summary>
        /// The three menu barcodes are separate strings, and nothing here stops two of them from
        /// holding the same value.
        /// </summary>
        string IssueReturnIssueMenuBarcode { get; set; }

        string IssueReturnReturnMenuBarcode { get; set; }

        string IssueReturnLogoutMenuBarcode { get; set; }

        /// <summary>
        /// An int limit with no declared range; the interface does not say what zero or a negative
        /// value means.
        /// </summary>
        int MaximumPendingReturnRecordsToDisplay { get; set; }

        /// <summary>
        /// Source defaults come as four strings, one each for area, cost centre, location and
        /// person, mirrored by the four destination defaults below.
        /// </summary>
        string DefaultSourceArea { get; set; }
        string DefaultSourceCostCentre { get; set; }
        string DefaultSourceLocation { get; set; }
        string DefaultSourcePerson { get; set; }

        string DefaultDestinationArea { get; set; }
        string DefaultDestinationCostCentre { get; set; }
        string DefaultDestinationLocation { get; set; }
        string DefaultDestinationPerson { get; set; }

        string IssueActionHeading { get; set; }
        string IssueActionHelp { get; set; }

        string ReturnActionHeading { get; set; }
        string ReturnActionHelp { get; set; }

        string CurrentSelectionsPanelHeader { get; set; }

        string TransferIssueCommentHeading { get; set; }
        string TransferReturnCommentHeading { get; set; }
        string CodeHeaderHeading { get; set; }
        string BarcodeHeaderHeading { get; set; }
        string QuantityHeading { get; set; }
        string ConfirmActionHeading { get; set; }
        string DescriptionHeading { get; set; }
        string RfidHeading { get; set; }
        string TypeHeaderHeading { get; set; }

        string SourceWidgeHeading { get; set; }
        string IssueDateHeading { get; set; }
        string DestinationHeading { get; set; }
        string ReturnDateHeading { get; set; }

        string TransferHistoryHeading { get; set; }

        string TransferHistorySubHeading1 { get; set; }
        string TransferHistorySubHeading2 { get; set; }

        string BarcodeScanHelpMessage { get; set; }

        string SourceSelectMessage { get; set; }
        string SourceMissingErrorMessage { get; set; }
        string SourceInvalidErrorMessage { get; set; }
        /// <summary>
        /// The confirm message is stored as three separate parts; this interface does not join them
        /// or say what goes between them.
        /// </summary>
        string SourceDoesNotMatchRecordsConfirmMessagePart1 { get; set; }
        string SourceDoesNotMatchRecordsConfirmMessagePart2 { get; set; }
        string SourceDoesNotMatchRecordsConfirmMessagePart3 { get; set; }
        string SourceMissmatchYesActionMessage { get; set; }
        string SourceMissmatchNoActionMessage { get; set; }

        string SelectAssetMessage { get; set; }
        string SelectStockMessage { get; set; }
        string SelectSerialMessage { get; set; }

        string DestinationSelectMessage { get; set; }
        string DestinationMissingErrorMessage { get; set; }
        string DestinationInvalidErrorMessage { get; set; }
        string DestinationEqualToSourceErrorMessage { get; set; }
        string DestinationDuplicateErrorMessage { get; set; }
        string DestinationChangeBlockedErrorMessage { get; set; }
        string TransferSuccessMessage { get; set; }
        string TransferAssetFailedMessage { get; set; }
        string TransferStockFailedMessage { get; set; }
        string FaultyItemScannedMessage { get; set; }
        string SerialNotFoundMessage { get; set; }

        string PrintReportHeadingIssue { get; set; }
        string PrintReportHeadingReturn { get; set; }
        string PrintReportActionHeading { get; set; }
        string PrintReportLoggedByHeading { get; set; }
        string PrintReportDateTimeOfTransferHeading { get; set; }
        string PrintReportRecipientSignatureHeading { get; set; }
        string StockIssueBlockedMessage { get; set; }
        string StockReturnBlockedMessage { get; set; }

        string FaultBarcodeForReturnsOnly { get; set; }
        string FaultBarcodeForAssetsOnly { get; set; }
        string FaultBarcodeCouldNotFindCorrectAsset { get; set; }
        string FaultBarcodeConditionCodeMissing { get; set; }
        string FaultBarcodeConditionConfirmMessage { get; set; }
        string IssueDateRequiredAndNotSuppliedMessage { get; set; }
        string ReturnDateRequiredAndNotSuppliedMessage { get; set; }
        string IssueDateMustBeLowerThanReturnDateMessage { get; set; }
        string IssueDateInvalid { get; set; }
        string ReturnDateInvalid { get; set; }

        //AssetMove
        string AssetMoveToProblemBlockedMessage { get; set; }
        string AssetMoveToWorkOrderBlockedMessage { get; set; }
        string AssetMoveHasChildAssetsPromptMessage { get; set; }
        string AssetMoveSingleChildPromptText { get; set; }
        string AssetMoveAllChildPromptText { get; set; }
        string MoveAllChildAssetsRecursivelyText { get; set; }
        string MoveChildAssetsCancelText { get; set; }

        string PendingReturnsSuppressSomeRecordsMessage { get; set; }

        //sound
        string IsIssueReturnErrorSoundPlayRequired { get; set; }
        string IsIssueReturnErrorSoundPlayClientFunctionName { get; set; }

        //Stock
        string StockItemSelectorDialogTitleText { get; set; }

        /// <summary>
        /// Asset and stock approver switches are read independently, and the interface does not tie
        /// either of them to TransferApproverCode.
        /// </summary>
        bool IsRequireApproverAsset { get; set; }
        bool IsRequireApproverStock { get; set; }
        bool IsUseIntegersForTransfer { get; set; }
        string TransferApproverCode { get; set; }
    }
}
