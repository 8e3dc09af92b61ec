#pragma warning disable 1591

// Names of the app resources in Resources/ that Resource.designer.cs lacks, numbered after it in its 0x7f scheme.

[assembly: global::Android.Runtime.ResourceDesignerAttribute("PelleRel.AndroidApp.Resource", IsApplication = true)]

namespace PelleRel.AndroidApp {
	
	public partial class Resource {
		
		public partial class Animation {
			
			/// <summary>
			/// Type byte 0x01. fade_in = 0x7f010000 splits into package 0x7f, type 0x01 and entry
			/// 0x0000, and the other three count up by one. Because these are const, their values
			/// are copied into code that uses them when that code is compiled, so changing a number
			/// here needs that code rebuilt too.
			/// </summary>
			public const int fade_in = 0x7f010000;
			public const int fade_out = 0x7f010001;
			public const int slide_in_right = 0x7f010002;
			public const int slide_out_right = 0x7f010003;
		}
		
		public partial class Array {
			
			/// <summary>
			/// Type byte 0x02. The names come in pairs, each _entries array directly followed by
			/// its _values array at the next entry, e.g. scanner_listener_entries at 0004 and
			/// scanner_listener_values at 0005.
			/// </summary>
			public const int camera_quality_entries = 0x7f020000;
			public const int camera_quality_values = 0x7f020001;
			public const int rfid_listener_entries = 0x7f020002;
			public const int rfid_listener_values = 0x7f020003;
			public const int scanner_listener_entries = 0x7f020004;
			public const int scanner_listener_values = 0x7f020005;
		}
		
		public partial class Color {
			
			/// <summary>
			/// Type byte 0x05. Entries are numbered in name order ignoring case, e.g.
			/// background_text_dark 0000, blue_A700 0001, colorGarveviaDarkBlue 0002; keeping that
			/// order means a name inserted mid-list moves every later value up by one.
			/// </summary>
			public const int background_text_dark = 0x7f050000;
			public const int blue_A700 = 0x7f050001;
			public const int colorGarveviaDarkBlue = 0x7f050002;
			public const int colorNodeSelected = 0x7f050003;
			public const int colorNodeTextSelected = 0x7f050004;
			public const int colorNodeTextUnselected = 0x7f050005;
			/// <summary>
			/// colorNodeUnselected (0006) comes after colorNodeTextUnselected (0005) because at the
			/// first letter where they differ, T sorts before U.
			/// </summary>
			public const int colorNodeUnselected = 0x7f050006;
			public const int greenWhite = 0x7f050007;
			public const int inactiveShiftColor = 0x7f050008;
			public const int light_green = 0x7f050009;
			public const int mediumOrange = 0x7f05000a;
			public const int shiftColor = 0x7f05000b;
			public const int yellowFade = 0x7f05000c;
		}
		
		public partial class Dimension {
			
			/// <summary>
			/// Type byte 0x06, eight entries from 0x0000 to 0x0007 in the same name order.
			/// </summary>
			public const int big_view_scan_area_size = 0x7f060000;
			public const int camera_scanner_height = 0x7f060001;
			public const int manual_barcode_entry_height = 0x7f060002;
			public const int small_view_scan_area_size = 0x7f060003;
			public const int summary_list_item_file_name_min_text_size = 0x7f060004;
			public const int summary_list_item_file_name_text_size = 0x7f060005;
			public const int text_size = 0x7f060006;
			/// <summary>
			/// text_size_minimum follows text_size because a name that is a prefix of another sorts
			/// first.
			/// </summary>
			public const int text_size_minimum = 0x7f060007;
		}
		
		public partial class Drawable {
			
