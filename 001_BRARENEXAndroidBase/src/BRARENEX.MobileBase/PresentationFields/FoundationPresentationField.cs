/*
 * Holds the identity shared by every presentation field: its type tag, id, value type, entity code
 * and accessibility text. Derived fields set FieldType to one of the constants below, as the menu
 * button field does. Every string property starts empty except FieldEntityCode, which stays null
 * until it is assigned.
 */
namespace BRARENEX.MobileBase.PresentationFields {
    public class FoundationPresentationField
    {
        #region Field Types
        /// <summary>
        /// FieldType values are compared as exact strings. Four of them (SecondaryText, JobItem,
        /// Multi, Detail) have no underscore after "FieldType", so compare through these constants
        /// rather than retyping the text.
        /// </summary>
        public const string m_FieldType_SelectableEntity = "FieldType_SelectableEntity";
        public const string m_FieldType_List = "FieldType_List";
        public const string m_FieldType_Actions = "FieldType_Actions";
        public const string m_FieldType_Text = "FieldType_Text";
        public const string m_FieldType_Rfid = "FieldType_Rfid";
        public const string m_FieldType_Boolean = "FieldType_Boolean";
        public const string m_FieldType_Number = "FieldType_Number";
        public const string m_FieldType_Currency = "FieldType_Currency";
        public const string m_FieldType_Date = "FieldType_Date";
        public const string m_FieldType_Time = "FieldType_Time";
        public const string m_FieldType_DateTime = "FieldType_DateTime";
        public const string m_FieldType_Code = "FieldType_Code";
        public const string m_FieldType_SecondaryText = "FieldTypeSecondaryText";
        public const string m_FieldType_JobItem = "FieldTypeJobItem";
        public const string m_FieldType_Multi = "FieldTypeMulti";
        public const string m_FieldType_Detail = "FieldTypeDetail";
        public const string m_FieldType_SuggestedParent = "FieldType_SuggestedParent";
        public const string m_FieldType_Attachment = "FieldType_Attachment";
        public const string m_FieldType_MenuButton = "FieldType_MenuButton";
        public const string m_FieldType_Sort = "FieldType_Sort";
        #endregion

        /// <summary>
        /// This is the only property without an initializer, so it is null on a new instance.
        /// </summary>
        public string FieldEntityCode { get; set; }
        public string FieldId { get; set; } = string.Empty;
        public string FieldType { get; set; } = string.Empty;
        public string ValueType { get; set; } = string.Empty;
        public string AccessibilityContext { get; set; } = string.Empty;
    }
}
