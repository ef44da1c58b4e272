#pragma warning disable 1591

namespace SoulcraftArena
{
	public partial class Resource
	{
		/// <summary>
		/// Ids for views and for enum-like attribute values, all in resource type 0x0d of package
		/// 0x7f. Each decimal constant equals the hex value in the comment above it. That hex reads
		/// as a package byte, a type byte and a 16-bit entry index. For example, 0x7f0d005d is
		/// 0x7f0d0000 (2131558400) plus entry 0x5d (93), giving 2131558493. Entries are listed by
		/// name, not by index, so neighbouring lines here are not consecutive ids. Because the
		/// members are const, C# copies each value into every assembly that reads it, so a changed
		/// value only reaches callers after they are rebuilt.
		/// </summary>
		public class Id
		{
			
			// aapt resource value: 0x7f0d005d
			public const int action0 = 2131558493;
			
			// aapt resource value: 0x7f0d0040
			public const int action_bar = 2131558464;
			
			// aapt resource value: 0x7f0d0000
			public const int action_bar_activity_content = 2131558400;
			
			// aapt resource value: 0x7f0d003f
			public const int action_bar_container = 2131558463;
			
			// aapt resource value: 0x7f0d003b
			public const int action_bar_root = 2131558459;
			
			// aapt resource value: 0x7f0d0001
			public const int action_bar_spinner = 2131558401;
			
			// aapt resource value: 0x7f0d0024
			public const int action_bar_subtitle = 2131558436;
			
			// aapt resource value: 0x7f0d0023
			public const int action_bar_title = 2131558435;
			
			// aapt resource value: 0x7f0d0041
			public const int action_context_bar = 2131558465;
			
			// aapt resource value: 0x7f0d0061
			public const int action_divider = 2131558497;
			
			// aapt resource value: 0x7f0d0002
			public const int action_menu_divider = 2131558402;
			
			// aapt resource value: 0x7f0d0003
			public const int action_menu_presenter = 2131558403;
			
			// aapt resource value: 0x7f0d003d
			public const int action_mode_bar = 2131558461;
			
			// aapt resource value: 0x7f0d003c
			public const int action_mode_bar_stub = 2131558460;
			
			// aapt resource value: 0x7f0d0025
			public const int action_mode_close_button = 2131558437;
			
			// aapt resource value: 0x7f0d0026
			public const int activity_chooser_view_content = 2131558438;
			
			// aapt resource value: 0x7f0d0009
			public const int adjust_height = 2131558409;
			
			// aapt resource value: 0x7f0d000a
			public const int adjust_width = 2131558410;
			
			// aapt resource value: 0x7f0d0030
			public const int alertTitle = 2131558448;
			
			// aapt resource value: 0x7f0d001d
			public const int always = 2131558429;
			
			// aapt resource value: 0x7f0d0055
			public const int art = 2131558485;
			
			// aapt resource value: 0x7f0d001a
			public const int beginning = 2131558426;
			
			// aapt resource value: 0x7f0d0036
			public const int buttonPanel = 2131558454;
			
			// aapt resource value: 0x7f0d005a
			public const int buttons = 2131558490;
			
			// aapt resource value: 0x7f0d005e
			public const int cancel_action = 2131558494;
			
			// aapt resource value: 0x7f0d0038
			public const int checkbox = 2131558456;
			
			// aapt resource value: 0x7f0d0064
			public const int chronometer = 2131558500;
			
			// aapt resource value: 0x7f0d001e
			public const int collapseActionView = 2131558430;
			
			// aapt resource value: 0x7f0d0031
			public const int contentPanel = 2131558449;
			
			// aapt resource value: 0x7f0d0035
			public const int custom = 2131558453;
			
			// aapt resource value: 0x7f0d0034
			public const int customPanel = 2131558452;
			
			// aapt resource value: 0x7f0d003e
			public const int decor_content_parent = 2131558462;
			
			// aapt resource value: 0x7f0d0029
			public const int default_activity_button = 2131558441;
			
			// aapt resource value: 0x7f0d0054
			public const int default_control_frame = 2131558484;
			
			// aapt resource value: 0x7f0d000f
			public const int disableHome = 2131558415;
			
			// aapt resource value: 0x7f0d005b
			public const int disconnect = 2131558491;
			
			// aapt resource value: 0x7f0d0042
			public const int edit_query = 2131558466;
			
			// aapt resource value: 0x7f0d001b
			public const int end = 2131558427;
			