			/// <summary>
			/// Type byte 0x07, running from 0x0000 to 0x004d, which makes 78 entries. The sync bar
			/// in MainActivity picks its icon by a name string through Resources.GetIdentifier, and
			/// that lookup does not use these constants.
			/// </summary>
			public const int access_point_network_off_white_48 = 0x7f070000;
			public const int access_point_network_white_48 = 0x7f070001;
			public const int addsmall = 0x7f070002;
			public const int alert_circle_outline = 0x7f070003;
			public const int audit_icon = 0x7f070004;
			public const int camera = 0x7f070005;
			public const int cics_default_cross = 0x7f070006;
			public const int cics_default_tick = 0x7f070007;
			public const int cics_menu_email = 0x7f070008;
			public const int cics_menu_setting_settings = 0x7f070009;
			public const int cics_menu_sync = 0x7f07000a;
			public const int cics_setting_cloud = 0x7f07000b;
			public const int cics_setting_photo_h = 0x7f07000c;
			public const int cics_setting_photo_l = 0x7f07000d;
			public const int cics_setting_photo_m = 0x7f07000e;
			public const int cics_setting_qr = 0x7f07000f;
			public const int cics_setting_reset = 0x7f070010;
			public const int cics_setting_reset_log = 0x7f070011;
			public const int cics_setting_rf = 0x7f070012;
			public const int cics_setting_timeout = 0x7f070013;
			public const int cics_setting_warning = 0x7f070014;
			public const int clipboard_arrow_right_white_48 = 0x7f070015;
			public const int clipboard_white_48 = 0x7f070016;
			public const int clock = 0x7f070017;
			public const int cloud_complete = 0x7f070018;
			public const int cloud_error = 0x7f070019;
			public const int database_export_black_48 = 0x7f07001a;
			public const int database_remove_white_48 = 0x7f07001b;
			public const int design_ic_visibility = 0x7f07001c;
			public const int design_ic_visibility_off = 0x7f07001d;
			public const int engineer = 0x7f07001e;
			public const int fab_dots = 0x7f07001f;
			public const int fab_plus_icon = 0x7f070020;
			public const int file_white_24 = 0x7f070021;
			public const int focus_auto = 0x7f070022;
			public const int folder_24p = 0x7f070023;
			public const int folder_white_24 = 0x7f070024;
			public const int ic_business_center_24dp = 0x7f070025;
			public const int ic_close = 0x7f070026;
			public const int ic_connected_30dp = 0x7f070027;
			public const int ic_cube_green = 0x7f070028;
			public const int ic_cube_outline_white_48dp = 0x7f070029;
			public const int ic_delete_black_24dp = 0x7f07002a;
			public const int ic_disconnected_30dp = 0x7f07002b;
			public const int ic_error = 0x7f07002c;
			public const int ic_file_document_box_check_outline_white_48dp = 0x7f07002d;
			public const int ic_filter_24dp = 0x7f07002e;
			public const int ic_help_rhombus_outline_white_48dp = 0x7f07002f;
			public const int ic_keyboard_arrow_down_black_24dp = 0x7f070030;
			public const int ic_keyboard_arrow_right_black_24dp = 0x7f070031;
			public const int ic_legend_cost_centre = 0x7f070032;
			public const int ic_legend_location = 0x7f070033;
			public const int ic_perm_identity_24dp = 0x7f070034;
			public const int ic_person_tag_yellow = 0x7f070035;
			public const int ic_pin_black_36dp = 0x7f070036;
			public const int ic_pin_outline_black_36dp = 0x7f070037;
			public const int ic_place_24dp = 0x7f070038;
			public const int ic_tools_white_48dp = 0x7f070039;
			public const int icon_close = 0x7f07003a;
			public const int illegal_character_glyph = 0x7f07003b;
			public const int lightning = 0x7f07003c;
			public const int location_icon = 0x7f07003d;
			public const int newAudit = 0x7f07003e;
			public const int notes = 0x7f07003f;
			public const int outline_menu_24 = 0x7f070040;
			public const int photos = 0x7f070041;
			public const int product_24p = 0x7f070042;
			public const int progress_check_white_48 = 0x7f070043;
			public const int progress_clock_white_48 = 0x7f070044;
			public const int progress_close_white_48 = 0x7f070045;
			public const int record_circle_outline = 0x7f070046;
			public const int safetynote = 0x7f070047;
			public const int search_window_rectangle = 0x7f070048;
			public const int servicenote = 0x7f070049;
			public const int settings = 0x7f07004a;
			public const int speedometer_black_48 = 0x7f07004b;
			public const int stock_adjustment_icon = 0x7f07004c;
			/// <summary>
			/// sync_circle_white_48 is the last drawable here at 0x004d, so a new drawable whose
			/// name sorts after it would take 0x7f07004e.
			/// </summary>
			public const int sync_circle_white_48 = 0x7f07004d;
		}
		
