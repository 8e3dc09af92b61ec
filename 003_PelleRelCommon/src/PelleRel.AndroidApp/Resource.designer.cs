#pragma warning disable 1591

namespace PelleRel.AndroidApp {
	
	
	/// <summary>标识作为此资源的访问路径的的类。</summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Layout {
			// aapt resource value: 0x7f0c0000
			public const int abc_action_bar_title_item = 2131558400;
			
			// aapt resource value: 0x7f0c0001
			public const int abc_action_bar_up_container = 2131558401;
			
			// aapt resource value: 0x7f0c0002
			public const int abc_action_menu_item_layout = 2131558402;
			
			// aapt resource value: 0x7f0c0003
			public const int abc_action_menu_layout = 2131558403;
			
			// aapt resource value: 0x7f0c0004
			public const int abc_action_mode_bar = 2131558404;
			
			// aapt resource value: 0x7f0c0005
			public const int abc_action_mode_close_item_material = 2131558405;
			
			// aapt resource value: 0x7f0c0006
			public const int abc_activity_chooser_view = 2131558406;
			
			// aapt resource value: 0x7f0c0007
			public const int abc_activity_chooser_view_list_item = 2131558407;
			
			// aapt resource value: 0x7f0c0008
			public const int abc_alert_dialog_button_bar_material = 2131558408;
			
			// aapt resource value: 0x7f0c0009
			public const int abc_alert_dialog_material = 2131558409;
			
			// aapt resource value: 0x7f0c000a
			public const int abc_alert_dialog_title_material = 2131558410;
			
			// aapt resource value: 0x7f0c000b
			public const int abc_cascading_menu_item_layout = 2131558411;
			
			// aapt resource value: 0x7f0c000c
			public const int abc_dialog_title_material = 2131558412;
			
			// aapt resource value: 0x7f0c000d
			public const int abc_expanded_menu_layout = 2131558413;
			
			// aapt resource value: 0x7f0c000e
			public const int abc_list_menu_item_checkbox = 2131558414;
			
			// aapt resource value: 0x7f0c000f
			public const int abc_list_menu_item_icon = 2131558415;
			
			// aapt resource value: 0x7f0c0010
			public const int abc_list_menu_item_layout = 2131558416;
			
			// aapt resource value: 0x7f0c0011
			public const int abc_list_menu_item_radio = 2131558417;
			
			// aapt resource value: 0x7f0c0012
			public const int abc_popup_menu_header_item_layout = 2131558418;
			
			// aapt resource value: 0x7f0c0013
			public const int abc_popup_menu_item_layout = 2131558419;
			
			// aapt resource value: 0x7f0c0014
			public const int abc_screen_content_include = 2131558420;
			
			// aapt resource value: 0x7f0c0015
			public const int abc_screen_simple = 2131558421;
			
			// aapt resource value: 0x7f0c0016
			public const int abc_screen_simple_overlay_action_mode = 2131558422;
			
			// aapt resource value: 0x7f0c0017
			public const int abc_screen_toolbar = 2131558423;
			
			// aapt resource value: 0x7f0c0018
			public const int abc_search_dropdown_item_icons_2line = 2131558424;
			
			// aapt resource value: 0x7f0c0019
			public const int abc_search_view = 2131558425;
			
			// aapt resource value: 0x7f0c001a
			public const int abc_select_dialog_material = 2131558426;
			
			// aapt resource value: 0x7f0c001b
			public const int abc_tooltip = 2131558427;
			
			// aapt resource value: 0x7f0c001c
			public const int activity_assetaudit = 2131558428;
			
			// aapt resource value: 0x7f0c001d
			public const int activity_assetunit = 2131558429;
			
			// aapt resource value: 0x7f0c001e
			public const int activity_auditproperties = 2131558430;
			
			// aapt resource value: 0x7f0c001f
			public const int activity_disconnected = 2131558431;
			
			// aapt resource value: 0x7f0c0020
			public const int activity_edit = 2131558432;
			
			// aapt resource value: 0x7f0c0021
			public const int activity_entity_add = 2131558433;
			
			// aapt resource value: 0x7f0c0022
			public const int activity_locate_tag = 2131558434;
			
