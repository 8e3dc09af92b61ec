/*
 * Shows one non-cancelable progress dialog at a time through static state. Show builds an
 * indeterminate spinner beside a message and stores the dialog and its text view. Update rewrites
 * that message, and Dismiss closes the dialog and clears both references.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;

namespace BRARENEX.AndroidBase.Helpers {

    public static class ProgressPopupDialog {

        /// <summary>
        /// False both when no dialog is stored and when the stored one has been closed by other
        /// means.
        /// </summary>
        public static bool IsShowing {
            get {
                return progressDialog != null && progressDialog.IsShowing;
            }
        }

        public static Dialog progressDialog;
        public static TextView textMessage;

        /// <summary>
        /// Shows a PopupDialog with a progress.
        /// </summary>
        /// <param name="_Context">Context of the app.</param>
        /// <param name="_Message">Message to display.</param>
        public static void Show(Context _Context, string _Message) {

            try {

                LinearLayout l_Linear = new LinearLayout(_Context);
                l_Linear.Orientation = Orientation.Horizontal;
                // Padding values are in pixels, and centre gravity keeps the spinner and message
                // centred in a horizontal row.
                l_Linear.SetPadding(30, 30, 30, 30);
                l_Linear.SetGravity(GravityFlags.Center);

                // One wrap-content params instance with centre gravity is shared by the row, the
                // spinner and the message.
                LinearLayout.LayoutParams l_LayoutParam =
                        new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);

                l_LayoutParam.Gravity = GravityFlags.Center;
                l_Linear.LayoutParameters = l_LayoutParam;

                ProgressBar l_ProgressBar = new ProgressBar(_Context);
                l_ProgressBar.Indeterminate = true;
                l_ProgressBar.SetPadding(0, 0, 30, 0);
                l_ProgressBar.LayoutParameters = l_LayoutParam;

                textMessage = new TextView(_Context);
                textMessage.Text = _Message;
                textMessage.TextSize = 16;
                textMessage.LayoutParameters = l_LayoutParam;

                l_Linear.AddView(l_ProgressBar);
                l_Linear.AddView(textMessage);

                AlertDialog.Builder l_Builder = new AlertDialog.Builder(_Context);
                // Back presses and outside taps do not close it, so Dismiss has to be called.
                l_Builder.SetCancelable(false);
                l_Builder.SetView(l_Linear);

                // A dialog from an earlier Show is not dismissed here; its reference is replaced,
                // so Update and Dismiss reach only this newest one.
                progressDialog = l_Builder.Create();
                progressDialog.Show();

            }
            catch (Exception e) {
                throw e;
            }
        }

        /// <summary>
        /// Updates the progress popup message.
        /// </summary>
        public static void Update(string _Message) {
            // Does nothing before Show and after Dismiss, since both references are null then.
            if (progressDialog != null && textMessage != null) {
                textMessage.Text = _Message;
            }
        }

        /// <summary>
        /// Dismiss the progess popup.
        /// </summary>
        public static void Dismiss() {
            if (progressDialog != null) {
                // Clearing the text view first makes later Update calls no-ops. Nulling the dialog
                // makes repeated Dismiss calls harmless and IsShowing false.
                textMessage = null;
                progressDialog.Dismiss();
                progressDialog = null;
            }
        }
    }

}
