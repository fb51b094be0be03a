/*
 * Collects game-wide settings as static fields: the target store, build and version text, server
 * paths, key names for saved data, and tuning numbers for boosts, slots, tickets, offline rewards
 * and PvP. None is const or readonly, so any code can reassign a value at runtime and every reader
 * sees the change. Unity does not serialize static fields, so none of these appear in the
 * Inspector, and they return to their initialisers whenever scripts reload. Each SAVE key string
 * repeats its field name exactly, so renaming a field does not change its string.
 */
using System;
using UnityEngine;

/// <summary>
/// The class derives from MonoBehaviour but every member is static, so values are reached through
/// the type, as in Config.store, with no scene object needed.
/// </summary>
public class Config : MonoBehaviour
{
    /// <summary>
    /// Members take the values 0 to 3 in order, so google is also default(Store) and None is 3.
    /// </summary>
    public enum Store
    {
        google,
        oneStore,
        App,
        None,
    }
    // ビルドする時は必ず、バージョンを変えてください
    public static Store store = Store.None;

    public static string CURRENT_BUILD_ID = "build_id";
    /// <summary>
    /// The version is plain text, so to order two versions, split them on the dots and compare the
    /// parts as numbers; string order puts a two-digit part before a single-digit one.
    /// </summary>
    public static string CURRENT_GAME_VERSION = "1.0.9";

    /// <summary>
    /// Both switches start off, and as plain statics they can be changed at runtime without a
    /// rebuild.
    /// </summary>
    public static bool DEVELOPMENT = false;
    public static bool USE_WWW = false;

    // サーバ通信関係
    public static string BASE_URL = "";
    public static string GAME_NAME = "mergeRacer";
    /// <summary>
    /// Every endpoint path begins with a slash, so joining it to a prefix that also ends in a slash
    /// produces a double slash.
    /// </summary>
    public static string URL_SET_PVPINFO = "/user/setPvpInfo";
    public static string URL_FIND_ENEMY = "/pvp/findEnemy";
    public static string URL_PVP_RESULT = "/pvp/result";
    public static string URL_PVP_RANKING = "/pvp/ranking";
    public static string URL_GET_PVPINFO = "/pvp/getInfo";
    public static string URL_PVP_START = "/pvp/start";
    public static string URL_PVP_CREATE_NPC = "/pvp/createNPC";
    public static string URL_PVP_DELETE_NPC = "/pvp/deleteNPC";
    // 共通データ ユーザ固有ID
    public static string SAVE_UNIQUE_KEY = "SAVE_UNIQUE_KEY";
    public static string SAVE_GARAGE_NORMAL_SLOT_KEY = "SAVE_GARAGE_NORMAL_SLOT_KEY";         // 購入済みスロット
    public static string SAVE_PLAYER_LEVEL_KEY = "SAVE_PLAYER_LEVEL_KEY";       // プレイヤーレベル
    public static string SAVE_PLAYER_EXP_KEY = "SAVE_PLAYER_EXP_KEY";                           // プレイヤー経験値
    public static string SAVE_ATTENDANCE_INDEX_KEY = "SAVE_ATTENDANCE_INDEX_KEY";        // 累積ログイン数
    public static string SAVE_EFFECT_ENABLED_KEY = "SAVE_EFFECT_ENABLED_KEY";                     // エフェクトon off
    public static string SAVE_CAR_PURCHASE_PRICE_KEY = "SAVE_CAR_PURCHASE_PRICE_KEY";        // 車の購入価格
    public static string SAVE_INTRO_COMPLETE_KEY = "SAVE_INTRO_COMPLETE_KEY";                     // チュートリアル表示済み
    public static string SAVE_FIRST_ENTER_GAME_KEY = "SAVE_FIRST_ENTER_GAME_KEY";                 // 初回プレイフラグ
    /// <summary>
    /// In C#, static public and public static mean the same thing; the order of the modifiers
    /// changes nothing.
    /// </summary>
    static public string SAVE_FIRST_CAR_MERGE_KEY = "SAVE_FIRST_CAR_MERGE_KEY";                    // 初回車ミージ時かどうか
    public static string INDUCE_REVIEW_POPUP_KEY = "INDUCE_REVIEW_POPUP_KEY";                        // 評価の影響したかどうか
    public static string DATA_SAVE_LOAD_INFO_POPUP_COUNT = "DATA_SAVE_LOAD_INFO_POPUP_COUNT";    // データセーブ、ロードの説明表示カウント（一回表示したら入らない、最大３回）
    public static string SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY = "SAVE_TIME_ATTACK_LEAGUE_TICKET_RESET_KEY";
    public static string SAVE_USE_FIRST_QUICK_MERGE_KEY = "SAVE_USE_FIRST_QUICK_MERGE_KEY";
    public static string SAVE_MODIFY_HIGH_GOLD_PER_KEY = "SAVE_MODIFY_HIGH_GOLD_PER_KEY";
    public static string SAVE_TIME_ATTACK_HIGH_RANK_KEY = "SAVE_TIME_ATTACK_HIGH_RANK_KEY";
    public static string SAVE_TIME_ATTACK_OPEN_KEY = "SAVE_TIME_ATTACK_OPEN_KEY";
    public static string SAVE_TIME_ATTACK_ENTER_KEY = "SAVE_TIME_ATTACK_ENTER_KEY";
    public static string SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY = "SAVE_PURCHASE_NIGHTMARE_GACHA_COUNT_KEY";
    public static string SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY = "SAVE_FIRST_MERGE_NIGHTMARE_CAR_KEY";
    public static string SAVE_PVP_OPEN_KEY = "SAVE_PVP_OPEN_KEY";
    public static string SAVE_PVP_ENTER_KEY = "SAVE_PVP_ENTER_KEY";
    public static string SAVE_GAIN_GOLD_PER_SEC = "SAVE_GAIN_GOLD_PER_SEC";