			// aapt resource value: 0x7f0d0069
			public const int end_padder = 2131558505;
			
			// aapt resource value: 0x7f0d0027
			public const int expand_activities_button = 2131558439;
			
			// aapt resource value: 0x7f0d0037
			public const int expanded_menu = 2131558455;
			
			// aapt resource value: 0x7f0d0004
			public const int home = 2131558404;
			
			// aapt resource value: 0x7f0d0010
			public const int homeAsUp = 2131558416;
			
			// aapt resource value: 0x7f0d002b
			public const int icon = 2131558443;
			
			// aapt resource value: 0x7f0d001f
			public const int ifRoom = 2131558431;
			
			// aapt resource value: 0x7f0d0028
			public const int image = 2131558440;
			
			// aapt resource value: 0x7f0d0068
			public const int info = 2131558504;
			
			// aapt resource value: 0x7f0d0062
			public const int line1 = 2131558498;
			
			// aapt resource value: 0x7f0d0066
			public const int line3 = 2131558502;
			
			// aapt resource value: 0x7f0d000c
			public const int listMode = 2131558412;
			
			// aapt resource value: 0x7f0d002a
			public const int list_item = 2131558442;
			
			// aapt resource value: 0x7f0d0060
			public const int media_actions = 2131558496;
			
			// aapt resource value: 0x7f0d0053
			public const int media_route_control_frame = 2131558483;
			
			// aapt resource value: 0x7f0d004f
			public const int media_route_list = 2131558479;
			
			// aapt resource value: 0x7f0d0058
			public const int media_route_volume_layout = 2131558488;
			
			// aapt resource value: 0x7f0d0059
			public const int media_route_volume_slider = 2131558489;
			
			// aapt resource value: 0x7f0d001c
			public const int middle = 2131558428;
			
			// aapt resource value: 0x7f0d0015
			public const int multiply = 2131558421;
			
			// aapt resource value: 0x7f0d0020
			public const int never = 2131558432;
			
			// aapt resource value: 0x7f0d000b
			public const int none = 2131558411;
			
			// aapt resource value: 0x7f0d000d
			public const int normal = 2131558413;
			
			// aapt resource value: 0x7f0d002d
			public const int parentPanel = 2131558445;
			
			// aapt resource value: 0x7f0d0056
			public const int play_pause = 2131558486;
			
			// aapt resource value: 0x7f0d0005
			public const int progress_circular = 2131558405;
			
			// aapt resource value: 0x7f0d0006
			public const int progress_horizontal = 2131558406;
			
			// aapt resource value: 0x7f0d003a
			public const int radio = 2131558458;
			
			// aapt resource value: 0x7f0d0051
			public const int route_name = 2131558481;
			
			// aapt resource value: 0x7f0d0016
			public const int screen = 2131558422;
			
			// aapt resource value: 0x7f0d0032
			public const int scrollView = 2131558450;
			
			// aapt resource value: 0x7f0d0044
			public const int search_badge = 2131558468;
			
			// aapt resource value: 0x7f0d0043
			public const int search_bar = 2131558467;
			
			// aapt resource value: 0x7f0d0045
			public const int search_button = 2131558469;
			
			// aapt resource value: 0x7f0d004a
			public const int search_close_btn = 2131558474;
			
			// aapt resource value: 0x7f0d0046
			public const int search_edit_frame = 2131558470;
			
			// aapt resource value: 0x7f0d004c
			public const int search_go_btn = 2131558476;
			
			// aapt resource value: 0x7f0d0047
			public const int search_mag_icon = 2131558471;
			
			// aapt resource value: 0x7f0d0048
			public const int search_plate = 2131558472;
			
			// aapt resource value: 0x7f0d0049
			public const int search_src_text = 2131558473;
			
			// aapt resource value: 0x7f0d004d
			public const int search_voice_btn = 2131558477;
			
			// aapt resource value: 0x7f0d004e
			public const int select_dialog_listview = 2131558478;
			
			// aapt resource value: 0x7f0d0052
			public const int settings = 2131558482;
			
			// aapt resource value: 0x7f0d0039
			public const int shortcut = 2131558457;
			
			// aapt resource value: 0x7f0d0011
			public const int showCustom = 2131558417;
			
			// aapt resource value: 0x7f0d0012
			public const int showHome = 2131558418;
			
			// aapt resource value: 0x7f0d0013
			public const int showTitle = 2131558419;
			
