/*
 * Carries the result of a move: dialog settings, an audit comment, a faulty flag, an error message
 * and a ResponderMoveAttachedAssets instance. The constructor sets each string to empty and each
 * flag to false. IsShowDialog and HasErrorMessage therefore start false and turn true only once a
 * non-empty prompt or error is assigned.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class EntityMoveResult
    {
        public EntityMoveResult()
        {
            this.IsYesNoDialog = false;
            this.IsShowCommentTextBoxOnDialog = false;
            this.DialogWarningPromptText = "";
            this.ErrorMessage = "";
            this.WasAssetJustFlaggedAsFaulty = false;
            this.AuditLogCommentText = "";

            this.ResultMoveAttachedAssets = new ResponderMoveAttachedAssets();
        }

        public bool IsShowDialog
        {
            get { return !string.IsNullOrEmpty(DialogWarningPromptText); }
        }

        public bool IsYesNoDialog { get; set; }

        public bool IsShowCommentTextBoxOnDialog { get; set; }

        public string DialogWarningPromptText { get; set; }

        public bool WasAssetJustFlaggedAsFaulty { get; set; }

        public string AuditLogCommentText { get; set; }

        public bool HasErrorMessage
        {
            get { return !string.IsNullOrEmpty(ErrorMessage); }
        }

        public string ErrorMessage { get; set; }

        public ResponderMoveAttachedAssets ResultMoveAttachedAssets { get; set; }
    }
}
