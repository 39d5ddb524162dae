/*
 * Holds the server root addresses, the relative API paths the client requests, a panel name and a
 * package string, all as constants. GetUrl builds a full request address by putting RootUrl in
 * front of one of these paths. Every member is const or static, so callers use them without
 * creating an instance.
 */
using UnityEngine;

public class Constant
{
    public const string GameClear = "ARGameClearPanel";


    /// <summary>
    /// Picks between the development and operation servers; ConnectType is fixed to OPERATION at
    /// compile time.
    /// </summary>
    public enum ServerType
    {
        DEV,OPERATION,
    }

    public const ServerType ConnectType = ServerType.OPERATION;

    public const string RootUrl = "https://m.partner-app.example:15000/cxysv";
    public const string RootUrlDev = "http://dm.partner-app.example:15010/cxysv";

    /// <summary>
    /// Each path below starts with a slash, so it can be appended directly to a root that has no
    /// trailing slash.
    /// </summary>
    public const string DeviceAdd = "/auth/dev";
    public const string LivLogin = "/auth/signin/zenrero";
    public const string GuestLogin = "/auth/signin/guest";
    public const string sendpToken = "/pure/valid";
    public const string GetInterastList = "/user/itrst/list/all";
    public const string GetUserInterast = "/user/itrst/list/me";
    public const string SetUserInterast = "/user/itrst/mod";
    public const string SetPet = "/pet/reg";
    public const string UsePetFood = "/pet/feed";
    public const string GetUser = "/user/info/me";
    public const string BuyItem = "/shop/item/buy";
    public const string ChangeCapendery = "/room/place";
    public const string ChangeCostume = "/pet/costume/change";
    public const string GameStandardStart = "/arcade/game/start";
    public const string GameStandardEnd = "/arcade/game/end";
    public const string GameARStart = "/arcade/gameAR/start";
    public const string GameAREnd = "/arcade/gameAR/end";
    public const string GetNaviMarker = "/marker/geo";
    public const string GetMarekrInfo = "/marker/view";
    public const string ClearMission = "/quest/reward";
    public const string GetLog = "/user/diary";
    public const string GetRanking = "/arcade/ranking";
    public const string SetPush = "/user/pref/terms";
    public const string SetToken = "/pref/push";
    public const string GetEventResult = "/noti/poll";
    public const string GetGameEvetn = "/board/gevnt/list";
    public const string GetQuest = "/quest/event/list";
    public const string ClearQuest = "/quest/event/complete";
    

    public const string liivematePakage ="com.example.partnerapp";

    /// <summary>
    /// A process-wide static flag that starts false; nothing in this class reads or writes it.
    /// </summary>
    public static bool AccessState;

    /// <summary>
    /// Joins RootUrl with the given path. For example, GetUrl(GetUser) returns RootUrl followed by
    /// "/user/info/me".
    /// </summary>
    public static string GetUrl(string m_ConstantUrl)
    {
        return string.Format("{0}{1}", RootUrl, m_ConstantUrl);
    }
}