			// aapt resource value: 0x7f0d0007
			public const int split_action_bar = 2131558407;
			
			// aapt resource value: 0x7f0d0017
			public const int src_atop = 2131558423;
			
			// aapt resource value: 0x7f0d0018
			public const int src_in = 2131558424;
			
			// aapt resource value: 0x7f0d0019
			public const int src_over = 2131558425;
			
			// aapt resource value: 0x7f0d005f
			public const int status_bar_latest_event_content = 2131558495;
			
			// aapt resource value: 0x7f0d005c
			public const int stop = 2131558492;
			
			// aapt resource value: 0x7f0d004b
			public const int submit_area = 2131558475;
			
			// aapt resource value: 0x7f0d0057
			public const int subtitle = 2131558487;
			
			// aapt resource value: 0x7f0d000e
			public const int tabMode = 2131558414;
			
			// aapt resource value: 0x7f0d0067
			public const int text = 2131558503;
			
			// aapt resource value: 0x7f0d0065
			public const int text2 = 2131558501;
			
			// aapt resource value: 0x7f0d0033
			public const int textSpacerNoButtons = 2131558451;
			
			// aapt resource value: 0x7f0d0063
			public const int time = 2131558499;
			
			// aapt resource value: 0x7f0d002c
			public const int title = 2131558444;
			
			// aapt resource value: 0x7f0d0050
			public const int title_bar = 2131558480;
			
			// aapt resource value: 0x7f0d002f
			public const int title_template = 2131558447;
			
			// aapt resource value: 0x7f0d002e
			public const int topPanel = 2131558446;
			
			// aapt resource value: 0x7f0d0008
			public const int up = 2131558408;
			
			// aapt resource value: 0x7f0d0014
			public const int useLogo = 2131558420;
			
			// aapt resource value: 0x7f0d0021
			public const int withText = 2131558433;
			
			// aapt resource value: 0x7f0d0022
			public const int wrap_content = 2131558434;
			
			/// <summary>
			/// A static constructor runs at most once per type, when the runtime first initializes
			/// the class. Each nested class here has its own, so each makes the same call
			/// independently of the others.
			/// </summary>
			static Id()
			{
				// Calls the Xamarin.Android resource id manager. An exception thrown here surfaces
				// as a TypeInitializationException and leaves this class unusable for the rest of
				// the process.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// No instance is ever needed, since every member is a constant. The private
			/// constructor keeps code outside this class from creating or deriving from it.
			/// </summary>
			private Id()
			{
			}
		}
		
		/// <summary>
		/// Integer resources use type byte 0x09. 0x7f090000 is 2131296256, and
		/// google_play_services_version holds exactly that base value as entry 0. Indices run from
		/// 0 to 5, so the six values span 2131296256 to 2131296261. Each constant is the id of an
		/// integer resource, not the integer itself; the number is read through the app's resources
		/// using this id.
		/// </summary>
		public class Integer
		{
			
			// aapt resource value: 0x7f090002
			public const int abc_config_activityDefaultDur = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int abc_config_activityShortDur = 2131296259;
			
			// aapt resource value: 0x7f090001
			public const int abc_max_action_buttons = 2131296257;
			
			// aapt resource value: 0x7f090004
			public const int cancel_button_image_alpha = 2131296260;
			
			// aapt resource value: 0x7f090000
			public const int google_play_services_version = 2131296256;
			
			// aapt resource value: 0x7f090005
			public const int status_bar_notification_info_maxnum = 2131296261;
			
			static Integer()
			{
				// Same call as in Id; a failure here makes only Integer unusable.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Holds constants only, so the constructor stays private.
			/// </summary>
			private Integer()
			{
			}
		}
		