			// aapt resource value: 0x7f0c0023
			public const int activity_login = 2131558435;
			
			// aapt resource value: 0x7f0c0024
			public const int activity_main = 2131558436;
			
			// aapt resource value: 0x7f0c0025
			public const int activity_rfid_search = 2131558437;
			
			// aapt resource value: 0x7f0c0026
			public const int activity_stock_transfer = 2131558438;
			
			// aapt resource value: 0x7f0c0027
			public const int activity_stockmanagement = 2131558439;
			
			// aapt resource value: 0x7f0c0028
			public const int activity_summarylist = 2131558440;
			
			// aapt resource value: 0x7f0c0029
			public const int activity_synclog = 2131558441;
			
			// aapt resource value: 0x7f0c002a
			public const int activity_syncstatus = 2131558442;
			
			// aapt resource value: 0x7f0c002b
			public const int activity_tree_picker = 2131558443;
			
			// aapt resource value: 0x7f0c002c
			public const int browser_actions_context_menu_page = 2131558444;
			
			// aapt resource value: 0x7f0c002d
			public const int browser_actions_context_menu_row = 2131558445;
			
			// aapt resource value: 0x7f0c002e
			public const int custom_dialog = 2131558446;
			
			// aapt resource value: 0x7f0c002f
			public const int design_bottom_navigation_item = 2131558447;
			
			// aapt resource value: 0x7f0c0030
			public const int design_bottom_sheet_dialog = 2131558448;
			
			// aapt resource value: 0x7f0c0031
			public const int design_layout_snackbar = 2131558449;
			
			// aapt resource value: 0x7f0c0032
			public const int design_layout_snackbar_include = 2131558450;
			
			// aapt resource value: 0x7f0c0033
			public const int design_layout_tab_icon = 2131558451;
			
			// aapt resource value: 0x7f0c0034
			public const int design_layout_tab_text = 2131558452;
			
			// aapt resource value: 0x7f0c0035
			public const int design_menu_item_action_area = 2131558453;
			
			// aapt resource value: 0x7f0c0036
			public const int design_navigation_item = 2131558454;
			
			// aapt resource value: 0x7f0c0037
			public const int design_navigation_item_header = 2131558455;
			
			// aapt resource value: 0x7f0c0038
			public const int design_navigation_item_separator = 2131558456;
			
			// aapt resource value: 0x7f0c0039
			public const int design_navigation_item_subheader = 2131558457;
			
			// aapt resource value: 0x7f0c003a
			public const int design_navigation_menu = 2131558458;
			
			// aapt resource value: 0x7f0c003b
			public const int design_navigation_menu_item = 2131558459;
			
			// aapt resource value: 0x7f0c003c
			public const int design_text_input_password_icon = 2131558460;
			
			// aapt resource value: 0x7f0c003d
			public const int fragment_filter_and_sort = 2131558461;
			
			// aapt resource value: 0x7f0c003e
			public const int fragment_gmv = 2131558462;
			
			// aapt resource value: 0x7f0c003f
			public const int fragment_presentation_fields = 2131558463;
			
			// aapt resource value: 0x7f0c0040
			public const int fragment_summarylist = 2131558464;
			
			// aapt resource value: 0x7f0c0041
			public const int itemview_rfid_tag = 2131558465;
			
			// aapt resource value: 0x7f0c0042
			public const int mtrl_layout_snackbar = 2131558466;
			
			// aapt resource value: 0x7f0c0043
			public const int mtrl_layout_snackbar_include = 2131558467;
			
			// aapt resource value: 0x7f0c0044
			public const int notification_action = 2131558468;
			
			// aapt resource value: 0x7f0c0045
			public const int notification_action_tombstone = 2131558469;
			
			// aapt resource value: 0x7f0c0046
			public const int notification_media_action = 2131558470;
			
			// aapt resource value: 0x7f0c0047
			public const int notification_media_cancel_action = 2131558471;
			
			// aapt resource value: 0x7f0c0048
			public const int notification_template_big_media = 2131558472;
			
			// aapt resource value: 0x7f0c0049
			public const int notification_template_big_media_custom = 2131558473;
			