    // 共通データ ユーザリソース
    public static string SAVE_GOLD_KEY = "SAVE_GOLD_KEY";                                            // ゴールド
    public static string SAVE_CASH_KEY = "SAVE_CASH_KEY";                                                 // キャッシュ
    public static string SAVE_TEAM_BADGE_KEY = "SAVE_TEAM_BADGE_KEY";                              // チームを解放するための素材
    public static string SAVE_TIME_ATTACK_TICKET_KEY = "SAVE_TIME_ATTACK_TICKET_KEY";   //タイムアタックの開催権
    public static string SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY = "SAVE_USE_TIME_ATTACK_TICKET_TIME_KEY";            // タイムアタックのチケットの回復にかかる時間
    public static string SAVE_PVP_TICKET_KEY = "SAVE_PVP_TICKET_KEY";                                 // pvpのチケットの数
    public static string SAVE_USE_PVP_TICKET_TIME_KEY = "SAVE_USE_PVP_TICKET_TIME_KEY";            // pvpのチケットの回復にかかる時間
    static public string SAVE_GEM_KEY             = "SAVE_GEM_KEY";
    static public string SAVE_CAR_KEY = "SAVE_CAR_KEY";
    static public string SAVE_TRACK_KEY = "SAVE_TRACK_KEY";
    static public string SAVE_SELECT_TRACK_KEY = "SAVE_SELECT_TRACK_KEY";
    public static string SAVE_CAR_BOX_KEY = "SAVE_CAR_BOX_KEY";
    public static string SAVE_STORAGE_KEY = "SAVE_STORAGE_KEY";                                        //車ストレージのキー
    public static string SAVE_DROP_CAR_BOX_TIME_KEY = "SAVE_DROP_CAR_BOX_TIME_KEY";
    public static string SAVE_GARAGE_RARE_SLOT_KEY = "SAVE_GARAGE_RARE_SLOT_KEY";            // レア車用ガレージキー
    public static string SAVE_CHARACTER_KEY = "SAVE_CHARACTER_KEY";

    // 共通データ ブースト　jsonに保存してはいけない
    public static string SAVE_SPEED_UP_KEY = "SAVE_SPEED_UP_KEY";                                   // ブースト数（ゴールドx5加速）
    public static string SAVE_TEAM_BUFF_KEY = "SAVE_TEAM_BUFF_KEY";              // チーム量産バフ
    public static string SAVE_BUFF_KEY = "SAVE_BUFF_KEY";                                                 // 各種バフ.
    public static string SAVE_DOUBLE_GOLD_BUFF_KEY = "SAVE_DOUBLE_GOLD_BUFF_KEY";                 // 2倍獲得ゴールド.

