using Android.App;
using Android.Content;
using Android.Widget;
using MobileBase;
using System;
using System.Threading.Tasks;

namespace BRARENEX.AndroidBase.Helpers {

    /// <summary>
    /// Shows a dialog with a title, a message, a positive and a negative button (an empty label leaves the button out)
    /// and, when asked, a check box; the task gives true when the positive button is pressed.
    /// </summary>
    public static class DisplayCustomDialog {

        //--------------- FIELDS ---------------//

        private static AlertDialog m_Dialog;
        private static string m_Message;

        //--------------- EVENTS ---------------//

        public static event EventHandler PositiveButtonClick;
        public static event EventHandler<CompoundButton.CheckedChangeEventArgs> CheckedChanged;

        //--------------- PROPERTIES ---------------//

        public static bool IsShowing {
            get {
                return m_Dialog != null && m_Dialog.IsShowing;
            }
        }

        //--------------- FUNCTIONS ---------------//

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public static Task<bool> Show(Context _Context, string _Title, string _Message, string _PositiveText, string _NegativeText,
            IconType _IconType = IconType.none, bool _ShowCheckbox = false, string _CheckboxText = "") {

            var l_Result = new TaskCompletionSource<bool>();
            m_Message = _Message;

            AlertDialog.Builder l_Builder = new AlertDialog.Builder(_Context);
            l_Builder.SetTitle(_Title);
            l_Builder.SetMessage(_Message);
            l_Builder.SetCancelable(false);

            if (_ShowCheckbox) {
                CheckBox l_CheckBox = new CheckBox(_Context);
                l_CheckBox.Text = _CheckboxText;
                l_CheckBox.CheckedChange += (_Sender, _Args) => CheckedChanged?.Invoke(_Sender, _Args);
                l_Builder.SetView(l_CheckBox);
            }

            if (!string.IsNullOrEmpty(_PositiveText)) {
                l_Builder.SetPositiveButton(_PositiveText, (_Sender, _Args) => {
                    PositiveButtonClick?.Invoke(_Sender, _Args);
                    l_Result.TrySetResult(true);
                });
            }

            if (!string.IsNullOrEmpty(_NegativeText)) {
                l_Builder.SetNegativeButton(_NegativeText, (_Sender, _Args) => l_Result.TrySetResult(false));
            }

            m_Dialog = l_Builder.Create();
            m_Dialog.DismissEvent += (_Sender, _Args) => l_Result.TrySetResult(false);
            m_Dialog.Show();

            return l_Result.Task;
        }

        /// <summary>
        /// Adds a line to the message of the dialog shown.
        /// </summary>
        public static void AddToMessage(string _Message) {
            if (m_Dialog != null) {
                m_Message = m_Message + "\n" + _Message;
                m_Dialog.SetMessage(m_Message);
            }
        }

        /// <summary>
        /// Dismisses the dialog shown.
        /// </summary>
        public static void DismissDialog() {
            if (m_Dialog != null) {
                m_Dialog.Dismiss();
                m_Dialog = null;
            }
        }
    }
}
