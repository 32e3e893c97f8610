/*
 * Holds user-facing message strings: a generic error and guild-battle notices for a player who
 * hasn't joined or got no match. The fields are static but not readonly, so they can be reassigned
 * at runtime.
 */
using UnityEngine;

public static class MsgConst {
	// 汎用
	public static string MSG_COMMON_ERROR                 = "エラーが発生しました。";

	// ギルドバトル
	public static string MSG_GVG_SCHEDULE_NOT_JOINED   = "不参加に設定されているため、\nスケジュールをチェックできません。";
	public static string MSG_GVG_SCHEDULE_MATCHING     = "マッチング中のため、\nスケジュールをチェックできません。";
	public static string MSG_GVG_NOT_JOINED               = "本日は、不参加の設定となっております。";
	public static string MSG_GVG_NO_MATCHING              = "本日はマッチングするギルドがありませんでした。";
}
