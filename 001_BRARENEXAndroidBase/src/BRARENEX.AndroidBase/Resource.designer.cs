[assembly: global::Android.Runtime.ResourceDesignerAttribute("BRARENEX.AndroidBase.Resource", IsApplication = false)]

namespace BRARENEX.AndroidBase
{
    /// <summary>
    /// The resources of the library. The fields are not constant: the ids are the application's, filled in
    /// by name from its Resource class when the application starts.
    /// </summary>
    public partial class Resource
    {
        public partial class Animation
        {
            public static int slide_in_right;
            public static int slide_out_right;
        }

        public partial class Color
        {
            public static int colorGarveviaDarkBlue;
            public static int colorNodeSelected;
            public static int colorNodeTextSelected;
            public static int colorNodeTextUnselected;
            public static int colorNodeUnselected;
        }

        public partial class Dimension
        {
            public static int text_size;
            public static int text_size_minimum;
        }

        public partial class Drawable
        {
            public static int file_white_24;
            public static int folder_white_24;
            public static int ic_keyboard_arrow_down_black_24dp;
            public static int ic_keyboard_arrow_right_black_24dp;
            public static int ic_pin_black_36dp;
            public static int ic_pin_outline_black_36dp;
        }

        public partial class Id
        {
            public static int chipGroup;
            public static int action_info;
            public static int button_back;
            public static int button_barcode;
            public static int button_clear;
            public static int button_clear_hidden;
            public static int button_Done;
            public static int button_expand;
            public static int button_open_hidden_field;
            public static int button_pick;
            public static int button_pin;
            public static int button_reconnect;
            public static int button_rfid;
            public static int button_select;
            public static int button_track;
            public static int dial;
            public static int dialog_option1;
            public static int dialog_option1_icon;
            public static int dialog_option1_subtext;
            public static int dialog_option1_text;
            public static int dialog_option2;
            public static int dialog_option2_icon;
            public static int dialog_option2_subtext;
            public static int dialog_option2_text;
            public static int dialog_option3;
            public static int dialog_option3_icon;
            public static int dialog_option3_subtext;
            public static int dialog_option3_text;
            public static int dialog_subtitle;
            public static int dialog_title;
            public static int fab;
            public static int fabchild1;
            public static int fabchild2;
            public static int fabchild3;
            public static int footer_layout;
            public static int image_ascii;
            public static int image_chevron_down;
            public static int image_icon;
            public static int image_type;
            public static int list_child_nodes;
            public static int list_select_item;
            public static int menubutton;
            public static int negative_button;
            public static int node_text_line;
            public static int popup_footer;
            public static int popup_header;
            public static int presentation_field_checkbox;
            public static int presentation_field_hidden;
            public static int presentation_field_layout;
            public static int presentation_field_line;
            public static int recycler_view;
            public static int relative_layout;
            public static int snackbar_action;
            public static int snackbar_text;
            public static int spinner;
            public static int spinner_layout;
            public static int surface_view;
            public static int text_caption;
            public static int description_text;
            public static int file_name_text;
            public static int file_size_text;
            public static int text_group_label;
            public static int text_input;
            public static int text_input_hidden;
            public static int text_input_layout;
            public static int text_input_layout_hidden;
            public static int text_label;
            public static int text_rangeText;
            public static int text_status;
            public static int text_tag_description;
            public static int text_tag_id;
            public static int text_view;
            public static int toolbar;
            public static int tracker_bar_background;
            public static int tracker_bar_max_strength;
            public static int tracker_bar_strength;
            public static int txtInfo;
        }

        public partial class Layout
        {
            public static int activity_rfid_search;
            public static int activity_locate_tag;
            public static int activity_tree_picker;
            public static int fragment_gmv;
            public static int fragment_presentation_fields;
            public static int popup_custom_view_not_found;
            public static int speed_dial;
            public static int view_list_selection_popup;
            public static int view_actions_list_item;
            public static int view_attachment_input;
            public static int view_menubutton;
            public static int view_selectable_item_input;
            public static int view_spinner;
            public static int view_spinner_item;
            public static int view_spinner_item_open;
            public static int view_text_input;
            public static int view_tree_node;
        }

        public partial class Menu
        {
            public static int menu_add_entity_view;
            public static int menu_rfid;
        }

        public partial class Raw
        {
            public static int audit_scan_negative;
            public static int audit_scan_positive;
        }
    }
}
