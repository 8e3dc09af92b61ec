/*
 * Describes a menu button: a fixed menu-button FieldType, an id, an icon resource name, a caption,
 * a background colour in hex and an enabled flag.
 */
namespace BRARENEX.MobileBase.PresentationFields
{
    public class MenuButtonPresentationField : FoundationPresentationField
    {
        public const string c_DefaultButtonColorHex = "#0077c0";
        public string IconResourceName { get; set; }
        public string BackgroundColorHex { get; set; }
        public string Caption { get; set; }
        public bool Enabled { get; set; }

        public MenuButtonPresentationField(string _MenuButtonId, string _IconResourceName, string _Caption, string _BackgroundColorHex = "", bool _Enabled = true)
        {
            FieldType = m_FieldType_MenuButton;
            FieldId = _MenuButtonId;
            IconResourceName = _IconResourceName;
            Caption = _Caption;
            // A null or empty colour falls back to the default blue hex value.
            BackgroundColorHex = string.IsNullOrEmpty(_BackgroundColorHex) ? c_DefaultButtonColorHex : _BackgroundColorHex;
            Enabled = _Enabled;
        }
    }
}
