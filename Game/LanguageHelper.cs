/*
 * Translates UI label text through one static lookup table that LanguageHelper fills on the first
 * GetLanguage call. GetLanguage first puts the incoming text into the table's key form, turning
 * each run of digits into a numbered placeholder. It then looks the key up and writes the captured
 * digits back into the stored value with string.Format, and text with no key comes back as given.
 * The two AddonLanguageExt overloads attach a LanguageExt component to labels that lack one, and
 * that component then calls GetLanguage from its own Start and Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

/// <summary>
/// Has only static members; the table and its loader are private, so GetLanguage is the only way to
/// read the table.
/// </summary>
public class LanguageHelper
{
	/// <summary>
	/// Shared by every caller for the life of the process. It is empty until the first GetLanguage
	/// call and is never cleared, so a Count of zero is the only sign that LoadLanguage has not
	/// run.
	/// </summary>
	static Dictionary<string, string> dic = new Dictionary<string, string> ();

	/// <summary>
	/// Fills the table with Dictionary.Add, which throws ArgumentException on a repeated key, so
	/// every key here must be distinct. A key can only match text in the form GetLanguage builds:
	/// trimmed, lower case, with spaces in place of newlines, and with digit runs already turned
	/// into {0}, {1} and so on in order of appearance. So keys must not hold raw digits, or
	/// capitals in scripts that have case.
	/// </summary>
	static void LoadLanguage ()
	{
		dic.Add ("speedx{0}", "速度X{0}");
		dic.Add ("upgrade", "升级");
		dic.Add ("player level", "玩家等级");
		dic.Add ("{0}g per sec", "{0}/秒");
		dic.Add ("basic", "普通");
		dic.Add ("condor", "秃鹰");
		dic.Add ("tiger", "猛虎");
		dic.Add ("bear", "大熊");
		dic.Add ("elephant", "神象");
		dic.Add ("night mare", "梦魇");
		dic.Add ("nightmare", "梦魇");
		dic.Add ("free", "免费");
		dic.Add ("track", "赛道");
		dic.Add ("shop", "商店");
		dic.Add ("time attack", "挑战赛");
		dic.Add ("grand prix", "大奖赛");
		dic.Add ("achievement", "成就");
		dic.Add ("attendance", "签到");
		dic.Add ("car guide", "四驱车图鉴");
		dic.Add ("faq", "常见问题");

		// Keys in scripts without letter case pass through ToLower unchanged, so text already
		// shown in those scripts is looked up exactly as written.
		dic.Add ("成就", "");
		dic.Add ("签到", "");
		dic.Add ("四驱车图鉴", "");
		dic.Add ("常见问题", "");

		dic.Add ("업적", "");
		dic.Add ("출석", "");
		dic.Add ("도감", "");
		dic.Add ("자주 묻는 질문", "");

		#region setting
		dic.Add ("setting", "设置");
		dic.Add ("bgm", "声音");
		dic.Add ("sound", "音效");
		dic.Add ("push", "消息");
		dic.Add ("effect", "特效");
		dic.Add ("credit", "确定");
		dic.Add ("racer", "赛车手");
		dic.Add ("team", "战队");
		dic.Add ("parts", "部件");
		dic.Add ("other", "其它");

		dic.Add ("team ????", "队名 ????");
		dic.Add ("rare box upgrade", "高级宝箱升级");
		dic.Add ("lucky drop upgrade", "购买升级");
		dic.Add ("lucky merge upgrade", "合成升级");
		dic.Add ("auto merge upgrade", "自动合成");
		dic.Add ("offline reward upgrade", "离线奖励升级");
		dic.Add ("standby mode upgrade", "待机奖励升级");
		dic.Add ("battery", "电池");
		dic.Add ("motor", "马达");
		dic.Add ("bearing", "轴承");
		dic.Add ("gear", "齿轮");
		dic.Add ("sponge tires", "海绵轮胎");
		dic.Add ("power tires", "沙地轮胎");
		dic.Add ("speed tires", "差速轮胎");

		
		#endregion
		
		#region compound
		// The bracketed tag in these keys holds a digit run that GetLanguage turns into {0}; the
		// value keeps the same placeholder, so the captured digits are written back into the
		// translated tag.
		dic.Add ("[{0}ffffc]team[-] condor", "[{0}ffffc]战队[-] 秃鹰");
		dic.Add ("小队 秃鹰", "");
	
		// The value holds a line break where the key has a space, matching label text whose
		// newline GetLanguage replaced with a space.
		dic.Add ("team racer", "战队\n赛车手");
		dic.Add ("team buff", "战队\n增益");
		
		dic.Add ("[{0}ffffc]team[-] tiger", "[{0}ffffc]战队[-] 猛虎");
		dic.Add ("小队 猛虎", "");
		
		dic.Add ("[{0}ffffc]team[-] bear", "[{0}ffffc]战队[-] 大熊");
		dic.Add ("小队 大熊", "");

		dic.Add ("[{0}ffffc]team[-] elephant", "[{0}ffffc]战队[-] 神象");
		dic.Add ("小队 神象", "");
		
		dic.Add ("[{0}ffffc]team[-] nightmare", "[{0}ffffc]战队[-] 梦魇");
		dic.Add ("小队 梦魇", "");
		
		// Every prefix of energy charge, from the single letter up, is its own key with the same
		// value, so text showing any of these prefixes gets the full translation.
		dic.Add ("e", "超级电池充能");
		dic.Add ("en", "超级电池充能");
		dic.Add ("ene", "超级电池充能");
		dic.Add ("ener", "超级电池充能");
		dic.Add ("energ", "超级电池充能");
		dic.Add ("energy", "超级电池充能");
		dic.Add ("energy c", "超级电池充能");
		dic.Add ("energy ch", "超级电池充能");
		dic.Add ("energy cha", "超级电池充能");
		dic.Add ("energy char", "超级电池充能");
		dic.Add ("energy charg", "超级电池充能");
		dic.Add ("energy charge", "超级电池充能");
		#endregion
		
		#region track
		dic.Add ("track list", "赛道列表");
		dic.Add ("neutral", "普通赛道");
		dic.Add ("nest", "巢赛道");
		dic.Add ("ticket", "丛林赛道");
		dic.Add ("cave", "洞穴赛道");
		dic.Add ("desert", "沙漠赛道");

		
		dic.Add ("丛", "");
		
		
		
		dic.Add ("track buff", "赛道增益");
		dic.Add ("enter", "更换赛道");

		dic.Add ("team [ff{0}f]condor[-]", "战队 [ff{0}f]秃鹰[-]");
		dic.Add ("获得condor小队角色时开放", "获得秃鹰战队角色时开放");
		
		dic.Add ("team [ff{0}eba]tiger[-]", "战队 [ff{0}eba]猛虎[-]");
		dic.Add ("获得tiger小队角色时开放", "获得猛虎战队角色时开放");
		
		dic.Add ("team [ffe{0}]bear[-]", "战队 [ffe{0}]大熊[-]");
		dic.Add ("team [c{0}eff]nightmare[-]", "战队 [c{0}eff]梦魇[-]");
		dic.Add ("获得bear小队角色时开放", "获得大熊战队角色时开放");
		
		// Three separate digit runs inside this tag become {0}, {1} and {2}, and the value must
		// use no placeholder above {2}.
		dic.Add ("team [{0}ae{1}d{2}]elephant[-]", "战队 [{0}ae{1}d{2}]神象[-]");
		dic.Add ("获得elephant小队角色时开放", "获得神象战队角色时开放");
		
		


		#endregion

		#region shop
		dic.Add ("event", "高级");
		dic.Add ("gem", "史诗");

		// The value reuses all three placeholders from the key, one from the first tag and two
		// from the second.
		dic.Add ("[{0}ffffc]team nightmare[-] random [f{1}ff{2}ff]s[-] minicar", "[{0}ffffc]战队 梦魇[-]\n随机获得[f{1}ff{2}ff]S[-] 四驱车");
		dic.Add ("[{0}ffffc]team nightmare[-] random [f{1}ff{2}ff]sss[-] minicar", "[{0}ffffc]战队 梦魇[-]\n随机获得[f{1}ff{2}ff]SSS[-] 四驱车");
		dic.Add ("random minicar", "随机获得 四驱车");
		dic.Add ("[c{0}eff]nightmare minicar[-] open event!", "[c{0}eff]梦魇四驱车[-]\n激活!");
		dic.Add ("[{0}ffffc]team nightmare[-] random minicar", "[{0}ffffc]战队 梦魇[-]\n随机获得[-]四驱车");
		
		
		
		dic.Add ("super rare box", "稀有盒子");
		dic.Add ("team badge box", "战队徽章盒子");
		dic.Add ("free gold", "免费金币");
		dic.Add ("free cash", "免费点券");
		dic.Add ("free team badge", "免费战队徽章");
		
		dic.Add ("观看广告后，免费获得{0}cash", "观看广告后，免费获得{0}点券");
		dic.Add ("达成成就获得cash吧！", "来达成成就获得点券吧！");
		
		dic.Add ("reward", "奖励");
		dic.Add ("claim", "领取");
		dic.Add ("claim all", "领取全部");
		
		dic.Add ("cash", "点券");
		
		// Worked example: Day 7 is trimmed and lowered to day 7, the digit run turns it into day
		// {0}, and the value is formatted with the string 7.
		dic.Add ("day {0}", "第{0} 天");
		
		dic.Add ("rare", "稀有");
		// The dot after lv stays literal because the digit pattern needs a digit first, so Lv. 5
		// Minicar normalises to exactly this key.
		dic.Add ("lv. {0} minicar", "{0} 阶四驱车");
		dic.Add ("{0}阶四驱车", "");

		#endregion

		#region inventory
		dic.Add ("inventory", "图鉴");
		
		
		
		
		dic.Add ("永恒火焰wing - i", "");
		dic.Add ("eternal flame wing - i", "永恒火焰王一星");
		dic.Add ("永恒火焰wing - ii", "");
		dic.Add ("eternal flame wing- ii", "永恒火焰王二星");
		dic.Add ("永恒火焰wing - iii", "");
		dic.Add ("eternal flame wing - iii", "永恒火焰王三星");
		dic.Add ("永恒火焰wing - iv", "");
		dic.Add ("eternal flame wing - iv", "永恒火焰王四星");
		dic.Add ("永恒火焰wing - v", "");
		dic.Add ("eternal flame wing - v", "永恒火焰王五星");
		
		dic.Add ("special skill", "特殊技能");
		dic.Add ("phoenix booster", "不死鸟加速");
		dic.Add ("不死鸟加速", "");
		dic.Add ("烈火般的疾速，有着神秘能力的四驱车wing", "烈火般的疾速，有着神秘能力的四驱车王");
		
		
		dic.Add ("飓风精灵女王 - i", "");
		dic.Add ("飓风精灵女王 - ii", "");
		dic.Add ("飓风精灵女王 - iii", "");
		dic.Add ("飓风精灵女王 - iv", "");
		dic.Add ("飓风精灵女王 - v", "");
		
		dic.Add ("hurricane fairy queen - i", "飓风精灵女王一星");
		dic.Add ("hurricane fairy queen- ii", "飓风精灵女王二星");
		dic.Add ("hurricane fairy queen - iii", "飓风精灵女王三星");
		dic.Add ("hurricane fairy queen - iv", "飓风精灵女王四星");
		dic.Add ("hurricane fairy queen - v", "飓风精灵女王五星");
		
		dic.Add ("storm access", "暴风雨通道");
		dic.Add ("暴风雨通道", "");
		dic.Add ("wing的速度改良型，以出色的加速力自豪的四驱车-精灵", "速度改良型，以出色的加速力自豪的四驱车-精灵");
		
		dic.Add ("麦林战隼 x - i", "");
		dic.Add ("麦林战隼 x - ii", "");
		dic.Add ("麦林战隼 x - iii", "");
		dic.Add ("麦林战隼 x - iv", "");
		dic.Add ("麦林战隼 x - v", "");
		
		dic.Add ("magnum falcon - i", "麦林战隼一星");
		dic.Add ("magnum falcon- ii", "麦林战隼二星");
		dic.Add ("magnum falcon - iii", "麦林战隼三星");
		dic.Add ("magnum falcon - iv", "麦林战隼四星");
		dic.Add ("magnum falcon - v", "麦林战隼五星");
		
		dic.Add ("magnum dynamite", "麦林炸药");
		dic.Add ("麦林炸药", "");
		dic.Add ("wing的力量改良型，在艰险的跑道中也丝毫不退缩的战隼", "力量改良型，在艰险的跑道中也丝毫不退缩的战隼");
		
		dic.Add ("太查翼雷- i", "");
		dic.Add ("太查翼雷- ii", "");
		dic.Add ("太查翼雷- iii", "");
		dic.Add ("太查翼雷- iv", "");
		dic.Add ("太查翼雷- v", "");
		
		dic.Add ("thai chai rai - i", "太查翼雷一星");
		dic.Add ("thai chai rai- ii", "太查翼雷二星");
		dic.Add ("thai chai rai - iii", "太查翼雷三星");
		dic.Add ("thai chai rai - iv", "太查翼雷四星");
		dic.Add ("thai chai rai - v", "太查翼雷五星");
		
		dic.Add ("avatar", "分身术");
		dic.Add ("分身术", "");
		
		dic.Add ("爵士fox v - i", "");
		dic.Add ("爵士fox v - ii", "");
		dic.Add ("爵士fox v - iii", "");
		dic.Add ("爵士fox v - iv", "");
		dic.Add ("爵士fox v - v", "");
		
		dic.Add ("jazz fox - i", "爵士狐狸一星");
		dic.Add ("jazz fox- ii", "爵士狐狸二星");
		dic.Add ("jazz fox - iii", "爵士狐狸三星");
		dic.Add ("jazz fox - iv", "爵士狐狸四星");
		dic.Add ("jazz fox - v", "爵士狐狸五星");
		
		dic.Add ("seduction", "诱惑");
		dic.Add ("诱惑", "");
		
		dic.Add ("节奏音速cat- i", "");
		dic.Add ("节奏音速cat- ii", "");
		dic.Add ("节奏音速cat- iii", "");
		dic.Add ("节奏音速cat- iv", "");
		dic.Add ("节奏音速cat- v", "");
		
		dic.Add ("beat sonic cat - i", "节奏音速猫一星");
		dic.Add ("beat sonic cat- ii", "节奏音速猫二星");
		dic.Add ("beat sonic cat - iii", "节奏音速猫三星");
		dic.Add ("beat sonic cat - iv", "节奏音速猫四星");
		dic.Add ("beat sonic cat - v", "节奏音速猫五星");
		
		dic.Add ("supersonic boom", "超音爆发");
		dic.Add ("超音爆发", "");
		
		dic.Add ("流星闪尼 - i", "");
		dic.Add ("流星闪尼 - ii", "");
		dic.Add ("流星闪尼 - iii", "");
		dic.Add ("流星闪尼 - iv", "");
		dic.Add ("流星闪尼 - v", "");
		
		dic.Add ("shootingstar skinny - i", "流星闪尼一星");
		dic.Add ("shootingstar skinny- ii", "流星闪尼二星");
		dic.Add ("shootingstar skinny - iii", "流星闪尼三星");
		dic.Add ("shootingstar skinny - iv", "流星闪尼四星");
		dic.Add ("shootingstar skinny - v", "流星闪尼五星");
		
		dic.Add ("track stealer", "跑道窃贼");
		dic.Add ("跑道窃贼", "");
		//						炫转跳跃者big
		dic.Add ("炫转跳跃者big - i", "");
		dic.Add ("炫转跳跃者big - ii", "");
		dic.Add ("炫转跳跃者big - iii", "");
		dic.Add ("炫转跳跃者big - iv", "");
		dic.Add ("炫转跳跃者big - v", "");
		
		dic.Add ("spin blader big - i", "炫转跳跃者一星");
		dic.Add ("spin blader big- ii", "炫转跳跃者二星");
		dic.Add ("spin blader big - iii", "炫转跳跃者三星");
		dic.Add ("spin blader big - iv", "炫转跳跃者四星");
		dic.Add ("spin blader big - v", "炫转跳跃者五星");
		
		dic.Add ("home run king", "全垒打王");
		dic.Add ("全垒打王", "");
		
		
		dic.Add ("涡漩皮尔 - i", "");
		dic.Add ("涡漩皮尔 - ii", "");
		dic.Add ("涡漩皮尔 - iii", "");
		dic.Add ("涡漩皮尔 - iv", "");
		dic.Add ("涡漩皮尔 - v", "");
		
		//						涡漩皮尔
		dic.Add ("cyclone pier - i", "涡漩皮尔一星");
		dic.Add ("cyclone pier- ii", "涡漩皮尔二星");
		dic.Add ("cyclone pier - iii", "涡漩皮尔三星");
		dic.Add ("cyclone pier - iv", "涡漩皮尔四星");
		dic.Add ("cyclone pier - v", "涡漩皮尔五星");
		
		dic.Add ("space warp", "空间扭曲");
		dic.Add ("空间扭曲", "");
		
		dic.Add ("超原子zx - i", "");
		dic.Add ("超原子zx - ii", "");
		dic.Add ("超原子zx - iii", "");
		dic.Add ("超原子zx - iv", "");
		dic.Add ("超原子zx - v", "");
		
		
		//						超原子
		dic.Add ("hyper atom zx - i", "超原子一星");
		dic.Add ("hyper atom zx- ii", "超原子二星");
		dic.Add ("hyper atom zx - iii", "超原子三星");
		dic.Add ("hyper atom zx - iv", "超原子四星");
		dic.Add ("hyper atom zx - v", "超原子五星");
		
		dic.Add ("ice storm", "冰暴风");
		dic.Add ("冰暴风", "");
		
		dic.Add ("混沌魔鬼贝斯r - i", "");
		dic.Add ("混沌魔鬼贝斯r - ii", "");
		dic.Add ("混沌魔鬼贝斯r - iii", "");
		dic.Add ("混沌魔鬼贝斯r - iv", "");
		dic.Add ("混沌魔鬼贝斯r - v", "");
		
		dic.Add ("chaos devil weggis r - i", "混沌魔鬼贝斯一星");
		dic.Add ("chaos devil weggis r - ii", "混沌魔鬼贝斯二星");
		dic.Add ("chaos devil weggis r - iii", "混沌魔鬼贝斯三星");
		dic.Add ("chaos devil weggis r - iv", "混沌魔鬼贝斯四星");
		dic.Add ("chaos devil weggis r - v", "混沌魔鬼贝斯五星");
		
		dic.Add ("dragon's roar", "龙之吼");
		dic.Add ("龙之吼", "");
		
		dic.Add ("利维坦v - i", "");
		dic.Add ("利维坦v - ii", "");
		dic.Add ("利维坦v - iii", "");
		dic.Add ("利维坦v - iv", "");
		dic.Add ("利维坦v - v", "");
		
		dic.Add ("leviathan v - i", "利维坦一星");
		dic.Add ("leviathan v - ii", "利维坦二星");
		dic.Add ("leviathan v - iii", "利维坦三星");
		dic.Add ("leviathan v - iv", "利维坦四星");
		dic.Add ("leviathan v - v", "利维坦五星");
		
		dic.Add ("blue flame", "蓝火焰号");
		dic.Add ("蓝火焰号", "");
		
		dic.Add ("暗黑守门犬阿罗修 - i", "");
		dic.Add ("暗黑守门犬阿罗修 - ii", "");
		dic.Add ("暗黑守门犬阿罗修 - iii", "");
		dic.Add ("暗黑守门犬阿罗修 - iv", "");
		dic.Add ("暗黑守门犬阿罗修 - v", "");
		
		dic.Add ("dark cerberus arasu - i", "暗黑守门犬阿修罗一星");
		dic.Add ("dark cerberus arasu - ii", "暗黑守门犬阿修罗二星");
		dic.Add ("dark cerberus arasu - iii", "暗黑守门犬阿修罗三星");
		dic.Add ("dark cerberus arasu - iv", "暗黑守门犬阿修罗四星");
		dic.Add ("dark cerberus arasu - v", "暗黑守门犬阿修罗五星");
		
		dic.Add ("thunder storm", "闪电风暴");
		dic.Add ("闪电风暴", "");
		
		#endregion

		#region player info
		dic.Add ("player info", "玩家信息");
		// {0} and {1} come from the tag's digit run and the level number, in the order they appear
		// in the text.
		dic.Add ("level [{0}ffffc]{1}[-]", "等级 [{0}ffffc]{1}[-]");
		// The value keeps only the placeholder, so 500 gold comes back as just 500.
		dic.Add ("{0} gold", "{0}");

		dic.Add ("help", "帮助");
		dic.Add ("touch!", "点击");
		dic.Add ("drag!", "拖动");
		dic.Add ("or", "或");
		dic.Add ("ok", "确定");
		dic.Add ("getx{0}", "金币x{0}");
		
		dic.Add ("skip", "跳过");
		dic.Add ("next", "继续");

		dic.Add ("pass", "跳过");
		dic.Add ("unlock garage slot", "解锁车库槽");
		dic.Add ("oops!", "温馨提示");
		dic.Add ("gold", "金币");
		dic.Add ("neutral track slot", "轨道槽");
		dic.Add ("garage slot", "车库槽");
		dic.Add ("merge", "合成");
		dic.Add ("caster billy", "卡斯特比利");
		dic.Add ("quest pass", "跳过任务");
		dic.Add ("super rare chest", "稀有盒子");
		dic.Add ("level up!", "等级提升");
		dic.Add ("purchase complete", "恭喜获得");
		
		dic.Add ("购买完毕！",	"");
		
		dic.Add ("warning", "温馨提示");
		dic.Add ("sell", "出售");
		dic.Add ("info", "描述");
		dic.Add ("max", "满级");

		dic.Add ("unlock!", "赛道解锁");
		dic.Add ("grandprix open!", "大奖赛开启");
		dic.Add ("time attack [{0}ffffc]open![-]", "挑战赛开启");

		dic.Add ("wing角色进阶开启", "火焰王角色进阶开启");
		dic.Add ("fairy角色进阶开启", "仙女座角色进阶开启");
		dic.Add ("falcon角色进阶开启", "战隼角色进阶开启");
		dic.Add ("rai角色进阶开启", "莱恩角色进阶开启");
		dic.Add ("fox角色进阶开启", "火狐角色进阶开启");
		dic.Add ("cat角色进阶开启", "猫女角色进阶开启");
		dic.Add ("big角色进阶开启", "比格角色进阶开启");
		dic.Add ("pier角色进阶开启", "皮尔角色进阶开启");
		dic.Add ("atom角色进阶开启", "原子角色进阶开启");
		dic.Add ("weggis角色进阶开启", "贝吉斯角色进阶开启");
		dic.Add ("v角色进阶开启", "韦恩角色进阶开启");
		dic.Add ("arasu角色进阶开启", "阿罗修角色进阶开启");

		dic.Add ("nest track slot", "轨道槽");
		dic.Add ("ticket track slot", "轨道槽");
		dic.Add ("cave track slot", "轨道槽");
		dic.Add ("desert track slot", "轨道槽");

		dic.Add ("quick merge!",	"快速合成");
		dic.Add ("quick merge start!",	"开始快速合成");
		dic.Add ("quick",	"快速合成");
		
		
		
		
		// The tag digits, the count and the total after the slash fill {0}, {1} and {2} in that
		// order.
		dic.Add ("在\"进阶->parts\"中进阶。([{0}ffffc]{1}[-]/{2})",	"在\"升级->部件\"中进阶。([{0}ffffc]{1}[-]/{2})");
		dic.Add ("wing",	"火焰王");
		dic.Add ("火焰王",	"");
		dic.Add ("fairy",	"仙女座");
		dic.Add ("仙女座",	"");
		dic.Add ("falcon",	"战隼");
		dic.Add ("战隼",	"");
		dic.Add ("rai",	"莱恩");
		dic.Add ("莱恩",	"");
		dic.Add ("fox",	"火狐");
		dic.Add ("火狐",	"");
		dic.Add ("cat",	"猫女");
		dic.Add ("猫女",	"");
		dic.Add ("skinny",	"闪尼");
		dic.Add ("闪妮",	"");
		dic.Add ("big",	"比格");
		dic.Add ("比格",	"");
		dic.Add ("pier",	"皮尔");
		dic.Add ("皮尔",	"");
		dic.Add ("atom",	"原子");
		dic.Add ("原子",	"");
		dic.Add ("weggis",	"贝吉斯");
		dic.Add ("贝吉斯",	"");
		dic.Add ("v",		"韦恩");
		dic.Add ("韦恩",	"");
		dic.Add ("arasu",	"阿罗修");
		dic.Add ("阿罗修",	"");
		#endregion
		
		#region time attack
		dic.Add ("[{0}ffffc]stage {1}[-]/{2}",	"[{0}ffffc]关卡 {1}[-]/{2}");
		dic.Add ("team [{0}acc]nightmare[-]",	"战队 [{0}acc]梦魇[-]");
		dic.Add ("stage {0}",	"关卡 {0}");
		dic.Add ("start",	"开始");
		dic.Add ("back",	"返回");
		dic.Add ("infinity",	"无限");
		
		dic.Add ("无限",	"");
		dic.Add ("{0}secs",	"{0}秒");
		dic.Add ("select minicar", "选择四驱车");
		dic.Add ("select", "选择");
		dic.Add ("{0}st",	"第{0}名");
		dic.Add ("{0}nd",	"第{0}名");
		dic.Add ("{0}rd",	"第{0}名");

		dic.Add ("时间攻击模式已经打开。 try攻击时间攻击与先进的迷你车！",	"竞速模式已经打开。");
		dic.Add ("none", "无");
		dic.Add ("reset", "时间重置");


		#endregion

		
	}
	
	/// <summary>
	/// Returns the translation of src, or src itself when no key matches. src must not be null,
	/// because Trim is called on it first.
	/// </summary>
	public static string GetLanguage (string src)
	{
		// Fills the table on first use; later calls find it non-empty and skip the loader.
		if (dic.Count == 0)
			LoadLanguage ();
		
		// Puts the text into key form: lower case, newlines turned into spaces, then one pass that
		// turns each pair of spaces into one.
		string key = src.Trim ().ToLower ();
		key = key.Replace ("\n", " ");
		key = key.Replace ("  ", " ");

		
		// Matches an integer or decimal run such as 12 or 1.5. A dot straight after digits is
		// included even when no digit follows it.
		Regex reg = new Regex (@"\d+\.?\d*");
		// Holds the matched number strings in order; they become the string.Format arguments, so
		// the i-th entry fills {i}.
		List<string> cs = new List<string> ();
		if (reg.IsMatch (key)) {
			MatchCollection mc = reg.Matches (key);
			if (mc != null && mc.Count > 0) {
				StringBuilder sbuilder = new StringBuilder ();
				// Each pass cuts the remaining key at the i-th match: the text before it plus {i}
				// goes to the builder, and the text after it becomes the new remainder. The text
				// between matches has no digits, so IndexOf on the remainder finds that match
				// itself.
				for (int i = 0; i < mc.Count; i++) {
					string str_number = mc [i].Value;
					string part1 = key.Substring (0, key.IndexOf (str_number));
					string part2 = key.Substring (key.IndexOf (str_number) + str_number.Length);
					sbuilder.Append (part1).Append ("{").Append (i).Append ("}");
					cs.Add (str_number);
					key = part2;
				}
				// Worked example: speedx1.5 gives one match, 1.5. The builder gets speedx{0}, the
				// remainder is empty, and the key becomes speedx{0} with 1.5 as the sole argument.
				sbuilder.Append (key);
				key = sbuilder.ToString ();
			}
		}
                
		if (dic.ContainsKey (key)) {
			key = dic [key];
			if (cs != null) {
				object[] args = cs.ToArray ();
				// The arguments are the captured strings, not parsed numbers, so 1.5 is written
				// back exactly as typed. Extra arguments are ignored, but string.Format throws
				// FormatException if the value has a placeholder beyond the captured count or a
				// stray brace.
				key = string.Format (key, args);
			}
		} else {
			// Falls back to the caller's original text, with its own case and spacing, not the
			// normalised key.
			key = src;
		}

		                
		return key;
	}
	
	/// <summary>
	/// Gives each label in the list a LanguageExt unless it already has one, so repeated calls do
	/// not stack components; a null list is ignored.
	/// </summary>
	public static void AddonLanguageExt (List<UILabel> list)
	{
		if (list == null)
			return;
		
		foreach (UILabel label in list) {
			LanguageExt ext = label.GetComponent<LanguageExt> ();
			if (ext != null) {
				continue;
			} else {
				// The new component finds this label in Awake and translates it in its own Start.
				label.gameObject.AddComponent<LanguageExt> ();
			}
		}
	}
	
	/// <summary>
	/// Single-label form of the list overload; a null label is ignored.
	/// </summary>
	public static void AddonLanguageExt (UILabel text)
	{
		if (text == null)
			return;
		
		LanguageExt ext = text.GetComponent<LanguageExt> ();
		if (ext == null) {
			text.gameObject.AddComponent<LanguageExt> ();
		}
	}
	
	
}