		/// <summary>
		/// Layout ids use type byte 0x03, so they start at 0x7f030000, which is 2130903040. Unlike
		/// the Id table, the entries here are numbered in name order without gaps. The abc_ names
		/// take indices 0x00 to 0x17, the mr_ names 0x18 to 0x1a, and the list ends at 0x26
		/// (2130903078).
		/// </summary>
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int abc_action_bar_view_list_nav_layout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int abc_action_menu_item_layout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int abc_action_menu_layout = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int abc_action_mode_bar = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int abc_action_mode_close_item_material = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int abc_activity_chooser_view_list_item = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int abc_dialog_title_material = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int abc_expanded_menu_layout = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int abc_list_menu_item_checkbox = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int abc_list_menu_item_icon = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_layout = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_radio = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int abc_popup_menu_item_layout = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int abc_screen_content_include = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int abc_screen_simple = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int abc_screen_simple_overlay_action_mode = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int abc_screen_toolbar = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int abc_search_dropdown_item_icons_2line = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int abc_search_view = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int abc_select_dialog_material = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int mr_media_route_chooser_dialog = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int mr_media_route_controller_material_dialog_b = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int mr_media_route_list_item = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int notification_media_action = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int notification_media_cancel_action = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int notification_template_big_media = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int notification_template_big_media_narrow = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int notification_template_lines = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int notification_template_media = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int notification_template_part_chronometer = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int notification_template_part_time = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int select_dialog_item_material = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int select_dialog_multichoice_material = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int select_dialog_singlechoice_material = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int support_simple_spinner_dropdown_item = 2130903078;
			
			static Layout()
			{
				// Same call as in Id; a failure here makes only Layout unusable.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Holds constants only, so the constructor stays private.
			/// </summary>
			private Layout()
			{
			}
		}
		
		/// <summary>
		/// A single raw entry with type byte 0x06 and index 0, so 0x7f060000 gives 2131099648.
		/// </summary>
		public class Raw
		{
			
			// aapt resource value: 0x7f060000
			public const int gtm_analytics = 2131099648;
			
			static Raw()
			{
				// Same call as in Id; a failure here makes only Raw unusable.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Holds constants only, so the constructor stays private.
			/// </summary>
			private Raw()
			{
			}
		}
		
		/// <summary>
		/// String ids use type byte 0x07, starting at 0x7f070000 (2131165184). Inside the partial
		/// Resource class this nested name hides System.String, so code placed there must write
		/// string or global::System.String for the text type. The name title also appears in Id,
		/// but the two differ in type byte: String.title is 0x7f070049 (2131165257) and Id.title is
		/// 0x7f0d002c (2131558444). They are not interchangeable, so pick the class that matches
		/// the kind of lookup.
		/// </summary>
		public class String
		{
			
			// aapt resource value: 0x7f070033
			public const int abc_action_bar_home_description = 2131165235;
			
			// aapt resource value: 0x7f070034
			public const int abc_action_bar_home_description_format = 2131165236;
			
			// aapt resource value: 0x7f070035
			public const int abc_action_bar_home_subtitle_description_format = 2131165237;
			
			// aapt resource value: 0x7f070036
			public const int abc_action_bar_up_description = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int abc_action_menu_overflow_description = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int abc_action_mode_done = 2131165240;
			
			// aapt resource value: 0x7f070039
			public const int abc_activity_chooser_view_see_all = 2131165241;
			
			// aapt resource value: 0x7f07003a
			public const int abc_activitychooserview_choose_application = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int abc_search_hint = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public const int abc_searchview_description_clear = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int abc_searchview_description_query = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int abc_searchview_description_search = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int abc_searchview_description_submit = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int abc_searchview_description_voice = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int abc_shareactionprovider_share_with = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int abc_shareactionprovider_share_with_application = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int abc_toolbar_collapse_description = 2131165251;

			// aapt resource value: 0x7f070024
			public const int accept = 2131165220;
			
			// aapt resource value: 0x7f07004b
			public const int app_id = 2131165259;
			
			// aapt resource value: 0x7f07004a
			public const int app_name = 2131165258;
			
			// aapt resource value: 0x7f070001
			public const int auth_google_play_services_client_facebook_display_name = 2131165185;
			
			// aapt resource value: 0x7f070000
			public const int auth_google_play_services_client_google_display_name = 2131165184;
			
			// aapt resource value: 0x7f070004
			public const int common_android_wear_notification_needs_update_text = 2131165188;
			
			// aapt resource value: 0x7f070011
			public const int common_android_wear_update_text = 2131165201;
			
			// aapt resource value: 0x7f07000f
			public const int common_android_wear_update_title = 2131165199;
			
			// aapt resource value: 0x7f07001d
			public const int common_google_play_services_api_unavailable_text = 2131165213;
			
			// aapt resource value: 0x7f07000d
			public const int common_google_play_services_enable_button = 2131165197;
			
			// aapt resource value: 0x7f07000c
			public const int common_google_play_services_enable_text = 2131165196;
			
			// aapt resource value: 0x7f07000b
			public const int common_google_play_services_enable_title = 2131165195;

			// aapt resource value: 0x7f070006
			public const int common_google_play_services_error_notification_requested_by_msg = 2131165190;