		public partial class Id {
			
			/// <summary>
			/// Type byte 0x0a holds view and menu item IDs, 231 entries from 0x0000 to 0x00e6.
			/// Names that differ only in case, such as barCodeButton and barcodeButton, are
			/// separate C# constants with separate values, 0x0021 and 0x0022.
			/// </summary>
			public const int action_edit = 0x7f0a0000;
			public const int action_filter = 0x7f0a0001;
			public const int action_info = 0x7f0a0002;
			/// <summary>
			/// action_logout, action_settings, action_sync_log and action_sync_status (0003, 0007,
			/// 0008, 0009) are the case labels of MainActivity's options menu switch, so their
			/// values must stay distinct.
			/// </summary>
			public const int action_logout = 0x7f0a0003;
			public const int action_properties = 0x7f0a0004;
			public const int action_save = 0x7f0a0005;
			public const int action_select = 0x7f0a0006;
			public const int action_settings = 0x7f0a0007;
			public const int action_sync_log = 0x7f0a0008;
			public const int action_sync_status = 0x7f0a0009;
			/// <summary>
			/// action_filter (0001) and actionFilter (000a) are two different IDs; the underscore
			/// sorts before letters, which puts actionFilter after every action_ name.
			/// </summary>
			public const int actionFilter = 0x7f0a000a;
			/// <summary>
			/// MainActivity puts its menu fragment into this container and also anchors its
			/// snackbars on it.
			/// </summary>
			public const int activity_main_detailcontainer = 0x7f0a000b;
			public const int activity_synclog_deletesynclogbutton = 0x7f0a000c;
			public const int activity_synclog_detailcontainer = 0x7f0a000d;
			public const int activity_synclog_syncitemstexttextview = 0x7f0a000e;
			public const int activity_synclog_syncitemstextview = 0x7f0a000f;
			public const int activity_synclog_synclogitemsfailedtexttextview = 0x7f0a0010;
			public const int activity_synclog_synclogitemsfailedtextview = 0x7f0a0011;
			public const int activity_syncstatus_detailcontainer = 0x7f0a0012;
			public const int activity_syncstatus_imageview = 0x7f0a0013;
			public const int activity_syncstatus_layout = 0x7f0a0014;
			public const int activity_syncstatus_text = 0x7f0a0015;
			public const int AddButton = 0x7f0a0016;
			public const int ApplyButton = 0x7f0a0017;
			public const int appVersion = 0x7f0a0018;
			public const int AssetModelAuditPropertiesMainFrameLayout = 0x7f0a0019;
			public const int AssetModelToolBarTitle = 0x7f0a001a;
			public const int AssetUnitActivityMainFrameLayout = 0x7f0a001b;
			public const int AssetUnitActivityRelativeLayout = 0x7f0a001c;
			public const int audit_date_time_text = 0x7f0a001d;
			public const int auditedCountTextView = 0x7f0a001e;
			public const int barcode_layout = 0x7f0a001f;
			public const int barcode_Text = 0x7f0a0020;
			public const int barCodeButton = 0x7f0a0021;
			public const int barcodeButton = 0x7f0a0022;
			public const int button_back = 0x7f0a0023;
			public const int button_barcode = 0x7f0a0024;
			public const int button_clear = 0x7f0a0025;
			public const int button_clear_hidden = 0x7f0a0026;
			public const int button_Done = 0x7f0a0027;
			public const int button_expand = 0x7f0a0028;
			public const int button_open_hidden_field = 0x7f0a0029;
			public const int button_pick = 0x7f0a002a;
			public const int button_pin = 0x7f0a002b;
			public const int button_reconnect = 0x7f0a002c;
			public const int button_rfid = 0x7f0a002d;
			public const int button_search = 0x7f0a002e;
			public const int button_select = 0x7f0a002f;
			public const int button_track = 0x7f0a0030;
			public const int buttonCancel = 0x7f0a0031;
			public const int buttonImport = 0x7f0a0032;
			public const int buttonStartAudit = 0x7f0a0033;
			public const int cameraButton = 0x7f0a0034;
			public const int cardViewListItem = 0x7f0a0035;
			public const int childcount = 0x7f0a0036;
			public const int chipGroup = 0x7f0a0037;
			public const int ClLayout = 0x7f0a0038;
			public const int code_layout = 0x7f0a0039;
			public const int code_text = 0x7f0a003a;
			public const int condition_layout = 0x7f0a003b;
			public const int condition_text = 0x7f0a003c;
			public const int cost_centre_layout = 0x7f0a003d;
			public const int cost_centre_text = 0x7f0a003e;
			public const int date_time_layout = 0x7f0a003f;
			public const int description_text = 0x7f0a0040;
			public const int dial = 0x7f0a0041;
			public const int dialog_cancelbutton = 0x7f0a0042;
			public const int dialog_option1 = 0x7f0a0043;
			public const int dialog_option1_icon = 0x7f0a0044;
			public const int dialog_option1_subtext = 0x7f0a0045;
			public const int dialog_option1_text = 0x7f0a0046;
			public const int dialog_option2 = 0x7f0a0047;
			public const int dialog_option2_icon = 0x7f0a0048;
			public const int dialog_option2_subtext = 0x7f0a0049;
			public const int dialog_option2_text = 0x7f0a004a;
			public const int dialog_option3 = 0x7f0a004b;
			public const int dialog_option3_icon = 0x7f0a004c;
			public const int dialog_option3_subtext = 0x7f0a004d;
			public const int dialog_option3_text = 0x7f0a004e;
			public const int dialog_subtitle = 0x7f0a004f;
			public const int dialog_title = 0x7f0a0050;
			public const int editTextPassword = 0x7f0a0051;
			public const int fab = 0x7f0a0052;
			public const int fabchild1 = 0x7f0a0053;
			public const int fabchild2 = 0x7f0a0054;
			public const int fabchild3 = 0x7f0a0055;
			public const int file_name_text = 0x7f0a0056;
			public const int file_size_text = 0x7f0a0057;
			public const int floatingButtonAddStock = 0x7f0a0058;
			public const int folderdescription = 0x7f0a0059;
			public const int folderImage = 0x7f0a005a;
			public const int folderntitytype = 0x7f0a005b;
			public const int footer_layout = 0x7f0a005c;
			public const int FragControlContainer = 0x7f0a005d;
			public const int frameLayout1 = 0x7f0a005e;
			public const int frameLayout2 = 0x7f0a005f;
			public const int image_ascii = 0x7f0a0060;
			public const int image_chevron_down = 0x7f0a0061;
			public const int image_condition = 0x7f0a0062;
			public const int image_icon = 0x7f0a0063;
			public const int image_status = 0x7f0a0064;
			public const int image_status_edit = 0x7f0a0065;
			public const int image_type = 0x7f0a0066;
			public const int imageButton_disconnectedSync = 0x7f0a0067;
			public const int layout = 0x7f0a0068;
			public const int list_child_nodes = 0x7f0a0069;
			public const int list_select_item = 0x7f0a006a;
			public const int listFragment = 0x7f0a006b;
			public const int location_layout = 0x7f0a006c;
			public const int location_text = 0x7f0a006d;
			public const int manualBarcodeEditText = 0x7f0a006e;
			public const int menu_properties = 0x7f0a006f;
			public const int menu_save = 0x7f0a0070;
			public const int menubutton = 0x7f0a0071;
			/// <summary>
			/// message is the TextView that MainActivity fills with the presenter's welcome text on
			/// each resume.
			/// </summary>
			public const int message = 0x7f0a0072;
			public const int negative_button = 0x7f0a0073;
			public const int node_text_line = 0x7f0a0074;
			public const int pager = 0x7f0a0075;
			public const int password = 0x7f0a0076;
			public const int pellerel_tabs = 0x7f0a0077;
			public const int pellerel_toolbar = 0x7f0a0078;
			public const int pellerel_viewpager = 0x7f0a0079;
			public const int pellerel_viewpager_container = 0x7f0a007a;
			public const int PelleRelToolbar = 0x7f0a007b;
			public const int PelleRelUpdateEntityActivityMenuSave = 0x7f0a007c;
			public const int person_layout = 0x7f0a007d;
			public const int person_text = 0x7f0a007e;
			public const int popup_footer = 0x7f0a007f;
			public const int popup_header = 0x7f0a0080;
			public const int presentation_field_checkbox = 0x7f0a0081;
			public const int presentation_field_hidden = 0x7f0a0082;
			public const int presentation_field_layout = 0x7f0a0083;
			public const int presentation_field_line = 0x7f0a0084;
			public const int priority_layout = 0x7f0a0085;
			public const int priority_text = 0x7f0a0086;
			public const int progressAreaRelativeLayout = 0x7f0a0087;
			public const int progressTextView = 0x7f0a0088;
			public const int propertyEditFragmentContainer = 0x7f0a0089;
			public const int raised_date_layout = 0x7f0a008a;
			public const int raised_date_text = 0x7f0a008b;
			public const int recycler_view = 0x7f0a008c;
			public const int recyclerView = 0x7f0a008d;
			public const int RefreshButton = 0x7f0a008e;
			public const int relative_layout = 0x7f0a008f;
			public const int relative_layout_alert_edit_contaner_MC = 0x7f0a0090;
			public const int RememberMe = 0x7f0a0091;
			public const int rfid_layout = 0x7f0a0092;
			public const int rfid_text = 0x7f0a0093;
			public const int rfidButton = 0x7f0a0094;
			public const int searchresults_barcode = 0x7f0a0095;
			public const int searchresults_code = 0x7f0a0096;
			public const int searchresults_description = 0x7f0a0097;
			public const int searchresults_image = 0x7f0a0098;
			public const int searchresults_modelsummary = 0x7f0a0099;
			public const int searchresults_presetclass = 0x7f0a009a;
			public const int serverVersion = 0x7f0a009b;
			public const int service_date_time_layout = 0x7f0a009c;
			public const int service_date_time_text = 0x7f0a009d;
			public const int settings_option = 0x7f0a009e;
			public const int signin_button = 0x7f0a009f;
			public const int snackbar_action = 0x7f0a00a0;
			public const int snackbar_text = 0x7f0a00a1;
			public const int SortAndFilter = 0x7f0a00a2;
			public const int sortAndFilterFragment = 0x7f0a00a3;
			public const int SortBySpinner = 0x7f0a00a4;
			public const int spinner = 0x7f0a00a5;
			public const int spinner_layout = 0x7f0a00a6;
			public const int status_layout = 0x7f0a00a7;
			public const int status_text = 0x7f0a00a8;
			public const int summarylistActivity_SortAndFilterLayout = 0x7f0a00a9;
			public const int surface_view = 0x7f0a00aa;
			public const int surfaceView = 0x7f0a00ab;
			/// <summary>
			/// The sync_bar group, 0x00ac to 0x00b0, is the clickable bar and its icon, status,
			/// subtitle and title views that MainActivity finds in OnCreate and updates from
			/// NotifyUpdateProgressBar.
			/// </summary>
			public const int sync_bar = 0x7f0a00ac;
			public const int sync_bar_icon = 0x7f0a00ad;
			public const int sync_bar_status = 0x7f0a00ae;
			public const int sync_bar_subtitle = 0x7f0a00af;
			public const int sync_bar_title = 0x7f0a00b0;
			public const int sync_date = 0x7f0a00b1;
			public const int sync_last_job_error = 0x7f0a00b2;
			public const int sync_status_icon = 0x7f0a00b3;
			public const int sync_status_icon_text = 0x7f0a00b4;
			public const int sync_summary_op_text = 0x7f0a00b5;
			public const int sync_summary_text = 0x7f0a00b6;
			public const int sync_time = 0x7f0a00b7;
			public const int syncstatus_asset_progress = 0x7f0a00b8;
			public const int syncstatus_asset_progress_layout = 0x7f0a00b9;
			public const int syncstatus_dialog_subtitle = 0x7f0a00ba;
			public const int syncstatus_dialog_title = 0x7f0a00bb;
			public const int syncstatus_fileupload_progress = 0x7f0a00bc;
			public const int syncstatus_fileupload_progress_layout = 0x7f0a00bd;
			public const int syncstatus_problem_progress = 0x7f0a00be;
			public const int syncstatus_problem_progress_layout = 0x7f0a00bf;
			public const int syncstatus_progressbar = 0x7f0a00c0;
			public const int syncstatus_stock_progress = 0x7f0a00c1;
			public const int syncstatus_stock_progress_layout = 0x7f0a00c2;
			public const int syncstatus_upload_progress = 0x7f0a00c3;
			public const int syncstatus_upload_progress_layout = 0x7f0a00c4;
			public const int syncstatus_workorder_progress = 0x7f0a00c5;
			public const int syncstatus_workorder_progress_layout = 0x7f0a00c6;
			public const int tabRelativeLayout = 0x7f0a00c7;
			public const int tabs = 0x7f0a00c8;
			public const int text_caption = 0x7f0a00c9;
			public const int text_group_label = 0x7f0a00ca;
			public const int text_input = 0x7f0a00cb;
			public const int text_input_hidden = 0x7f0a00cc;
			public const int text_input_layout = 0x7f0a00cd;
			public const int text_input_layout_hidden = 0x7f0a00ce;
			public const int text_label = 0x7f0a00cf;
			public const int text_password_layout = 0x7f0a00d0;
			public const int text_rangeText = 0x7f0a00d1;
			public const int text_status = 0x7f0a00d2;
			public const int text_tag_description = 0x7f0a00d3;
			public const int text_tag_id = 0x7f0a00d4;
			public const int text_username_layout = 0x7f0a00d5;
			public const int text_view = 0x7f0a00d6;
			public const int textFileName = 0x7f0a00d7;
			public const int textFileSize = 0x7f0a00d8;
			public const int textFileTimeStamp = 0x7f0a00d9;
			public const int textinput_search_field = 0x7f0a00da;
			public const int textinput_search_field_layout = 0x7f0a00db;
			public const int textUserId = 0x7f0a00dc;
			/// <summary>
			/// toolbar, 0x7f0a00dd, is the view MainActivity sets as its support action bar.
			/// </summary>
			public const int toolbar = 0x7f0a00dd;
			public const int toolbar_title = 0x7f0a00de;
			public const int tracker_bar_background = 0x7f0a00df;
			public const int tracker_bar_max_strength = 0x7f0a00e0;
			public const int tracker_bar_strength = 0x7f0a00e1;
			public const int txtInfo = 0x7f0a00e2;
			public const int userInput = 0x7f0a00e3;
			public const int username = 0x7f0a00e4;
			public const int verticalLayout = 0x7f0a00e5;
			public const int viewScanAreaRelativeLayout = 0x7f0a00e6;
		}
		
