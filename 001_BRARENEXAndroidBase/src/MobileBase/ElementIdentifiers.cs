/*
 * Supplies the identifier strings for dialogs, form fields, the tree picker, typeahead, scanner
 * and RFID search elements. Fixed identifiers are properties returning a literal of the form
 * Group.Name. Per-instance ones take a context string and append a suffix, so one context yields a
 * family of related ids. Both the code that sets an id and the code that looks it up must produce
 * the same text, so changing a value changes what those lookups find.
 */
using BRARENEX.MobileBase;

namespace MobileBase
{
    public static class ElementIdentifiers
    {
        #region Dialog

        public static class Dialog
        {
            /// <summary>
            /// Fixed text with the Dialog prefix, independent of any context; each read returns the
            /// same literal.
            /// </summary>
            public static string ScreenDateTimePicker => "Dialog.ScreenDateTimePicker";
            public static string ButtonCancelDateTimePicker => "Dialog.ButtonCancelDateTimePicker";
            public static string ButtonSelectDateTimePicker => "Dialog.ButtonSelectDateTimePicker";
            public static string ScreenListPicker => "Dialog.ScreenListPicker";
            public static string ListListPicker => "Dialog.ListListPicker";
            public static string ScreenAlertDialog => "Dialog.ScreenAlertDialog";
            public static string ButtonPositiveAlertDialog => "Dialog.ButtonPositiveAlertDialog";
            public static string ButtonNegativeAlertDialog => "Dialog.ButtonNegativeAlertDialog";
        }

        #endregion

        #region Fields

        /// <summary>
        /// Each method appends its suffix to the caller's context, e.g. TextFieldInput("Login")
        /// gives "Login.TextFieldInput"; string concatenation treats a null context as empty,
        /// giving ".TextFieldInput".
        /// </summary>
        public static class Field
        {
            public static string Item(string _Context) => _Context + ".Item";
            public static string TextFieldInput(string _Context) => _Context + ".TextFieldInput";
            public static string SwitchFieldYes(string _Context) => _Context + ".SwitchFieldYes";
            public static string SwitchFieldNo(string _Context) => _Context + ".SwitchFieldNo";
            public static string SwitchFieldActive(string _Context) => _Context + ".SwitchFieldActive";
            public static string SwitchFieldNone(string _Context) => _Context + ".SwitchFieldNone";
            public static string MultiFieldInput(string _Context) => _Context + ".MultiFieldInput";
            public static string ButtonBack(string _Context) => _Context + ".ButtonBack";
            public static string ButtonPicker(string _Context) => _Context + ".ButtonPicker";
            public static string ButtonBarcode(string _Context) => _Context + ".ButtonBarcode";
            public static string ButtonRfid(string _Context) => _Context + ".ButtonRfid";
            public static string ButtonPin(string _Context) => _Context + ".ButtonPin";
            public static string ButtonDelete(string _Context) => _Context + ".ButtonDelete";
            public static string LabelError(string _Context) => _Context + ".LabelError";
            public static string AndroidTextInputLayout(string _Context) => _Context + ".AndroidTextInputLayout";
            public static string TextFieldInputErrorMessage(string _Context) => _Context + ".TextFieldInputErrorMessage";

            /// <summary>
            /// No extra ListField segment is added: SpinnerList("Site") returns "Site.SpinnerList".
            /// </summary>
            public static class ListField
            {
                public static string SpinnerValue(string _Context) => _Context + ".SpinnerValue";
                public static string SpinnerOpen(string _Context) => _Context + ".SpinnerOpen";
                public static string SpinnerList(string _Context) => _Context + ".SpinnerList";
            }
        }

        #endregion

        #region Tree picker
        public static class TreePicker
        {
            public static string ScreenTreePicker => "TreePicker.ScreenTreePicker";

            public static string ListTreePicker => "TreePicker.ListTreePicker";

            public static string ButtonSelect => "TreePicker.ButtonSelect";

            /// <summary>
            /// Item here builds the same text as Field.Item, so only the context keeps tree rows
            /// apart from form fields.
            /// </summary>
            public static class Field
            {
                public static string Item(string _Context) => _Context + ".Item";
                public static string ImageArrow(string _Context) => _Context + ".ImageArrow";
            }
        }
        #endregion

        #region Typeahead
        public static class Typeahead
        {
            public static string ListTypeahead => "Typeahead.ListTypeahead";
            public static string ViewCaptureEntity => "Typeahead.ViewCaptureEntity";
        }
        #endregion

        #region Scanner

        public static class Scanner
        {
            public static string ScreenBarcode => "Scanner.ScreenBarcode";
            public static string ScreenRFID => "Scanner.ScreenRFID";
        }

        #endregion

        #region RfidSearch

        public static class RfidSearch
        {
            /// <summary>
            /// These are plain literals, so the $ is part of the value, e.g.
            /// "RfidSearch.$ScreenRfidSearch", and any matching code must use the same text.
            /// </summary>
            public static string ScreenRfidSearch => "RfidSearch.$ScreenRfidSearch";

            public static string ListRfidSearch => "RfidSearch.$ListRfidSearch";

        }
        #endregion
    }
}