            // aapt resource value: 0x7f07000a
            public const int common_google_play_services_install_button = 2131165194;

            // aapt resource value: 0x7f070008
            public const int common_google_play_services_install_text_phone = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int common_google_play_services_install_text_tablet = 2131165193;
			
			// aapt resource value: 0x7f070007
			public const int common_google_play_services_install_title = 2131165191;
			
			// aapt resource value: 0x7f070017
			public const int common_google_play_services_invalid_account_text = 2131165207;
			
			// aapt resource value: 0x7f070016
			public const int common_google_play_services_invalid_account_title = 2131165206;
			
			// aapt resource value: 0x7f070005
			public const int common_google_play_services_needs_enabling_title = 2131165189;
			
			// aapt resource value: 0x7f070015
			public const int common_google_play_services_network_error_text = 2131165205;
			
			// aapt resource value: 0x7f070014
			public const int common_google_play_services_network_error_title = 2131165204;

            // aapt resource value: 0x7f070003
            public const int common_google_play_services_notification_needs_update_title = 2131165187;

            // aapt resource value: 0x7f070002
            public const int common_google_play_services_notification_ticker = 2131165186;
			
			// aapt resource value: 0x7f07001f
			public const int common_google_play_services_sign_in_failed_text = 2131165215;
			
			// aapt resource value: 0x7f07001e
			public const int common_google_play_services_sign_in_failed_title = 2131165214;
			
			// aapt resource value: 0x7f070018
			public const int common_google_play_services_unknown_issue = 2131165208;
			
			// aapt resource value: 0x7f07001a
			public const int common_google_play_services_unsupported_text = 2131165210;
			
			// aapt resource value: 0x7f070019
			public const int common_google_play_services_unsupported_title = 2131165209;
			
			// aapt resource value: 0x7f07001b
			public const int common_google_play_services_update_button = 2131165211;
			
			// aapt resource value: 0x7f070010
			public const int common_google_play_services_update_text = 2131165200;
			
			// aapt resource value: 0x7f07000e
			public const int common_google_play_services_update_title = 2131165198;
			
			// aapt resource value: 0x7f070013
			public const int common_google_play_services_updating_text = 2131165203;
			
			// aapt resource value: 0x7f070012
			public const int common_google_play_services_updating_title = 2131165202;
			
			// aapt resource value: 0x7f07001c
			public const int common_open_on_phone = 2131165212;
			
			// aapt resource value: 0x7f070020
			public const int common_signin_button_text = 2131165216;
			
			// aapt resource value: 0x7f070021
			public const int common_signin_button_text_long = 2131165217;
			
			// aapt resource value: 0x7f070027
			public const int create_calendar_message = 2131165223;
			
			// aapt resource value: 0x7f070026
			public const int create_calendar_title = 2131165222;
			
			// aapt resource value: 0x7f070025
			public const int decline = 2131165221;

            // aapt resource value: 0x7f070046
			public const int gamehelper_app_misconfigured = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int gamehelper_license_failed = 2131165255;
			
			// aapt resource value: 0x7f070045
			public const int gamehelper_sign_in_failed = 2131165253;
			
			// aapt resource value: 0x7f070048
			public const int gamehelper_unknown_error = 2131165256;
			
			// aapt resource value: 0x7f070028
			public const int mr_media_route_button_content_description = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int mr_media_route_chooser_searching = 2131165225;
			
			// aapt resource value: 0x7f07002a
			public const int mr_media_route_chooser_title = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int mr_media_route_controller_disconnect = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int mr_media_route_controller_no_info_available = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int mr_media_route_controller_pause = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int mr_media_route_controller_play = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int mr_media_route_controller_settings_description = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int mr_media_route_controller_stop = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int mr_system_route_name = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int mr_user_route_category_name = 2131165234;
			
			// aapt resource value: 0x7f070044
			public const int status_bar_notification_info_overflow = 2131165252;
			
			// aapt resource value: 0x7f070023
			public const int store_picture_message = 2131165219;
			
			// aapt resource value: 0x7f070022
			public const int store_picture_title = 2131165218;
			
			// aapt resource value: 0x7f070049
			public const int title = 2131165257;
			
			/// <summary>
			/// Same once-per-type initialization as in the other nested classes; a failure here
			/// affects only String.
			/// </summary>
			static String()
			{
				// Same call as in Id, issued when String is first initialized.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Holds constants only, so the constructor stays private.
			/// </summary>
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