    // メタ的な情報
    public static string SAVE_RECORD_KEY = "SAVE_RECORD_KEY";                                      // プレイ記録
    public static string SAVE_RECORD_CAR_COLLECT_KEY = "SAVE_RECORD_CAR_COLLECT_KEY";      // コレクション発見情報
    public static string SAVE_QUEST_KEY = "SAVE_QUEST_KEY";                                      // クエスト情報
    public static string SAVE_QUICK_MERGE_KEY = "SAVE_QUICK_MERGE_KEY";                           // 使ってからの時間
    public static string SAVE_ACHIEVEMENTS_KEY = "SAVE_ACHIEVEMENTS_KEY";    // アチーブメントの進行度 -1で獲得済み
    public static string SAVE_ATTENDANCE_KEY = "SAVE_ATTENDANCE_KEY";                                // 連続.累積ログイン情報
    public static string SAVE_QUIT_TIME_KEY = "SAVE_QUIT_TIME_KEY";                                 // 起動時に記録."DateTime.Now" をsecondsで.
    public static string SAVE_ADVERTISEMENT_STORAGE_KEY = "SAVE_ADVERTISEMENT_STORAGE_KEY";                     // ブーストアイテムの開放状態を保持: iAdCode => flag
    public static string SAVE_PLAY_CARS_KEY = "SAVE_PLAY_CARS_KEY";                                          // プレイヤーの所有車両の情報を保持
    public static string SAVE_DESTORY_TIME_STORAGE_KEY = "SAVE_DESTORY_TIME_STORAGE_KEY";                      //アイテム使用によるストレージの保持
    public static string SAVE_SHOP_STORAGE_KEY = "SAVE_SHOP_STORAGE_KEY";                                     // ショップの状態を記録する.
    // タイムアタック
    public static string SAVE_TIME_ATTACK_LEAGUE_KEY = "SAVE_TIME_ATTACK_LEAGUE_KEY";    //ライバルとの記録
    public static string SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY = "SVAE_TIME_ATTACK_LEAGUT_LAST_ENTER_TIME_KEY";    //タイムアタックに入ったタイミングのTime

    public static string SAVE_ANALYTICS_KEY = "SAVE_ANALYTICS_KEY";                               // 行動履歴を保持

    // 共通値
    public static int MAX_TUTORIAL_INDEX = 3; // チュートリアルの最大数.
    public static int MAX_GARAGE_SLOT_COUNT = 15;

    public static int SPEED_UP_SEC = 180;   // 加速時間60Sec * 3min
    /// <summary>
    /// MAX_SPEED_UP_COUNT boosts of SPEED_UP_SEC each come to 10 × 180 = 1800 seconds, or 30
    /// minutes.
    /// </summary>
    public static int MAX_SPEED_UP_COUNT = 10;   // 最大数
    public static int SPEED_UP_CASH_PRICE = 10;   // 加速に必要なキャッシュ
    public static int DROP_CAR_BOX_NORMAL_TIME_SEC = 60;   //通常時のドロップ入間隔

    public static int AUTO_OPEN_CAR_BOX_SEC = 15;                                // 自動オープンにかかる秒数.
    public static int MAX_TRACK_FREE_SLOT = 9;                                     // PUの購入以外で得られるサーキットスロット.
    /// <summary>
    /// Together, the free and paid limits allow 9 + 3 = 12 track slots.
    /// </summary>
    public static int MAX_TRACK_PAY_SLOT = 3;                                   // PUを使って獲得できるサーキットスロット.

    public static int MAX_TEAM_BUFF_ENCHANT = 50;                               // チーム効果の最大値
    public static int TEAMBUFF_ACTIVE_CAR_COUNT = 2;                            // チームのアクティブの車数
    public static int BUFF_MAX_MERGE_CAR_TIER_UP_ID = 6;         // バフ：最大マージ値上昇 ID.

    public static int DEFAULT_QUICK_MERGE_SEC = 60;                                  // クイックマージ初期60秒

    public static int CONST_SPONSOR_INTERVAL_SEC = 0;                                 // スポンサーの報酬間隔