		public partial class Layout {
			
			/// <summary>
			/// Type byte 0x0d. Entries start at 0x0077, entry 119 in decimal, rather than at zero,
			/// and the three names here follow in name order from there.
			/// </summary>
			public const int listitem_folder = 0x7f0d0077;
			public const int product_search_results = 0x7f0d0078;
			public const int serviceday_picker = 0x7f0d0079;
		}
		
		public partial class Raw {
			
			/// <summary>
			/// Type byte 0x10, starting at entry 0x0002. The order ignores case, which is why Blip
			/// (0008) sits between beepnegative (0007) and deny (0009), and ErrorBeep and
			/// MessageBeep come last.
			/// </summary>
			public const int accept = 0x7f100002;
			public const int barcode_not_found = 0x7f100003;
			public const int beep = 0x7f100004;
			public const int beep_2 = 0x7f100005;
			public const int beep_3 = 0x7f100006;
			public const int beepnegative = 0x7f100007;
			public const int Blip = 0x7f100008;
			public const int deny = 0x7f100009;
			public const int ErrorBeep = 0x7f10000a;
			public const int MessageBeep = 0x7f10000b;
		}
		
		public partial class String {
			
			/// <summary>
			/// Type byte 0x11, starting at entry 0x005e, which is 94, and ending with
			/// sync_items_failed and sync_items_pending at 0x0072 and 0x0073, f before p.
			/// </summary>
			public const int action_edit = 0x7f11005e;
			public const int action_filter = 0x7f11005f;
			public const int action_info = 0x7f110060;
			public const int action_properties = 0x7f110061;
			public const int action_refresh = 0x7f110062;
			public const int action_scanner_receiver = 0x7f110063;
			public const int app_zebraDatawedge_intent_implicit_action_notification = 0x7f110064;
			public const int app_zebraDatawedge_intent_key_data_string = 0x7f110065;
			public const int button_done = 0x7f110066;
			public const int button_import = 0x7f110067;
			public const int dataDecodeMessageReceived = 0x7f110068;
			public const int dataWedgeScannerApiFinishIntent = 0x7f110069;
			public const int dataWedgeScannerApiIntent = 0x7f11006a;
			public const int dataWedgeScannerInput = 0x7f11006b;
			public const int dataWedgeScannerInputIntent = 0x7f11006c;
			public const int hint_barcode = 0x7f11006d;
			public const int hint_number_of_days = 0x7f11006e;
			public const int intent_barcode_extra = 0x7f11006f;
			public const int remember_me = 0x7f110070;
			public const int scan_barcode_info = 0x7f110071;
			public const int sync_items_failed = 0x7f110072;
			public const int sync_items_pending = 0x7f110073;
		}
		
		public partial class Style {
			
			/// <summary>
			/// Type byte 0x12. A style whose resource name has a dot appears here with an
			/// underscore, so the AppTheme.NoActionBar theme named in MainActivity's Activity
			/// attribute is AppTheme_NoActionBar, 0x7f120001.
			/// </summary>
			public const int AppTheme = 0x7f120000;
			public const int AppTheme_NoActionBar = 0x7f120001;
			public const int ChipTheme = 0x7f120002;
			public const int FloatingDialogTheme = 0x7f120003;
		}
		
		public partial class Xml {
			
			/// <summary>
			/// Type byte 0x14, two entries. Across the file the type bytes used are 01, 02, 05, 06,
			/// 07, 0a, 0d, 10, 11, 12 and 14, one per nested class.
			/// </summary>
			public const int file_paths = 0x7f140000;
			public const int preferences = 0x7f140001;
		}
	}
}
#pragma warning restore 1591