			// aapt resource value: 0x7f0c004a
			public const int notification_template_big_media_narrow = 2131558474;
			
			// aapt resource value: 0x7f0c004b
			public const int notification_template_big_media_narrow_custom = 2131558475;
			
			// aapt resource value: 0x7f0c004c
			public const int notification_template_custom_big = 2131558476;
			
			// aapt resource value: 0x7f0c004d
			public const int notification_template_icon_group = 2131558477;
			
			// aapt resource value: 0x7f0c004e
			public const int notification_template_lines_media = 2131558478;
			
			// aapt resource value: 0x7f0c004f
			public const int notification_template_media = 2131558479;
			
			// aapt resource value: 0x7f0c0050
			public const int notification_template_media_custom = 2131558480;
			
			// aapt resource value: 0x7f0c0051
			public const int notification_template_part_chronometer = 2131558481;
			
			// aapt resource value: 0x7f0c0052
			public const int notification_template_part_time = 2131558482;
			
			// aapt resource value: 0x7f0c0053
			public const int popup_custom_view_not_found = 2131558483;
			
			// aapt resource value: 0x7f0c0054
			public const int popup_list_item = 2131558484;
			
			// aapt resource value: 0x7f0c0055
			public const int progress_loader = 2131558485;
			
			// aapt resource value: 0x7f0c0056
			public const int select_dialog_item_material = 2131558486;
			
			// aapt resource value: 0x7f0c0057
			public const int select_dialog_multichoice_material = 2131558487;
			
			// aapt resource value: 0x7f0c0058
			public const int select_dialog_singlechoice_material = 2131558488;
			
			// aapt resource value: 0x7f0c0059
			public const int speed_dial = 2131558489;
			
			// aapt resource value: 0x7f0c005a
			public const int support_simple_spinner_dropdown_item = 2131558490;
			
			// aapt resource value: 0x7f0c005b
			public const int sync_bar = 2131558491;
			
			// aapt resource value: 0x7f0c005c
			public const int TestConstraintLayout = 2131558492;
			
			// aapt resource value: 0x7f0c005d
			public const int view_actions_list_item = 2131558493;
			
			// aapt resource value: 0x7f0c005e
			public const int view_attachment_button = 2131558494;
			
			// aapt resource value: 0x7f0c005f
			public const int view_attachment_input = 2131558495;
			
			// aapt resource value: 0x7f0c0060
			public const int view_auditlist_item = 2131558496;
			
			// aapt resource value: 0x7f0c0061
			public const int view_dialog_input = 2131558497;
			
			// aapt resource value: 0x7f0c0062
			public const int view_filelist = 2131558498;
			
			// aapt resource value: 0x7f0c0063
			public const int view_filter = 2131558499;
			
			// aapt resource value: 0x7f0c0064
			public const int view_list_selection_popup = 2131558500;
			
			// aapt resource value: 0x7f0c0065
			public const int view_menubutton = 2131558501;
			
			// aapt resource value: 0x7f0c0066
			public const int view_picker_item = 2131558502;
			
			// aapt resource value: 0x7f0c0067
			public const int view_popup_input = 2131558503;
			
			// aapt resource value: 0x7f0c0068
			public const int view_popup_list = 2131558504;
			
			// aapt resource value: 0x7f0c0069
			public const int view_selectable_item = 2131558505;
			
			// aapt resource value: 0x7f0c006a
			public const int view_selectable_item_input = 2131558506;
			
			// aapt resource value: 0x7f0c006b
			public const int view_sort_spinner_item = 2131558507;
			
			// aapt resource value: 0x7f0c006c
			public const int view_sort_spinner_item_open = 2131558508;
			
			// aapt resource value: 0x7f0c006d
			public const int view_spinner = 2131558509;
			
			// aapt resource value: 0x7f0c006e
			public const int view_spinner_item = 2131558510;
			
			// aapt resource value: 0x7f0c006f
			public const int view_spinner_item_open = 2131558511;
			
			// aapt resource value: 0x7f0c0070
			public const int view_summarylist_item = 2131558512;
			
			// aapt resource value: 0x7f0c0071
			public const int view_sync_progress_dialog = 2131558513;
			