    // 共通値-スポンサー報酬.
    public static string SAVE_SPONSOR_LAST_GAIN_REWARD_TIME_KEY = "SAVE_SPONSOR_LAST_GAIN_REWARD_TIME_KEY";

    /// <summary>
    /// The upper offline bound is in hours and the lower one below is in minutes. Twelve hours is
    /// 720 minutes or 43,200 seconds, against a 5-minute minimum of 300 seconds, so convert before
    /// comparing them.
    /// </summary>
    public static int CONST_MAX_OFFLINE_REWARD_HOUR = 12; // オフライン補填の上限時間.
    public static int CONST_CAST_TRACK_FINISH_COUNT = 100; // キャストのフィニッシュカウント.
    public static int CONST_DRONE_INTERVAL_SEC = 90;       // ドローンのアイドルタイム
    public static int CONST_MIN_OFFLINE_REWARD_MIN = 5;               //最低オフライン補償
    /// <summary>
    /// 3600 seconds is one hour.
    /// </summary>
    public static int CONST_DATA_LOAD_INTERVAL_SEC = 3600; // ストレージの解放時間が変化しない時のデータロードの間隔

    public static int AD_STORAGE_QUICK_MERGE_ID = 101; // ストレージ：クイックマージ解放 ID.
    public static int AD_DESTORY_STORAGE_DATA_LOAD_ID = 1; // ストレージ：データロードストレージ解放 ID.

    // リーダーボードのID
    public static string LEADERBOARD_ID = "leaderboard";
    public static string LEADERBOARD_TIMEATTACK_ID = "leaderboard_timeattack";
    public static int CONST_SUPER_RARE_BOX_SHOP_ID = 7;                              // 上位レア車両をガチャするためのお店のID
    public static int CONST_TEAM_BADGE_CASH = 8;                              // 銀バッジのチームを開放するためにかかるキャッシュ
    public static int CONST_TEAM_BADGE_AD = 11;                              // 銀バッジのチームを開放するためにかかる広告視聴数
    public static int CONST_MAX_TIME_ATTACK_TICKET = 1;                                   // タイムアタックの参加チケット（最大値）
    /// <summary>
    /// The shop IDs set here (7, 15, 17 and 19) are all distinct values.
    /// </summary>
    public static int CONST_NIGHTMARE_SHOP_GACHA_ID = 15;                                  // 悪夢のガチャのショップID
    public static int CONST_NIGHTMARE_TEAM_ID = 5;                                   // 悪夢のチームID
    public static int CONST_MAX_PVP_TICKET = 6;                                   // pvpのチケット最大値
    /// <summary>
    /// The three goal values sum to 1 + 2 + 3 = 6, matching CONST_MAX_PVP_TOTAL_GOAL, so changing
    /// either one without the other breaks that match. The array is one shared writable object, so
    /// changing an element affects every reader.
    /// </summary>
    public static int[] PVP_GOALS = { 1, 2, 3 };                                   //pvpのゴール時ゲインできる値
    public static int CONST_MAX_PVP_TOTAL_GOAL = 6;                                 //pvpの一回の合計ゴール数
    public static int PVP_DEFAULT_TROPHY = 1000;                                 //pvpのデフォルトトロフィー数
    public static int PVP_REWARD_WIN_TROPHY = 100;                                //pvpの勝ったときのゲットできるトロフィー
    public static int PVP_REWARD_LOSE_TROPHY = 50;                                 //pvpの負けたときのゲットできるトロフィー
    public static int PVP_REWARD_MESSAGE_ITEMTYPE = 9999;                                //pvpのトロフィー報酬にしておくMessage報酬のItemType

    /// <summary>
    /// ノンアド時限定ショップガチャ種類(一定マージで開催)
    /// </summary>
    public static int CONST_RANDOM_GEM_NIGHTMARE_GACHA_SHOP_ID = 17;

    /// <summary>
    /// 2日目以降のログイン時のみ、ノンアド時限定ショップガチャ種類(一定マージで開催)
    /// </summary>
    public static int CONST_RANDOM_GEM_NIGHTMARE_GACHA_S_SHOP_ID = 19;

    public static string CROSS_URL = "";
}
