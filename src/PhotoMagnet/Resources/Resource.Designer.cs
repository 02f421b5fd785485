#pragma warning disable 1591

namespace PhotoMagnet
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
		}
		
		public class Animation
		{
			
			// aapt resource value: 0x7f040000
			public const int anim_in = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int anim_out = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int exit_anim_in = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int exit_anim_out = 2130968579;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public class Color
		{
			
			// aapt resource value: 0x7f050000
			public const int apptheme_color = 2131034112;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public class Dimension
		{
			
			// aapt resource value: 0x7f060000
			public const int tab_host_default_height = 2131099648;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public const int Add = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int AddProduct = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int Agent = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int apptheme_activated_background_holo_light = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int apptheme_btn_check_holo_light = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int apptheme_btn_check_off_disabled_focused_holo_light = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int apptheme_btn_check_off_disabled_holo_light = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int apptheme_btn_check_off_focused_holo_light = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int apptheme_btn_check_off_holo_light = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int apptheme_btn_check_off_pressed_holo_light = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int apptheme_btn_check_on_disabled_focused_holo_light = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int apptheme_btn_check_on_disabled_holo_light = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int apptheme_btn_check_on_focused_holo_light = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int apptheme_btn_check_on_holo_light = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int apptheme_btn_check_on_pressed_holo_light = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int apptheme_btn_default_disabled_focused_holo_light = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int apptheme_btn_default_disabled_holo_light = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int apptheme_btn_default_focused_holo_light = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int apptheme_btn_default_holo_light = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int apptheme_btn_default_normal_holo_light = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int apptheme_btn_default_pressed_holo_light = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int apptheme_btn_radio_holo_light = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int apptheme_btn_radio_off_disabled_focused_holo_light = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int apptheme_btn_radio_off_disabled_holo_light = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int apptheme_btn_radio_off_focused_holo_light = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int apptheme_btn_radio_off_holo_light = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int apptheme_btn_radio_off_pressed_holo_light = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int apptheme_btn_radio_on_disabled_focused_holo_light = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int apptheme_btn_radio_on_disabled_holo_light = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int apptheme_btn_radio_on_focused_holo_light = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int apptheme_btn_radio_on_holo_light = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int apptheme_btn_radio_on_pressed_holo_light = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int apptheme_btn_rating_star_off_focused_holo_light = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int apptheme_btn_rating_star_off_normal_holo_light = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int apptheme_btn_rating_star_off_pressed_holo_light = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int apptheme_btn_rating_star_on_focused_holo_light = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int apptheme_btn_rating_star_on_normal_holo_light = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int apptheme_btn_rating_star_on_pressed_holo_light = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int apptheme_btn_toggle_holo_light = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int apptheme_btn_toggle_off_disabled_focused_holo_light = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int apptheme_btn_toggle_off_disabled_holo_light = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int apptheme_btn_toggle_off_focused_holo_light = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int apptheme_btn_toggle_off_normal_holo_light = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int apptheme_btn_toggle_off_pressed_holo_light = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int apptheme_btn_toggle_on_disabled_focused_holo_light = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int apptheme_btn_toggle_on_disabled_holo_light = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int apptheme_btn_toggle_on_focused_holo_light = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int apptheme_btn_toggle_on_normal_holo_light = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int apptheme_btn_toggle_on_pressed_holo_light = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int apptheme_edit_text_holo_light = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int apptheme_fastscroll_thumb_default_holo = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int apptheme_fastscroll_thumb_holo = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int apptheme_fastscroll_thumb_pressed_holo = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int apptheme_ic_navigation_drawer = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int apptheme_item_background_holo_light = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int apptheme_list_activated_holo = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int apptheme_list_focused_holo = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int apptheme_list_longpressed_holo = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int apptheme_list_pressed_holo_light = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int apptheme_list_selector_background_transition_holo_light = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int apptheme_list_selector_disabled_holo_light = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int apptheme_list_selector_holo_light = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int apptheme_progress_bg_holo_light = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int apptheme_progress_horizontal_holo_light = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int apptheme_progress_indeterminate_horizontal_holo_light = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int apptheme_progress_primary_holo_light = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int apptheme_progress_secondary_holo_light = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int apptheme_progressbar_indeterminate_holo1 = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int apptheme_progressbar_indeterminate_holo2 = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int apptheme_progressbar_indeterminate_holo3 = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int apptheme_progressbar_indeterminate_holo4 = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int apptheme_progressbar_indeterminate_holo5 = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int apptheme_progressbar_indeterminate_holo6 = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int apptheme_progressbar_indeterminate_holo7 = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int apptheme_progressbar_indeterminate_holo8 = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int apptheme_rate_star_big_half_holo_light = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int apptheme_rate_star_big_off_holo_light = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int apptheme_rate_star_big_on_holo_light = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int apptheme_rate_star_small_half_holo_light = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int apptheme_rate_star_small_off_holo_light = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int apptheme_rate_star_small_on_holo_light = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int apptheme_ratingbar_full_empty_holo_light = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int apptheme_ratingbar_full_filled_holo_light = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int apptheme_ratingbar_full_holo_light = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int apptheme_ratingbar_holo_light = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int apptheme_ratingbar_small_holo_light = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int apptheme_scrubber_control_disabled_holo = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int apptheme_scrubber_control_focused_holo = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int apptheme_scrubber_control_normal_holo = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int apptheme_scrubber_control_pressed_holo = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int apptheme_scrubber_control_selector_holo_light = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int apptheme_scrubber_primary_holo = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int apptheme_scrubber_progress_horizontal_holo_light = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int apptheme_scrubber_secondary_holo = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int apptheme_scrubber_track_holo_light = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int apptheme_spinner_background_holo_light = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int apptheme_spinner_default_holo_light = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int apptheme_spinner_disabled_holo_light = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int apptheme_spinner_focused_holo_light = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int apptheme_spinner_pressed_holo_light = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int apptheme_switch_bg_disabled_holo_light = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int apptheme_switch_bg_focused_holo_light = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int apptheme_switch_bg_holo_light = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int apptheme_switch_inner_holo_light = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int apptheme_switch_thumb_activated_holo_light = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int apptheme_switch_thumb_disabled_holo_light = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int apptheme_switch_thumb_holo_light = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int apptheme_switch_thumb_pressed_holo_light = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int apptheme_switch_track_holo_light = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int apptheme_tab_indicator_holo = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int apptheme_tab_selected_focused_holo = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int apptheme_tab_selected_holo = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int apptheme_tab_selected_pressed_holo = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int apptheme_tab_unselected_focused_holo = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int apptheme_tab_unselected_holo = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int apptheme_tab_unselected_pressed_holo = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int apptheme_text_select_handle_left = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int apptheme_text_select_handle_middle = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int apptheme_text_select_handle_right = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int apptheme_textfield_activated_holo_light = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int apptheme_textfield_default_holo_light = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int apptheme_textfield_disabled_focused_holo_light = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int apptheme_textfield_disabled_holo_light = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int apptheme_textfield_focused_holo_light = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int Blue = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int Correct = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int Customer = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int Document = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int Download = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int g1 = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int g2 = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int gradient_bg = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int gradient_bg_hover = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int Help = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int ic_action_help = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int ic_add_new = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int ic_Add_Quotation = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int ic_av_add_to_queue = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int ic_av_repeat = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int ic_barcode = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int ic_cart_add = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int ic_chart = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int ic_content_discard = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int ic_content_edit = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int ic_content_email = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int ic_garbage_new = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int ic_launcher = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int ic_overflow = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int ic_send_new = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int ic_setting = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int ic_share = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int ic_social_add_person = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int ic_sort = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int ic_white_edit = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int ic_white_new = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int icon = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int IconLite = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int iconsmall = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int imgadd = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int imgdelete = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int imgsend = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int imgsync = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int lamp = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int list_selector = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int magnet = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int noproduct = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int person = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int Photo = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int Product = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int Quotation = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int RapidSell = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int Remove = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int Search = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int share = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int spinner_item = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int spinner_item2 = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int Sync = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int tag0 = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int tag1 = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int tag2 = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int tag3 = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int tag4 = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int tag5 = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int tag7 = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int tag8 = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int theme_button = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int Wrong = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int action_add = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int ani_sharing = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int ic_action_place = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int ic_menu_gallery = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int ic_stat_facebook = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int icon_search_light = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int label_textview = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int Logo128 = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int photomagnet = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int settings = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int simple_dropdown_item_1line = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int spinner_drop = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int Stamp_Apricot = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int Stamp_Blue = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int Stamp_BlueLight = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int Stamp_BluePurple = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int Stamp_ChartreusePastel = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int Stamp_ForestGreen = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int Stamp_GoldenRod = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int Stamp_Indigo = 2130837710;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Id
		{
			
			// aapt resource value: 0x7f090005
			public const int btnAbout = 2131296261;
			
			// aapt resource value: 0x7f090020
			public const int btnApply = 2131296288;
			
			// aapt resource value: 0x7f090021
			public const int btnCancel = 2131296289;
			
			// aapt resource value: 0x7f09002d
			public const int btnDone = 2131296301;
			
			// aapt resource value: 0x7f09000d
			public const int gvPhotos = 2131296269;
			
			// aapt resource value: 0x7f090029
			public const int h1 = 2131296297;
			
			// aapt resource value: 0x7f09002b
			public const int h2 = 2131296299;
			
			// aapt resource value: 0x7f09002c
			public const int h3 = 2131296300;
			
			// aapt resource value: 0x7f090000
			public const int imageView1 = 2131296256;
			
			// aapt resource value: 0x7f090013
			public const int imgAdd = 2131296275;
			
			// aapt resource value: 0x7f090011
			public const int imgAddTag = 2131296273;
			
			// aapt resource value: 0x7f090015
			public const int imgDelete = 2131296277;
			
			// aapt resource value: 0x7f09000a
			public const int imgDownload = 2131296266;
			
			// aapt resource value: 0x7f090028
			public const int imgEdit = 2131296296;
			
			// aapt resource value: 0x7f090017
			public const int imgMenu = 2131296279;
			
			// aapt resource value: 0x7f090022
			public const int imgPhoto = 2131296290;
			
			// aapt resource value: 0x7f090009
			public const int imgSearch = 2131296265;
			
			// aapt resource value: 0x7f090014
			public const int imgSend = 2131296276;
			
			// aapt resource value: 0x7f090027
			public const int imgShare = 2131296295;
			
			// aapt resource value: 0x7f090026
			public const int imgView = 2131296294;
			
			// aapt resource value: 0x7f090012
			public const int layAction = 2131296274;
			
			// aapt resource value: 0x7f09000e
			public const int layQuotation = 2131296270;
			
			// aapt resource value: 0x7f090018
			public const int lblCaption = 2131296280;
			
			// aapt resource value: 0x7f090003
			public const int lblDescription = 2131296259;
			
			// aapt resource value: 0x7f090019
			public const int lblDone = 2131296281;
			
			// aapt resource value: 0x7f09002e
			public const int lblHome = 2131296302;
			
			// aapt resource value: 0x7f09000f
			public const int lblTag = 2131296271;
			
			// aapt resource value: 0x7f090023
			public const int lblTitle = 2131296291;
			
			// aapt resource value: 0x7f090010
			public const int lblValues = 2131296272;
			
			// aapt resource value: 0x7f09001d
			public const int pnlAddPeople = 2131296285;
			
			// aapt resource value: 0x7f090006
			public const int pnlAvailable = 2131296262;
			
			// aapt resource value: 0x7f090025
			public const int pnlDetails = 2131296293;
			
			// aapt resource value: 0x7f09002f
			public const int pnlMain = 2131296303;
			
			// aapt resource value: 0x7f09001f
			public const int pnlRemovePeople = 2131296287;
			
			// aapt resource value: 0x7f09000c
			public const int pnlSelected = 2131296268;
			
			// aapt resource value: 0x7f09001b
			public const int pnlTags = 2131296283;
			
			// aapt resource value: 0x7f09002a
			public const int spPeople = 2131296298;
			
			// aapt resource value: 0x7f090007
			public const int spType = 2131296263;
			
			// aapt resource value: 0x7f09001c
			public const int svAddPeople = 2131296284;
			
			// aapt resource value: 0x7f090016
			public const int svAvailable = 2131296278;
			
			// aapt resource value: 0x7f090024
			public const int svDetails = 2131296292;
			
			// aapt resource value: 0x7f09001e
			public const int svRemovePeople = 2131296286;
			
			// aapt resource value: 0x7f09000b
			public const int svSelected = 2131296267;
			
			// aapt resource value: 0x7f09001a
			public const int svTags = 2131296282;
			
			// aapt resource value: 0x7f090001
			public const int textView1 = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int textView2 = 2131296258;
			
			// aapt resource value: 0x7f090004
			public const int textView4 = 2131296260;
			
			// aapt resource value: 0x7f090008
			public const int txtSearch = 2131296264;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int About = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int Facebook = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int Home = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int Main = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int PhotoSelection = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int PhotoDetail = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int Photodetails_Main = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int PhotoRow = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int Wizard = 2130903048;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public class String
		{
			
			// aapt resource value: 0x7f070001
			public const int ApplicationName = 2131165185;
			
			// aapt resource value: 0x7f070000
			public const int Hello = 2131165184;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public class Style
		{
			
			// aapt resource value: 0x7f080014
			public const int AppTheme = 2131230740;
			
			// aapt resource value: 0x7f080002
			public const int AutoCompleteTextViewAppTheme = 2131230722;
			
			// aapt resource value: 0x7f080005
			public const int ButtonAppTheme = 2131230725;
			
			// aapt resource value: 0x7f080003
			public const int CheckBoxAppTheme = 2131230723;
			
			// aapt resource value: 0x7f080000
			public const int EditTextAppTheme = 2131230720;
			
			// aapt resource value: 0x7f080006
			public const int ImageButtonAppTheme = 2131230726;
			
			// aapt resource value: 0x7f080011
			public const int ListViewAppTheme = 2131230737;
			
			// aapt resource value: 0x7f080012
			public const int ListViewAppTheme_White = 2131230738;
			
			// aapt resource value: 0x7f080001
			public const int MyActionBar = 2131230721;
			
			// aapt resource value: 0x7f08000b
			public const int ProgressBarAppTheme = 2131230731;
			
			// aapt resource value: 0x7f080004
			public const int RadioButtonAppTheme = 2131230724;
			
			// aapt resource value: 0x7f08000d
			public const int RatingBarAppTheme = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public const int RatingBarBigAppTheme = 2131230734;
			
			// aapt resource value: 0x7f08000f
			public const int RatingBarSmallAppTheme = 2131230735;
			
			// aapt resource value: 0x7f08000c
			public const int SeekBarAppTheme = 2131230732;
			
			// aapt resource value: 0x7f080007
			public const int SpinnerAppTheme = 2131230727;
			
			// aapt resource value: 0x7f080008
			public const int SpinnerDropDownItemAppTheme = 2131230728;
			
			// aapt resource value: 0x7f080013
			public const int SpinnerItemAppTheme = 2131230739;
			
			// aapt resource value: 0x7f080009
			public const int TabAppTheme = 2131230729;
			
			// aapt resource value: 0x7f08000a
			public const int TabTextAppTheme = 2131230730;
			
			// aapt resource value: 0x7f080010
			public const int ToggleAppTheme = 2131230736;
			
			// aapt resource value: 0x7f080015
			public const int _AppTheme = 2131230741;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