			// aapt resource value: 0x7f0c0072
			public const int view_synclog = 2131558514;
			
			// aapt resource value: 0x7f0c0073
			public const int view_text_input = 2131558515;
			
			// aapt resource value: 0x7f0c0074
			public const int view_tree_node = 2131558516;
			
			// aapt resource value: 0x7f0c0075
			public const int zxingscanneractivitylayout = 2131558517;
			
			// aapt resource value: 0x7f0c0076
			public const int zxingscannerfragmentlayout = 2131558518;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Menu {
			
			// aapt resource value: 0x7f0e0000
			public const int menu_add_entity_view = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int menu_asset_unit = 2131623937;
			
			// aapt resource value: 0x7f0e0002
			public const int menu_attachment_view = 2131623938;
			
			// aapt resource value: 0x7f0e0003
			public const int menu_audit_list = 2131623939;
			
			// aapt resource value: 0x7f0e0004
			public const int menu_detail_item = 2131623940;
			
			// aapt resource value: 0x7f0e0005
			public const int menu_disconnected_sync = 2131623941;
			
			// aapt resource value: 0x7f0e0006
			public const int menu_edit = 2131623942;
			
			// aapt resource value: 0x7f0e0007
			public const int menu_login = 2131623943;
			
			// aapt resource value: 0x7f0e0008
			public const int menu_main = 2131623944;
			
			// aapt resource value: 0x7f0e0009
			public const int menu_pellerel_treepicker = 2131623945;
			
			// aapt resource value: 0x7f0e000a
			public const int menu_rfid = 2131623946;
			
			// aapt resource value: 0x7f0e000b
			public const int menu_stock_management = 2131623947;
			
			// aapt resource value: 0x7f0e000c
			public const int menu_stock_transfer = 2131623948;
			
			// aapt resource value: 0x7f0e000d
			public const int menu_summary_list = 2131623949;
			
			// aapt resource value: 0x7f0e000e
			public const int menu_sync_log = 2131623950;
			
			// aapt resource value: 0x7f0e000f
			public const int menu_sync_status = 2131623951;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Mipmap {
			
			// aapt resource value: 0x7f0f0000
			public const int ic_launcher = 2131689472;
			
			// aapt resource value: 0x7f0f0001
			public const int ic_round_launcher = 2131689473;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class Raw {
			
			// aapt resource value: 0x7f100000
			public const int audit_scan_negative = 2131755008;
			
			// aapt resource value: 0x7f100001
			public const int audit_scan_positive = 2131755009;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
		public partial class String {
			
			// aapt resource value: 0x7f130005
			public const int abc_action_bar_home_description = 2131820549;
			
			// aapt resource value: 0x7f130006
			public const int abc_action_bar_up_description = 2131820550;
			
			// aapt resource value: 0x7f130007
			public const int abc_action_menu_overflow_description = 2131820551;
			
			// aapt resource value: 0x7f130008
			public const int abc_action_mode_done = 2131820552;
			
			// aapt resource value: 0x7f13000a
			public const int abc_activitychooserview_choose_application = 2131820554;
			
			// aapt resource value: 0x7f130009
			public const int abc_activity_chooser_view_see_all = 2131820553;
			
			// aapt resource value: 0x7f13000b
			public const int abc_capital_off = 2131820555;
			
			// aapt resource value: 0x7f13000c
			public const int abc_capital_on = 2131820556;
			
			// aapt resource value: 0x7f13000d
			public const int abc_menu_alt_shortcut_label = 2131820557;
			
			// aapt resource value: 0x7f13000e
			public const int abc_menu_ctrl_shortcut_label = 2131820558;
			
			// aapt resource value: 0x7f13000f
			public const int abc_menu_delete_shortcut_label = 2131820559;
			
			// aapt resource value: 0x7f130010
			public const int abc_menu_enter_shortcut_label = 2131820560;
			
			// aapt resource value: 0x7f130011
			public const int abc_menu_function_shortcut_label = 2131820561;
			
			// aapt resource value: 0x7f130012
			public const int abc_menu_meta_shortcut_label = 2131820562;
			
			// aapt resource value: 0x7f130013
			public const int abc_menu_shift_shortcut_label = 2131820563;
			
			// aapt resource value: 0x7f130014
			public const int abc_menu_space_shortcut_label = 2131820564;
			
			// aapt resource value: 0x7f130015
			public const int abc_menu_sym_shortcut_label = 2131820565;
			
			// aapt resource value: 0x7f130016
			public const int abc_prepend_shortcut_label = 2131820566;
			
			// aapt resource value: 0x7f130017
			public const int abc_search_hint = 2131820567;
			
			// aapt resource value: 0x7f130018
			public const int abc_searchview_description_clear = 2131820568;
			
			// aapt resource value: 0x7f130019
			public const int abc_searchview_description_query = 2131820569;
			
			// aapt resource value: 0x7f13001a
			public const int abc_searchview_description_search = 2131820570;
			
			// aapt resource value: 0x7f13001b
			public const int abc_searchview_description_submit = 2131820571;
			
			// aapt resource value: 0x7f13001c
			public const int abc_searchview_description_voice = 2131820572;
			
			// aapt resource value: 0x7f13001d
			public const int abc_shareactionprovider_share_with = 2131820573;
			
			// aapt resource value: 0x7f13001e
			public const int abc_shareactionprovider_share_with_application = 2131820574;
			
			// aapt resource value: 0x7f13001f
			public const int abc_toolbar_collapse_description = 2131820575;
			
			// aapt resource value: 0x7f130020
			public const int action_add_attachment = 2131820576;
			
			// aapt resource value: 0x7f130021
			public const int action_add_folder = 2131820577;
			
			// aapt resource value: 0x7f130022
			public const int action_add_item = 2131820578;
			
			// aapt resource value: 0x7f130023
			public const int action_browse = 2131820579;
			
			// aapt resource value: 0x7f130000
			public const int ACTION_CLAIM_SCANNER = 2131820544;
			
			// aapt resource value: 0x7f130024
			public const int action_entity_add = 2131820580;
			
			// aapt resource value: 0x7f130025
			public const int action_logout = 2131820581;
			
			// aapt resource value: 0x7f130026
			public const int action_pick_file = 2131820582;
			
			// aapt resource value: 0x7f130001
			public const int ACTION_RELEASE_SCANNER = 2131820545;
			
			// aapt resource value: 0x7f130027
			public const int action_settings = 2131820583;
			
			// aapt resource value: 0x7f130028
			public const int action_take_photo = 2131820584;
			
			// aapt resource value: 0x7f130029
			public const int activity_intent_filter_action = 2131820585;
			
			// aapt resource value: 0x7f13002a
			public const int app_name = 2131820586;
			
			// aapt resource value: 0x7f13002b
			public const int appbar_scrolling_view_behavior = 2131820587;
			
			// aapt resource value: 0x7f13002c
			public const int ble_not_supported = 2131820588;
			
			// aapt resource value: 0x7f13002d
			public const int bottom_sheet_behavior = 2131820589;
			
			// aapt resource value: 0x7f13002e
			public const int button_apply = 2131820590;
			
			// aapt resource value: 0x7f13002f
			public const int button_cancel = 2131820591;
			
			// aapt resource value: 0x7f130030
			public const int button_login = 2131820592;
			
			// aapt resource value: 0x7f130031
			public const int button_save = 2131820593;
			
			// aapt resource value: 0x7f130032
			public const int button_select = 2131820594;
			
			// aapt resource value: 0x7f130033
			public const int character_counter_content_description = 2131820595;
			
			// aapt resource value: 0x7f130034
			public const int character_counter_pattern = 2131820596;
			
			// aapt resource value: 0x7f130035
			public const int common_google_play_services_enable_button = 2131820597;
			
			// aapt resource value: 0x7f130036
			public const int common_google_play_services_enable_text = 2131820598;
			
			// aapt resource value: 0x7f130037
			public const int common_google_play_services_enable_title = 2131820599;
			
			// aapt resource value: 0x7f130038
			public const int common_google_play_services_install_button = 2131820600;
			
			// aapt resource value: 0x7f130039
			public const int common_google_play_services_install_text = 2131820601;
			
			// aapt resource value: 0x7f13003a
			public const int common_google_play_services_install_title = 2131820602;
			
			// aapt resource value: 0x7f13003b
			public const int common_google_play_services_notification_channel_name = 2131820603;
			
			// aapt resource value: 0x7f13003c
			public const int common_google_play_services_notification_ticker = 2131820604;
			
			// aapt resource value: 0x7f13003d
			public const int common_google_play_services_unknown_issue = 2131820605;
			
			// aapt resource value: 0x7f13003e
			public const int common_google_play_services_unsupported_text = 2131820606;
			
			// aapt resource value: 0x7f13003f
			public const int common_google_play_services_update_button = 2131820607;
			
			// aapt resource value: 0x7f130040
			public const int common_google_play_services_update_text = 2131820608;
			
			// aapt resource value: 0x7f130041
			public const int common_google_play_services_update_title = 2131820609;
			
			// aapt resource value: 0x7f130042
			public const int common_google_play_services_updating_text = 2131820610;
			
			// aapt resource value: 0x7f130043
			public const int common_google_play_services_wear_update_text = 2131820611;
			
			// aapt resource value: 0x7f130044
			public const int common_open_on_phone = 2131820612;
			
			// aapt resource value: 0x7f130045
			public const int common_signin_button_text = 2131820613;
			
			// aapt resource value: 0x7f130046
			public const int common_signin_button_text_long = 2131820614;
			
			// aapt resource value: 0x7f130047
			public const int copy_toast_msg = 2131820615;
			
			// aapt resource value: 0x7f130048
			public const int create = 2131820616;
			
			// aapt resource value: 0x7f130049
			public const int datawedge_intent_key_data = 2131820617;
			
			// aapt resource value: 0x7f130002
			public const int EXTRA_PROFILE = 2131820546;
			
			// aapt resource value: 0x7f130003
			public const int EXTRA_PROPERTIES = 2131820547;
			
			// aapt resource value: 0x7f130004
			public const int EXTRA_SCANNER = 2131820548;
			
			// aapt resource value: 0x7f13004a
			public const int fab_transformation_scrim_behavior = 2131820618;
			
			// aapt resource value: 0x7f13004b
			public const int fab_transformation_sheet_behavior = 2131820619;
			
			// aapt resource value: 0x7f13004c
			public const int fallback_menu_item_copy_link = 2131820620;
			
			// aapt resource value: 0x7f13004d
			public const int fallback_menu_item_open_in_browser = 2131820621;
			
			// aapt resource value: 0x7f13004e
			public const int fallback_menu_item_share_link = 2131820622;
			
			// aapt resource value: 0x7f13004f
			public const int hello = 2131820623;
			
			// aapt resource value: 0x7f130050
			public const int hide_bottom_view_on_scroll_behavior = 2131820624;
			
			// aapt resource value: 0x7f130051
			public const int hint_password = 2131820625;
			
			// aapt resource value: 0x7f130052
			public const int hint_username = 2131820626;
			
			// aapt resource value: 0x7f130053
			public const int mtrl_chip_close_icon_content_description = 2131820627;
			
			// aapt resource value: 0x7f130054
			public const int no_title = 2131820628;
			
			// aapt resource value: 0x7f130055
			public const int password_toggle_content_description = 2131820629;
			
			// aapt resource value: 0x7f130056
			public const int path_password_eye = 2131820630;
			
			// aapt resource value: 0x7f130057
			public const int path_password_eye_mask_strike_through = 2131820631;
			
			// aapt resource value: 0x7f130058
			public const int path_password_eye_mask_visible = 2131820632;
			
			// aapt resource value: 0x7f130059
			public const int path_password_strike_through = 2131820633;
			
			// aapt resource value: 0x7f13005a
			public const int search_menu_title = 2131820634;
			
			// aapt resource value: 0x7f13005b
			public const int status_bar_notification_info_overflow = 2131820635;
			
			// aapt resource value: 0x7f13005c
			public const int sync_log = 2131820636;
			
			// aapt resource value: 0x7f13005d
			public const int sync_status = 2131820637;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
