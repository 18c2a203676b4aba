/*
 * Bridges the game to an Android activity and a ZYTools component. Awake initialises ZYTools and
 * subscribes to its parameter and rating events. Once remote parameters arrive, GetParam
 * overwrites the static ad flags, rating texts and limits that gate the later calls. Calls into
 * Java go by method name through the current UnityPlayer activity, and each call is wrapped so
 * that a bridge failure is only logged. Results come back through public string-argument methods
 * that run the stored callbacks. First start time, total run minutes, the rated flag and a
 * countdown are kept in PlayerPrefs, so rating prompts and timers carry over restarts and
 * backgrounding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity adds a ZYTools alongside this component, so the GetComponent fallback in Awake has one to
/// find when the field is left empty.
/// </summary>
[RequireComponent(typeof(ZYTools))]
public class AndroidSDK : MonoBehaviour
{
    //主体代码区   start

    private static AndroidSDK _instance;

    public ZYTools zyTools;
    /// <summary>
    /// Passed to zyTools.Init in Awake together with the "android" channel.
    /// </summary>
    public string zyKey;
    /// <summary>
    /// PayEvent stays until it is replaced. The interstitial, video and rate callbacks are cleared
    /// after they fire once.
    /// </summary>
    public AndroidSDKGameEvent<string> PayEvent;
    public AndroidSDKGameEvent<bool> onAdByCallBack;
    public AndroidSDKGameEvent<bool> onVideoAdCallBack;
    public AndroidSDKGameEvent<bool> onRateSuccess;
    /// <summary>
    /// Time of the last resume. The whole minutes since then are added to RunTime on pause and on
    /// quit.
    /// </summary>
    private DateTime start;

    //评价界面文字
    public static string RateTitleCN = "玩的开心吗？";
    public static string RateTextCN = "给我们一个评价吧，祝你好运！\n";
    public static string RateYesButCN = "现在就去";
    public static string RateNoButCN = "以后再说";
    public static string RateSuccButCN = "感谢您的评价";
    public static string RateTitleEN = "RATE US！";
    public static string RateTextEN = "Please give us a review.And good luck！\n";
    public static string RateYesButEN = "GO";
    public static string RateNoButEN = "No";
    public static string RateSuccButEN = "Thank you for your comment.";

    /// <summary>
    /// Remote-tunable settings held as strings. The defaults apply until GetParam replaces them,
    /// and each value is parsed only where it is used, with a fallback when it is no number.
    /// </summary>
    public static string TIME_INTERVAL = "30";
    public static string RateNumber = "3";

    /// <summary>
    /// An ad type is active only when its flag is exactly "1". Any other string, including the
    /// default "0", skips the Java call.
    /// </summary>
    public static string BANNER = "0";
    public static string INTERSTITIAL = "0";
    public static string VIDEO = "0";

    /// <summary>
    /// Hour ranges written as start-end pairs joined by '|', checked by JudgeTimeRange.
    /// </summary>
    public static string TIME_RANGE = "0-24";

    /// <summary>
    /// -1 turns off the interstitial after a refused rating, 0 shows one every time, and n shows
    /// one when TheGameSession is a multiple of n+1.
    /// </summary>
    public static string InterstitialNumber = "-1";

    public AndroidSDKGameEvent AddParamCallBack;
    /// <summary>
    /// Session counter that InterstitialIfShow tests against InterstitialNumber.
    /// </summary>
    public static int TheGameSession;
    /// <summary>
    /// Set by VideoInitSucc. While it is true, Call_InitVideoAd does not ask Java to init again.
    /// </summary>
    [NonSerialized] public bool videoLoadAd;

    /// <summary>
    /// Whether Update_ThreeMinutes counts down. The FirstStartTime setter turns it on at the first
    /// launch, and it is persisted as "if_timing".
    /// </summary>
    [NonSerialized] public bool if_timing;
    /// <summary>
    /// Frame time collected toward the next one-second countdown step.
    /// </summary>
    private float nexttime;
    /// <summary>
    /// Value the countdown restarts from, and the fallback used when no "timing" is stored.
    /// </summary>
    [NonSerialized] public int starttime;
    /// <summary>
    /// Countdown in seconds, shown by ShowTime as mm:ss.
    /// </summary>
    private int timing;
    public static AndroidSDK Instance
    {
        // Holds the component whose Awake ran last. The static properties below reach their fields
        // through it, so they throw a NullReferenceException before any Awake has run.
        get { return _instance; }
    }

    /// <summary>
    /// Detaches the param, param error and rate handlers so zyTools does not call back into a
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        zyTools.kOnGetParamBack -= OnGetParamSuccess;
        zyTools.kOnRateBlock -= OnRateSuccess;
        zyTools.kOnGetParamError -= OnGetParamError;
    }
    private void OnGetParamError(string errorMessage)
    {
        Debug.Log("在线参数错误：" + errorMessage);
    }
    /// <summary>
    /// Handler for kOnGetParamBack. GetParam must run before Call_InitVideoAd, because the video
    /// init is skipped while VIDEO still holds its default "0". AddParamCallBack then runs with the
    /// new values in place.
    /// </summary>
    void OnGetParamSuccess(string msg)
    {
        Debug.Log("在线参数：" + msg);
        //获取远程下发的参数
        GetParam();
        Call_InitVideoAd();
        if (AddParamCallBack != null)
        {
            AddParamCallBack();
        }
    }

    /// <summary>
    /// Handler for kOnRateBlock. The rated flag gets set only if Rate left a callback pending.
    /// </summary>
    private void OnRateSuccess()
    {
        RateSuccess();
    }

    private void Awake()
    {
        // This must come first, because the FirstStartTime setter on the next line reaches its
        // field through Instance.
        _instance = this;
        // Only the very first launch stores this value. CommentWhether measures the minutes since
        // first play from it.
        FirstStartTime = DateTime.Now.ToString();

        if (zyTools == null)
        {
            zyTools = GetComponent<ZYTools>();
        }
        zyTools.Init(zyKey, "android", "");//渠道商默认传 "android"
        zyTools.InitAdsdk();
        // Subscribed after Init and InitAdsdk. OnDestroy removes the same three handlers.
        zyTools.kOnGetParamBack += OnGetParamSuccess;
        zyTools.kOnRateBlock += OnRateSuccess;
        zyTools.kOnGetParamError += OnGetParamError;
    }

    void Start()
    {
        Instance.CAll_Login();
    }

    void Update()
    {
        // Escape asks Java's AppQuit rather than quitting directly. Application.Quit itself is
        // called only in AppQuit(string).
        if (ClickBack())
        {
            CAll_AppQuit();
        }
    }
    //获取焦点/失去焦点   后台切换/切换回默认
    private void OnApplicationPause(bool pause)
    {
        // On pause, the whole minutes since the last resume are added to the stored RunTime (7 min
        // 50 s adds 7), and the countdown is saved. On resume, if_timing and timing are reloaded
        // from PlayerPrefs and start is reset.
        if (pause)
        {
            RunTime += (int)(DateTime.Now - start).TotalMinutes;
            SetTiming(timing);
        }
        else
        {
            //回到游戏
            if_timing = PlayerPrefs.HasKey("if_timing") ? PlayerPrefs.GetInt("if_timing") == 1 : if_timing;
            timing = GetTiming();
            start = DateTime.Now;
        }
    }

    void OnApplicationQuit()
    {
        // Same bookkeeping as a pause, so the final stretch of play is also counted and the
        // countdown saved.
        RunTime += (int)(DateTime.Now - start).TotalMinutes;
        SetTiming(timing);
    }
    //主体代码区   end

    //SDK接口代码   start

    /// <summary>
    /// 支付接口   界面的支付界面  Lancher内部逻辑处理，并非真实支付，需要游戏方自己写支付调用。
    /// </summary>
    /// <param name="money">金额</param>
    /// <param name="productid">产品id</param>
    /// <param name="verification">验证参数</param>
    /// <param name="paytype">如不支持请配默认（游戏方切勿配置此参数）</param>
    public void Call_Pay(string money, string verification, string productid, string paytype, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            // A null callback keeps the PayEvent from an earlier call.
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            // The activity's Pay method is looked up by name and called with these four strings.
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Pay", money, verification, productid, paytype);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// Same as the overload above, but without paytype, so Java receives three strings.
    /// </summary>
    public void Call_Pay(string money, string verification, string productid, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Pay", money, verification, productid);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// Sends only money and verification to Java's Pay.
    /// </summary>
    public void Call_Pay(string money, string verification, AndroidSDKGameEvent<string> PayCallBack)
    {
        try
        {
            if (PayCallBack != null)
            {
                PayEvent = PayCallBack;
            }
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Pay", money, verification);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 玩家首次游戏    
    /// </summary>
    private void CAll_Login()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("Login");
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void CAll_AppQuit()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("AppQuit");
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 显示横幅
    /// </summary>
    public void CAll_ShowBannerAd()
    {
        try
        {
            // Skipped unless the remote Banner flag is "1", so no banner is requested before
            // parameters arrive.
            if (BANNER.Equals("1"))
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("ShowBannerAd");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// 销毁横幅
    /// </summary>
    public void CAll_DestroyBannerAd()
    {
        try
        {
            // Uses the same Banner gate as showing, so with the flag off no destroy call is sent
            // either.
            if (BANNER.Equals("1"))
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("DestroyBannerAd");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    /// <summary>
    /// 显示插屏
    /// </summary>
    public void CAll_ShowInterstitialAd(AndroidSDKGameEvent<bool> interstitialAdByCallBack)
    {
        try
        {
            // Stored whether or not the ad is shown below. A null argument keeps any callback that
            // is still pending.
            if (interstitialAdByCallBack != null)
            {
                this.onAdByCallBack = interstitialAdByCallBack;
            }
            if (INTERSTITIAL.Equals("1"))
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("ShowInterstitialAd");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void CAll_ShowVideoAd(AndroidSDKGameEvent<bool> videoAdByCallBack)
    {
        try
        {
            // As with the interstitial, the callback is kept even when VIDEO is not "1".
            if (videoAdByCallBack != null)
            {
                this.onVideoAdCallBack = videoAdByCallBack;
            }
            if (VIDEO.Equals("1"))
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("ShowVideoAd");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    private void Call_InitVideoAd()
    {
        try
        {
            // Inits only when video ads are on and no earlier init has reported success through
            // VideoInitSucc.
            if (VIDEO.Equals("1") && !videoLoadAd)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("InitVideoAd");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void ShowToast(string text)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("ShowToast", text);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }
    //退出游戏
    public void AppQuit(string str)
    {
        Application.Quit();
    }
    //支付回调
    public void PayCallBack(string succ)
    {
        // PayEvent is not cleared, so the same handler receives every later result until Call_Pay
        // is given another one.
        if (PayEvent != null)
        {
            PayEvent(succ);
        }
    }
    //插屏广告回调
    public void OnInterstitialAdClick(string click)
    {
        // Game time is set back to normal speed before the callback runs, whatever the result.
        Time.timeScale = 1;
        if (onAdByCallBack != null)
        {
            // Only the exact string "1" counts as true. Null or any other text gives false.
            if ("1".Equals(click))
            {
                onAdByCallBack(true);
            }
            else
            {
                onAdByCallBack(false);
            }
            // Cleared so that each shown ad answers one callback at most.
            onAdByCallBack = null;
        }
    }
    //激励视频回调
    public void OnVideoAdCallBack(string show)
    {
        // Same handling as the interstitial callback: timeScale is restored, "1" means true, and
        // the callback is used once.
        Time.timeScale = 1;
        if (onVideoAdCallBack != null)
        {
            if ("1".Equals(show))
            {
                onVideoAdCallBack(true);
            }
            else
            {
                onVideoAdCallBack(false);
            }
            onVideoAdCallBack = null;
        }
    }

    public void VideoInitSucc(string succ)
    {
        // Ignored while video ads are off. Otherwise anything but "1" marks the video as not
        // loaded, which lets the next Call_InitVideoAd try again.
        if (VIDEO.Equals("1"))
        {
            videoLoadAd = "1".Equals(succ);
        }
    }

    /// <summary>
    /// 执行评分
    /// </summary>
    /// <param name="callback">评分成功/失败的回调</param>
    /// <param name="proactive">是否是主动评分，主动评分会无视评价参数直接弹出</param>
    public void Rate(AndroidSDKGameEvent<bool> callback, bool proactive)
    {
        try
        {
            // A non-proactive request that CommentWhether refuses may show an interstitial
            // instead. It returns without storing the callback, so that callback never fires.
            if (!proactive && !CommentWhether())
            {
                if (InterstitialIfShow())
                {
                    CAll_ShowInterstitialAd(null);
                }
                return;
            }

            // Chinese system languages get the CN texts and all others get the EN ones. GetParam
            // may have replaced either set.
            if (IsTranslate())
            {
                zyTools.RateWithTip(RateTitleCN, RateTextCN, RateYesButCN, RateNoButCN, RateSuccButCN);
            }
            else
            {
                zyTools.RateWithTip(RateTitleEN, RateTextEN, RateYesButEN, RateNoButEN, RateSuccButEN);
            }
            // Stored after the dialog is requested. RateSuccess later runs it once with true.
            if (callback != null)
            {
                this.onRateSuccess = callback;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void RateSuccess()
    {
        // Without a pending callback nothing happens, not even the rated flag. With one, IsRated
        // is persisted first, then the callback runs and is dropped.
        if (onRateSuccess != null)
        {
            IsRated = true;
            onRateSuccess(true);
            onRateSuccess = null;
        }
    }

    //主体代码区   start
    //时间差值判断参数类型
    public enum _time
    {
        days, housrs, minutes, seconds
    }
    /// <summary>
    /// 知道开始时间和结束时间，返回这相隔时间区间
    /// </summary>
    /// <param name="starttime"></param>
    /// <param name="endtime"></param>
    /// <param name="time">见枚举_time</param>
    /// <returns></returns>
    int TDOA(DateTime starttime, DateTime endtime, _time time)
    {
        // Both times become tick spans, and Duration makes the difference non-negative, so the
        // argument order does not matter. minutes returns total whole minutes (90 min gives 90),
        // while days, housrs and seconds return only that component of the span (90 min gives
        // Hours 1).
        TimeSpan ta = new TimeSpan(starttime.Ticks);
        TimeSpan tb = new TimeSpan(endtime.Ticks);
        TimeSpan ts = ta.Subtract(tb).Duration();
        switch (time)
        {
            case _time.days:
                return ts.Days;
            case _time.housrs:
                return ts.Hours;
            case _time.minutes:
                return (int)ts.TotalMinutes;
            case _time.seconds:
                return ts.Seconds;
            default: return -1;
        }
    }

    /// <summary>
    /// Counts the prompts that CommentWhether has allowed. It lives only in memory, so it starts at
    /// 0 for each new component.
    /// </summary>
    int rateCountOnDay;

    bool CommentWhether()
    {
        // Once the rated flag is stored, no prompt is allowed again.
        if (!IsRated)
        {
            // The string is parsed with the current culture, the same culture DateTime.ToString
            // used to write it.
            int min = TDOA(Convert.ToDateTime(FirstStartTime), DateTime.Now, _time.minutes);
            int temp;
            // Unparseable remote values fall back to 30 minutes and 3 prompts.
            int timeInterval = Int32.TryParse(TIME_INTERVAL, out temp) ? temp : 30;
            int rateNum = Int32.TryParse(RateNumber, out temp) ? temp : 3;
            // Example with the defaults: 45 minutes after the first launch, the first three calls
            // return true and the fourth returns false. At 20 minutes every call returns false.
            if (min != -1 && rateCountOnDay < rateNum && min >= timeInterval)
            {
                this.rateCountOnDay += 1;
                return true;
            }
        }
        Debug.Log("评价不能展示");
        return false;

    }

    /// <summary>
    /// An empty string means the key was not sent and keeps the current value, and so does a
    /// BannerIntervalTime that is no number.
    /// </summary>
    void GetParam()
    {
        // Any exception ends the update silently and leaves the keys not yet reached at their
        // previous values.
        try
        {
            float bannerIntervalTime;
            if (float.TryParse(zyTools.GetParamOf("BannerIntervalTime"), out bannerIntervalTime))
            {
                this.bannernexttime = bannerIntervalTime;
            }
            // Each key is fetched twice, once to test it and once to store it. The values stay
            // strings and are parsed where they are used.
            if (zyTools.GetParamOf("InterstitialNumber") != "")
            {
                InterstitialNumber = zyTools.GetParamOf("InterstitialNumber");
            }

            if (zyTools.GetParamOf("RateTitleCN") != "")
            {
                RateTitleCN = zyTools.GetParamOf("RateTitleCN");
            }
            if (zyTools.GetParamOf("RateTextCN") != "")
            {
                RateTextCN = zyTools.GetParamOf("RateTextCN");
            }
            if (zyTools.GetParamOf("RateYesButCN") != "")
            {
                RateYesButCN = zyTools.GetParamOf("RateYesButCN");
            }
            if (zyTools.GetParamOf("RateNoButCN") != "")
            {
                RateNoButCN = zyTools.GetParamOf("RateNoButCN");
            }
            if (zyTools.GetParamOf("RateSuccButCN") != "")
            {
                RateSuccButCN = zyTools.GetParamOf("RateSuccButCN");
            }

            if (zyTools.GetParamOf("RateTitleEN") != "")
            {
                RateTitleEN = zyTools.GetParamOf("RateTitleEN");
            }
            if (zyTools.GetParamOf("RateTextEN") != "")
            {
                RateTextEN = zyTools.GetParamOf("RateTextEN");
            }
            if (zyTools.GetParamOf("RateYesButEN") != "")
            {
                RateYesButEN = zyTools.GetParamOf("RateYesButEN");
            }
            if (zyTools.GetParamOf("RateNoButEN") != "")
            {
                RateNoButEN = zyTools.GetParamOf("RateNoButEN");
            }
            if (zyTools.GetParamOf("RateSuccButEN") != "")
            {
                RateSuccButEN = zyTools.GetParamOf("RateSuccButEN");
            }

            // The remote key names differ from the field names here: TimeInterval sets
            // TIME_INTERVAL, Banner sets BANNER, and so on.
            if (zyTools.GetParamOf("TimeInterval") != "")
            {
                TIME_INTERVAL = zyTools.GetParamOf("TimeInterval");
            }
            if (zyTools.GetParamOf("RateNumber") != "")
            {
                RateNumber = zyTools.GetParamOf("RateNumber");
            }
            if (zyTools.GetParamOf("Banner") != "")
            {
                BANNER = zyTools.GetParamOf("Banner");
            }
            if (zyTools.GetParamOf("Interstitial") != "")
            {
                INTERSTITIAL = zyTools.GetParamOf("Interstitial");
            }
            if (zyTools.GetParamOf("Video") != "")
            {
                VIDEO = zyTools.GetParamOf("Video");
            }
            if (zyTools.GetParamOf("TimeRange") != "")
            {
                TIME_RANGE = zyTools.GetParamOf("TimeRange");
            }
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// Only one param callback is kept. A later non-null one replaces it and a null one is ignored.
    /// </summary>
    public void AddParam(AndroidSDKGameEvent addParam)
    {
        if (addParam != null)
        {
            AddParamCallBack = addParam;
        }
    }

    #region 后台切换恢复默认处理

    private string firstStartTime;
    private int runTime;

    /// <summary>
    /// Returns the persisted countdown, or starttime when none was saved, and also writes that
    /// value into the timing field.
    /// </summary>
    private int GetTiming()
    {
        if (PlayerPrefs.HasKey("timing"))
        {
            timing = PlayerPrefs.GetInt("timing");
        }
        else
        {
            timing = starttime;
        }
        return timing;
    }

    private void SetTiming(int time)
    {
        // Persists the countdown and the if_timing flag together and flushes PlayerPrefs, so both
        // are restored on resume.
        timing = time;
        PlayerPrefs.SetInt("timing", time);
        PlayerPrefs.SetInt("if_timing", if_timing ? 1 : 0);
        PlayerPrefs.Save();
    }

    private static string FirstStartTime
    {
        get
        {
            // When the PlayerPrefs value exists it wins over the field.
            if (PlayerPrefs.HasKey("FirstStartTime"))
            {
                Instance.firstStartTime = PlayerPrefs.GetString("FirstStartTime");
            }
            return Instance.firstStartTime;
        }
        set
        {
            // Write-once: later assignments are ignored while the key exists, and only that first
            // write turns the countdown on.
            if (!PlayerPrefs.HasKey("FirstStartTime"))
            {
                Instance.firstStartTime = value;
                PlayerPrefs.SetString("FirstStartTime", Instance.firstStartTime);
                PlayerPrefs.Save();
                Instance.if_timing = true;
            }
        }
    }

    /// <summary>
    /// Total minutes played across sessions. Each += reads the stored value, adds to it and saves
    /// at once.
    /// </summary>
    private static int RunTime
    {
        get
        {
            if (PlayerPrefs.HasKey("RunTime"))
            {
                Instance.runTime = PlayerPrefs.GetInt("RunTime");
            }
            return Instance.runTime;
        }
        set
        {
            Instance.runTime = value;
            PlayerPrefs.SetInt("RunTime", Instance.runTime);
            PlayerPrefs.Save();
        }
    }

    private bool isRated;
    private static bool IsRated
    {
        get
        {
            if (PlayerPrefs.HasKey("IsRated"))
            {
                // Stored as the text of a bool ("True" or "False") and parsed back with
                // bool.Parse.
                Instance.isRated = bool.Parse(PlayerPrefs.GetString("IsRated"));
            }
            return Instance.isRated;
        }
        set
        {
            // Once the field is true it stays true, so assigning false afterwards still saves
            // "True".
            if (!Instance.isRated)
            {
                Instance.isRated = value;
            }
            PlayerPrefs.SetString("IsRated", Instance.isRated + "");
            Debug.Log(Instance.isRated + "");
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region GameAnalytics-统计代码-相关

    /// <summary>
    /// 新版统计
    /// </summary>
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic, int du)
    {
        // Exceptions here are swallowed without logging, unlike the SDK calls above.
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject map = DicToMap(dic);
            jo.Call("GA_Event", name, map,du);
        }
        catch (Exception){ }
    }
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name, Dictionary<string, string> dic)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject map = DicToMap(dic);
            jo.Call("GA_Event", name, map);
        }
        catch (Exception){ }
    }

    /// <summary>
    /// 统计
    /// </summary>
    [Obsolete("Please use GA.Event instead")]
    public void GA_Event(string name)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("GA_Event", name);
        }
        catch (Exception){ }
    }

    /// <summary>
    /// Copies every entry into a new java.util.HashMap. A null dictionary yields null, which the
    /// GA_Event overloads pass on to Java.
    /// </summary>
    AndroidJavaObject DicToMap(Dictionary<string, string> dictionary)
    {
        if (dictionary == null)
        {
            return null;
        }
        AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap");
        foreach (KeyValuePair<string, string> item in dictionary)
        {
            // put returns the key's previous value as a string, which is discarded. Keys cannot
            // repeat because the source is a Dictionary.
            jo.Call<string>("put", item.Key, item.Value);
        }
        return jo;
    }
    #endregion

    /// <summary>
    /// Both branches test Escape, so the result is the same on Android and elsewhere: true only on
    /// the frame Escape goes down.
    /// </summary>
    public bool ClickBack()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                return true;
            }
        }
        return false;
    }
    //判断语言
    public bool IsTranslate()
    {
        // Simplified, traditional and the generic Chinese value all count as Chinese.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //判断网络
    public bool IsNetworking()
    {
        //一般情况下为网络数据流量，大多数为3G、4G网络
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("当前为运行商网络（2g、3g、4g）");
            return true;
        }
        //一般情况下为wifi
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        //没有连接网络
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("没有连接网络");
            return false;
        }
        return false;
    }

    //倒计时
    public string ShowTime()
    {
        // timing is in seconds, so 125 gives 2 and 5, padded to "02:05". Minutes above 99 print
        // three digits.
        int minute = timing / 60;
        int second = timing % 60;
        string minuteStr = minute >= 10 ? minute + "" : "0" + minute;
        string secondStr = second >= 10 ? second + "" : "0" + second;
        return minuteStr + ":" + secondStr;
    }

    //时间判断
    public bool JudgeTimeRange()
    {
        int hour = DateTime.Now.Hour;
        try
        {
            // The local hour (0 to 23) must fall inside one start-end pair, with both ends
            // included. "8-12|20-23" accepts 8 to 12 and 20 to 23, and the default "0-24" accepts
            // every hour. A malformed entry throws, and the answer is then false.
            string[] rangs = TIME_RANGE.Split('|');
            foreach (string str in rangs)
            {
                string[] strs = str.Split('-');
                if ((hour - int.Parse(strs[0])) >= 0 && (hour - int.Parse(strs[1])) <= 0)
                {
                    return true;
                }
            }
        }
        catch (Exception e)
        {
            return false;
        }
        return false;
    }

    //倒计时计数
    public void Update_ThreeMinutes()
    {
        // Runs only while if_timing is set. When nexttime reaches a second, timing drops by one
        // and nexttime restarts at 0. At zero the countdown stops and timing is reset to
        // starttime.
        if (if_timing)
        {
            if (timing > 0)
            {
                if (nexttime >= 1.0f)
                {
                    timing--;
                    nexttime = 0;
                }
                else
                {
                    nexttime += Time.deltaTime;
                }
            }
            else
            {
                if_timing = false;
                timing = starttime;
            }
        }
    }

    /// <summary>
    /// True only after BannerSuccessShow receives "1". Any other string clears it again.
    /// </summary>
    private bool banner_succ;

    /// <summary>
    /// 横幅广告加载
    /// </summary>
    /// <param name="str"></param>
    public void BannerSuccessShow(string str)
    {
        banner_succ = "1".Equals(str);
    }
    //间隔10为：横幅是否显示
    private float bannernexttime = 10.0f;
    private float bannertime;

    public void Update_BannerIsShow()
    {
        try
        {
            // bannertime restarts at 0 every bannernexttime seconds, so with 10 a check happens
            // about every ten seconds.
            bannertime += Time.deltaTime;
            if (bannertime >= bannernexttime)
            {
                bannertime = 0;
                // Every interval the banner is asked for again until one has loaded.
                if (!banner_succ)
                {
                    CAll_ShowBannerAd();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("实时更新横幅广告加载错误");
        }
    }

    public bool InterstitialIfShow()
    {
        int number;
        // A non-number becomes -1 and so turns the ad off.
        number = Int32.TryParse(InterstitialNumber, out number) ? number : -1;
        if (number < 0)
        {
            return false;
        }
        else if (number == 0)
        {
            return true;
        }
        else
        {
            // Example: "2" shows on sessions 0, 3, 6 and so on, skipping the two sessions in
            // between.
            if (TheGameSession % (number + 1) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    [Obsolete("It's no use!Please")]
    public bool JudgeVersion(string version)
    {
        string[] currentVersion = Application.version.Split('.');
        string[] upDateVersion = version.Split('.');
        if (upDateVersion.Length != 2)
        {
            for (int i = 0; i < currentVersion.Length; i++)
            {
                if (int.Parse(currentVersion[i]) <= int.Parse(upDateVersion[i]))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
