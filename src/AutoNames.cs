//
// 本文件为自动生成，请勿修改
//

public class AutoNames
{
	/// <summary>
	/// Static but not readonly, so the array's entries can be replaced at runtime, while the
	/// matching constants below cannot. It holds 37 actor names, and each one has a constant with
	/// the same name and value.
	/// </summary>
	public static string[] actor = {
		"actor_bear_get",
		"actor_bear_walk",
		"actor_cat_get",
		"actor_cat_walk",
		"actor_city_get",
		"actor_city_walk",
		"actor_college_get",
		"actor_college_walk",
		"actor_dama_get",
		"actor_dama_walk",
		"actor_heiche_get",
		"actor_heiche_walk",
		"actor_itman_get",
		"actor_itman_walk",
		"actor_itwoman_get",
		"actor_itwoman_walk",
		"actor_jike_get",
		"actor_jike_walk",
		"actor_jp_get",
		"actor_jp_walk",
		"actor_ol_get",
		"actor_ol_walk",
		"actor_player_idle",
		"actor_player_miss",
		"actor_player_send",
		"actor_player_whisple",
		"actor_player_wrong",
		"actor_police_get",
		"actor_police_walk",
		"actor_stockman_get",
		"actor_stockman_walk",
		"actor_student_get",
		"actor_student_walk",
		"actor_william_get",
		"actor_william_walk",
		"actor_xiaohua_get",
		"actor_xiaohua_walk",
	};
	/// <summary>
	/// Each constant's value equals its own identifier, so renaming one means changing the
	/// identifier, the string and the array entry together. The constants follow the same order as
	/// the array.
	/// </summary>
	public const string actor_bear_get = "actor_bear_get";
	public const string actor_bear_walk = "actor_bear_walk";
	public const string actor_cat_get = "actor_cat_get";
	public const string actor_cat_walk = "actor_cat_walk";
	public const string actor_city_get = "actor_city_get";
	public const string actor_city_walk = "actor_city_walk";
	public const string actor_college_get = "actor_college_get";
	public const string actor_college_walk = "actor_college_walk";
	public const string actor_dama_get = "actor_dama_get";
	public const string actor_dama_walk = "actor_dama_walk";
	public const string actor_heiche_get = "actor_heiche_get";
	public const string actor_heiche_walk = "actor_heiche_walk";
	public const string actor_itman_get = "actor_itman_get";
	public const string actor_itman_walk = "actor_itman_walk";
	public const string actor_itwoman_get = "actor_itwoman_get";
	public const string actor_itwoman_walk = "actor_itwoman_walk";
	public const string actor_jike_get = "actor_jike_get";
	public const string actor_jike_walk = "actor_jike_walk";
	public const string actor_jp_get = "actor_jp_get";
	public const string actor_jp_walk = "actor_jp_walk";
	public const string actor_ol_get = "actor_ol_get";
	public const string actor_ol_walk = "actor_ol_walk";
	/// <summary>
	/// Most actor names come in _get and _walk pairs per character. The player instead has five
	/// entries: idle, miss, send, whisple and wrong.
	/// </summary>
	public const string actor_player_idle = "actor_player_idle";
	public const string actor_player_miss = "actor_player_miss";
	public const string actor_player_send = "actor_player_send";
	public const string actor_player_whisple = "actor_player_whisple";
	public const string actor_player_wrong = "actor_player_wrong";
	public const string actor_police_get = "actor_police_get";
	public const string actor_police_walk = "actor_police_walk";
	public const string actor_stockman_get = "actor_stockman_get";
	public const string actor_stockman_walk = "actor_stockman_walk";
	public const string actor_student_get = "actor_student_get";
	public const string actor_student_walk = "actor_student_walk";
	public const string actor_william_get = "actor_william_get";
	public const string actor_william_walk = "actor_william_walk";
	public const string actor_xiaohua_get = "actor_xiaohua_get";
	public const string actor_xiaohua_walk = "actor_xiaohua_walk";
	/// <summary>
	/// Holds 28 names, each matched by a constant below. Most start with gui_, but the list also
	/// holds guide_text, guide_text2 and ima_panel.
	/// </summary>
	public static string[] gui = {
		"guide_text",
		"guide_text2",
		"gui_background",
		"gui_company",
		"gui_dorm",
		"gui_effect",
		"gui_gallery",
		"gui_guidewindow",
		"gui_handbill",
		"gui_job",
		"gui_loading",
		"gui_location",
		"gui_main",
		"gui_messages",
		"gui_revhandbill",
		"gui_setup",
		"gui_share",
		"gui_shop",
		"gui_splash",
		"gui_stock",
		"gui_stocktrick",
		"gui_stock_buy",
		"gui_training",
		"gui_trick",
		"gui_video",
		"gui_weixin",
		"gui_window",
		"ima_panel",
	};
	/// <summary>
	/// Mirrors the gui array entry for entry and in the same order; each value is identical to its
	/// identifier.
	/// </summary>
	public const string guide_text = "guide_text";
	public const string guide_text2 = "guide_text2";
	public const string gui_background = "gui_background";
	public const string gui_company = "gui_company";
	public const string gui_dorm = "gui_dorm";
	public const string gui_effect = "gui_effect";
	public const string gui_gallery = "gui_gallery";
	public const string gui_guidewindow = "gui_guidewindow";
	public const string gui_handbill = "gui_handbill";
	public const string gui_job = "gui_job";
	public const string gui_loading = "gui_loading";
	public const string gui_location = "gui_location";
	public const string gui_main = "gui_main";
	public const string gui_messages = "gui_messages";
	public const string gui_revhandbill = "gui_revhandbill";
	public const string gui_setup = "gui_setup";
	public const string gui_share = "gui_share";
	public const string gui_shop = "gui_shop";
	public const string gui_splash = "gui_splash";
	public const string gui_stock = "gui_stock";
	public const string gui_stocktrick = "gui_stocktrick";
	public const string gui_stock_buy = "gui_stock_buy";
	public const string gui_training = "gui_training";
	public const string gui_trick = "gui_trick";
	public const string gui_video = "gui_video";
	public const string gui_weixin = "gui_weixin";
	public const string gui_window = "gui_window";
	public const string ima_panel = "ima_panel";
	/// <summary>
	/// Holds 21 sound names: two start with bgm and the other nineteen start with se_.
	/// </summary>
	public static string[] sound = {
		"bgm",
		"bgm_main",
		"se_alarm",
		"se_announcer",
		"se_car_pass",
		"se_car_whistle",
		"se_caught",
		"se_crowd",
		"se_finish",
		"se_guard",
		"se_hit",
		"se_levelup",
		"se_money",
		"se_send",
		"se_train_coming",
		"se_tunnel",
		"se_weixin_alarm",
		"se_weixin_talk",
		"se_whistle",
		"se_window_popup",
		"se_window_slide",
	};
	/// <summary>
	/// Mirrors the sound array entry for entry and in the same order, so any name added to one
	/// needs a matching entry in the other.
	/// </summary>
	public const string bgm = "bgm";
	public const string bgm_main = "bgm_main";
	public const string se_alarm = "se_alarm";
	public const string se_announcer = "se_announcer";
	public const string se_car_pass = "se_car_pass";
	public const string se_car_whistle = "se_car_whistle";
	public const string se_caught = "se_caught";
	public const string se_crowd = "se_crowd";
	public const string se_finish = "se_finish";
	public const string se_guard = "se_guard";
	public const string se_hit = "se_hit";
	public const string se_levelup = "se_levelup";
	public const string se_money = "se_money";
	public const string se_send = "se_send";
	public const string se_train_coming = "se_train_coming";
	public const string se_tunnel = "se_tunnel";
	public const string se_weixin_alarm = "se_weixin_alarm";
	public const string se_weixin_talk = "se_weixin_talk";
	public const string se_whistle = "se_whistle";
	public const string se_window_popup = "se_window_popup";
	public const string se_window_slide = "se_window_slide";
}
