/*
 * Drives the Android bridge and the demo through the host engine and checks the Java calls they
 * print, since nothing reaches a device. Sdk and Demo each start a fresh world. Sdk runs the first
 * frame and then switches every ad off, so a test sees an ad call only after it turns one on.
 * World.Printed hands over what was printed since its last call, so setup reads it once to clear
 * it. Answers from the Java side are imitated by calling the bridge's public callbacks or by
 * SendMessage with the callback's name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Android bridge's calls and rules, and the SDK tools with their demo.</summary>
public class AndroidTests
{
    /// <summary>
    /// Every Java call on the current activity is printed after this prefix, so each check joins it
    /// to the method name and its arguments.
    /// </summary>
    private const string Activity = "Call com.unity3d.player.UnityPlayer.currentActivity.";

    /// <summary>The bridge as the boot scene holds it, after its first frame.</summary>
    private static AndroidSDK Sdk(string firstStart = null)
    {
        World.New();
        if (firstStart != null) PlayerPrefs.SetString("FirstStartTime", firstStart);
        AndroidSDK sdk = new GameObject("AndroidSDK", typeof(AndroidSDK)).GetComponent<AndroidSDK>();
        Engine.Step();
        // These are set after the first frame, so they override whatever that frame left. "0"
        // turns each ad off, and 0-24 puts the current hour inside the time range.
        AndroidSDK.BANNER = AndroidSDK.INTERSTITIAL = AndroidSDK.VIDEO = "0";
        AndroidSDK.InterstitialNumber = "-1";
        AndroidSDK.TIME_RANGE = "0-24";
        World.Printed();
        return sdk;
    }

    [Fact]
    public void APaymentIsNeverReportedPaidUnlessTheJavaSideCallsBack()
    {
        AndroidSDK sdk = Sdk();
        List<string> paid = new List<string>();
        sdk.Call_Pay("6", "check", "coins", answer => paid.Add(answer));
        // The Pay call is printed at once, but two seconds of frames pass with nothing paid; only
        // PayCallBack, as Java would call it, hands "1" to the callback.
        Assert.Contains(Activity + "Pay(6, check, coins)", World.Printed());
        Engine.Run(2);
        Assert.Empty(paid);
        sdk.PayCallBack("1");
        Assert.Equal(new[] { "1" }, paid);
    }

    [Fact]
    public void AdsAreAskedForOnlyWhenSwitchedOnAndTheirCallbacksFireOnce()
    {
        AndroidSDK sdk = Sdk();
        List<string> answers = new List<string>();
        sdk.CAll_ShowBannerAd();
        sdk.CAll_ShowInterstitialAd(shown => answers.Add("interstitial " + shown));
        sdk.CAll_ShowVideoAd(shown => answers.Add("video " + shown));
        // With the switches at "0", none of the three requests reaches Java.
        Assert.DoesNotContain(Activity, World.Printed());

        AndroidSDK.BANNER = AndroidSDK.INTERSTITIAL = AndroidSDK.VIDEO = "1";
        sdk.CAll_ShowBannerAd();
        sdk.CAll_DestroyBannerAd();
        sdk.CAll_ShowInterstitialAd(null);
        sdk.CAll_ShowVideoAd(null);
        string printed = World.Printed();
        foreach (string call in new[] { "ShowBannerAd()", "DestroyBannerAd()", "ShowInterstitialAd()", "ShowVideoAd()" }) Assert.Contains(Activity + call, printed);
        // Time is stopped first so the check below shows that the ad callbacks set the time scale
        // back to 1.
        Time.timeScale = 0;
        sdk.OnInterstitialAdClick("1");
        // The second click finds no callback waiting, so each answer arrives once and a shown
        // interstitial reads True while an unwatched video reads False.
        sdk.OnInterstitialAdClick("1");
        sdk.OnVideoAdCallBack("0");
        Assert.Equal(new[] { "interstitial True", "video False" }, answers);
        Assert.Equal(1f, Time.timeScale);
        sdk.VideoInitSucc("1");
        Assert.True(sdk.videoLoadAd);

        for (int i = 0; i < 660; i++) { Engine.Step(); sdk.Update_BannerIsShow(); }
        // Split gives one more piece than there are matches, so 2 means exactly one new banner
        // request over the 660 frames while no banner was reported shown.
        Assert.Equal(2, World.Printed().Split(Activity + "ShowBannerAd()").Length);
        sdk.BannerSuccessShow("1");
        for (int i = 0; i < 660; i++) { Engine.Step(); sdk.Update_BannerIsShow(); }
        // Once BannerSuccessShow reports a shown banner, the same 660 frames ask for none.
        Assert.DoesNotContain("ShowBannerAd", World.Printed());
    }

    [Fact]
    public void RemoteParametersKeepTheirValuesWhenNotSentThenInitTheVideoAndCallTheAddedCallback()
    {
        AndroidSDK sdk = Sdk();
        AndroidSDK.VIDEO = "1";
        int added = 0;
        sdk.AddParam(() => added++);
        sdk.AddParam(null);
        // An empty JSON object sends no parameter, so VIDEO keeps the "1" set above and
        // TIME_INTERVAL keeps "30". The first added callback runs once, and the null one added
        // after it causes no failure.
        sdk.SendMessage("GetParamBack", "{}");
        Assert.Equal(1, added);
        Assert.Equal("1", AndroidSDK.VIDEO);
        Assert.Equal("30", AndroidSDK.TIME_INTERVAL);
        // Because VIDEO is "1", the answer also starts the video ad on the Java side.
        Assert.Contains(Activity + "InitVideoAd()", World.Printed());
        sdk.SendMessage("GetParamError", "offline");
        Assert.Contains("offline", World.Printed());
    }

    [Fact]
    public void TheRatePromptWaitsForTheIntervalCountsOnlyWithAPendingCallbackAndIsSavedOnce()
    {
        // The first start is just now, which is too soon for the prompt: RateBlock gives no answer
        // and an interstitial is shown instead, as INTERSTITIAL is on and InterstitialNumber is
        // "0".
        AndroidSDK sdk = Sdk(DateTime.Now.ToString());
        AndroidSDK.INTERSTITIAL = "1";
        AndroidSDK.InterstitialNumber = "0";
        List<bool> rated = new List<bool>();
        sdk.Rate(ok => rated.Add(ok), false);
        sdk.SendMessage("RateBlock", null);
        Assert.Empty(rated);
        Assert.Contains(Activity + "ShowInterstitialAd()", World.Printed());

        // The first start is 70 minutes back. The first RateBlock answers true and saves IsRated,
        // and the second finds no pending callback.
        sdk = Sdk(DateTime.Now.AddMinutes(-70).ToString());
        sdk.Rate(ok => rated.Add(ok), false);
        sdk.SendMessage("RateBlock", null);
        sdk.SendMessage("RateBlock", null);
        Assert.Equal(new[] { true }, rated);
        Assert.Equal("True", PlayerPrefs.GetString("IsRated"));
        // With IsRated saved, Rate with false gets no answer from RateSuccess, while Rate with
        // true is answered again.
        sdk.Rate(ok => rated.Add(ok), false);
        sdk.RateSuccess();
        Assert.Single(rated);
        sdk.Rate(ok => rated.Add(ok), true);
        sdk.RateSuccess();
        Assert.Equal(2, rated.Count);
    }

    [Fact]
    public void TheCountdownStartsAtTheFirstLaunchRunsInSecondsAndIsKeptWithTheRunTimeAcrossPauseAndQuit()
    {
        AndroidSDK sdk = Sdk();
        Assert.True(sdk.if_timing);
        PlayerPrefs.SetInt("timing", 125);
        PlayerPrefs.SetInt("if_timing", 1);
        // Resuming makes the bridge take up the saved 125 seconds, which read as 02:05.
        Engine.Pause(false);
        Assert.Equal("02:05", sdk.ShowTime());
        // The 130 frames count down two whole seconds, to 123, which reads 02:03.
        for (int i = 0; i < 130; i++) { Engine.Step(); sdk.Update_ThreeMinutes(); }
        Assert.Equal("02:03", sdk.ShowTime());
        // The private start field is moved 75 minutes back by reflection; pausing then saves the
        // countdown as 123 and RunTime as 75.
        typeof(AndroidSDK).GetField("start", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sdk, DateTime.Now.AddMinutes(-75));
        Engine.Pause(true);
        Assert.Equal((123, 75), (PlayerPrefs.GetInt("timing"), PlayerPrefs.GetInt("RunTime")));
        Engine.Quit();
        // A new world that keeps the save still finds the countdown at 123 and still switched on
        // after the quit.
        World.New(keepSave: true);
        Assert.Equal((123, 1), (PlayerPrefs.GetInt("timing"), PlayerPrefs.GetInt("if_timing")));
    }

    [Fact]
    public void TimeRangesFrequencyLanguageAnalyticsAndToast()
    {
        AndroidSDK sdk = Sdk();
        int hour = DateTime.Now.Hour;
        // A range that never matches does not spoil the list: an hour-to-same-hour range includes
        // that hour, so the result is true.
        AndroidSDK.TIME_RANGE = "25-26|" + hour + "-" + hour;
        Assert.True(sdk.JudgeTimeRange());
        // An unreadable part gives false even beside a matching range.
        AndroidSDK.TIME_RANGE = "x|" + hour + "-" + hour;
        Assert.False(sdk.JudgeTimeRange());
        // The next two hours never include the current one; at hour 23 the range is 24-25, which
        // still misses.
        AndroidSDK.TIME_RANGE = (hour + 1) + "-" + (hour + 2);
        Assert.False(sdk.JudgeTimeRange());

        // With InterstitialNumber "2", session 3 shows an interstitial and session 4 does not; a
        // value that is not a number never shows one.
        AndroidSDK.InterstitialNumber = "2";
        AndroidSDK.TheGameSession = 3;
        Assert.True(sdk.InterstitialIfShow());
        AndroidSDK.TheGameSession = 4;
        Assert.False(sdk.InterstitialIfShow());
        AndroidSDK.InterstitialNumber = "never";
        Assert.False(sdk.InterstitialIfShow());

        // The default system language gives false and simplified Chinese gives true.
        Assert.False(sdk.IsTranslate());
        Engine.systemLanguage = SystemLanguage.ChineseSimplified;
        Assert.True(sdk.IsTranslate());

        sdk.GA_Event("level", new Dictionary<string, string> { { "id", "3" } });
        sdk.ShowToast("hi");
        string printed = World.Printed();
        // The parameters go to Java as a HashMap filled by one put for each pair, then passed with
        // the event name.
        Assert.Contains("new java.util.HashMap()", printed);
        Assert.Contains("java.util.HashMap.put(id, 3)", printed);
        Assert.Contains(Activity + "GA_Event(level, ", printed);
        Assert.Contains(Activity + "ShowToast(hi)", printed);
    }

    private static ZYSDKExample Demo()
    {
        World.New();
        GameObject go = new GameObject("ZYSDK");
        // The object stays inactive while the components and their fields are set, so they start
        // on activation with zyTools and outputText already in place.
        go.SetActive(false);
        ZYSDKExample demo = go.AddComponent<ZYSDKExample>();
        demo.zyTools = go.AddComponent<ZYTools>();
        demo.outputText = new GameObject("Output", typeof(Text)).GetComponent<Text>();
        go.SetActive(true);
        return demo;
    }

    [Fact]
    public void InTheEditorTheSdkIsSkippedAndTheDemoShowsWhatItsCallbacksSay()
    {
        ZYSDKExample demo = Demo();
        ZYTools tools = demo.zyTools;
        demo.OnZYSDKShowBigPicButtonClicked();
        demo.OnZYSDKReviewPortButtonClicked();
        demo.OnZYSDKRateButtonClicked();
        // In the editor none of the three buttons calls Android, and the tools answer with an
        // empty parameter and no rating.
        Assert.DoesNotContain("[android]", World.Printed());
        Assert.Equal(("", false), (tools.GetParamOf("Banner"), tools.IsCanRate()));
        demo.OnZYSDKCheckSecondReviewButtonClicked();
        Assert.Equal("当前不处于复查状态", demo.outputText.text);
        // Each message sent to the object replaces the output with the text for that message.
        foreach (var (message, text) in new[] { ("GetParamBack", "初始化成功"), ("GetParamError", "在线参数错误"), ("RateBlock", "评论成功"), ("BigPicClose", "开屏广告已关闭") })
        {
            demo.SendMessage(message, "x");
            Assert.Equal(text, demo.outputText.text);
        }
        Text output = demo.outputText;
        output.text = "";
        UnityEngine.Object.DestroyImmediate(demo);
        tools.SendMessage("GetParamBack", "x");
        // Once the demo is destroyed, the same answer sent to the tools leaves the output empty.
        Assert.Equal("", output.text);
    }

    [Fact]
    public void OnTheDeviceTheSdkIsCalledAndTheSecondReviewAnswersLater()
    {
        ZYSDKExample demo = Demo();
        // Outside the editor each button becomes a static Java call, and the second-review check
        // shows nothing until Java answers through OnSecondReviewCallback.
        Engine.isEditor = false;
        World.Printed();
        demo.OnZYSDKShowBigPicButtonClicked();
        demo.OnZYSDKReviewPortButtonClicked();
        demo.OnZYSDKCheckSecondReviewButtonClicked();
        string printed = World.Printed();
        Assert.Contains("CallStatic com.zongyi.zysdk.unity.ZYSDKU3D.ShowBigPic()", printed);
        Assert.Contains("CallStatic com.zongyi.zysdk.unity.ZYSDKU3D.ReviewPort()", printed);
        Assert.Contains("CallStatic com.zongyi.zysdk.unity.ZYSDKU3D.CheckSecondReviewStatus(ZYSDK)", printed);
        Assert.Equal("", demo.outputText.text);
        demo.SendMessage("OnSecondReviewCallback", "True");
        Assert.Equal("当前处于复查状态", demo.outputText.text);
    }
}
