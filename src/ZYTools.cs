/*
 * Bridges game code to a native SDK. Public methods call static methods on one Java class through
 * AndroidJavaClass, and results return through private handler methods that forward to public
 * delegate fields. Every method returns early in the editor, so nothing native runs there. There
 * GetParamOf gives an empty string and IsCanRate and the review check give false. Init,
 * RateWithTip, RateWithUrl and CheckSecondReviewStatus pass this GameObject's name so the native
 * side can address replies to this object, so the object must keep that name for callbacks to
 * arrive.
 */
using UnityEngine;

public class ZYTools : MonoBehaviour
{
    //在线参数初始化成功回调
    public delegate void GetParamBackEvent(string msg);
    /// <summary>
    /// These are public delegate fields rather than events, so any holder can invoke them, and
    /// assigning with = replaces every earlier subscriber.
    /// </summary>
    public GetParamBackEvent kOnGetParamBack;

    //在线参数初始化失败回调
    public delegate void GetParamErrorEvent(string errorMsg);
    public GetParamErrorEvent kOnGetParamError;

    //2021.03.30后忽略
    public delegate void GetAdGiftEvent(string msg);
    public GetAdGiftEvent kOnGetAdGift;

    //评论成功通知
    public delegate void RateBlockEvent();
    public RateBlockEvent kOnRateBlock;
    /// <summary>
    /// Separate delegates for the confirm and cancel buttons of the rating prompt, raised by
    /// RateTipOkBlock and RateTipCancelBlock.
    /// </summary>
    public RateBlockEvent kOnRateTipOkBlock;
    public RateBlockEvent kOnRateTipCancelBlock;

    // 回调callback
    public delegate void BigPicCloseEvent();
    public BigPicCloseEvent kOnBigPicClose;
    public delegate void BigPicOpenEvent();
    public BigPicOpenEvent kOnBigPicOpen;

    /// <summary>
    /// Private handlers like this one are reached by name from the native side; each does nothing
    /// when its delegate is null.
    /// </summary>
    void GetParamBack(string msg)
    {
        if (kOnGetParamBack != null)
        {
            kOnGetParamBack(msg);
        }
    }

    void GetParamError(string errorMsg)
    {
        if (kOnGetParamError != null)
        {
            kOnGetParamError(errorMsg);
        }
    }

    void GetAdGift(string msg)
    {
        if (kOnGetAdGift != null)
        {
            kOnGetAdGift(msg);
        }
    }

    void RateBlock()
    {
        if (kOnRateBlock != null)
        {
            kOnRateBlock();
        }
    }

    void RateTipOkBlock()
    {
        if (kOnRateTipOkBlock != null)
        {
            kOnRateTipOkBlock();
        }
    }

    void RateTipCancelBlock()
    {
        if (kOnRateTipCancelBlock != null)
        {
            kOnRateTipCancelBlock();
        }
    }

    void BigPicOpen()
    {
        if (kOnBigPicOpen != null)
        {
            kOnBigPicOpen();
        }
    }

    void BigPicClose()
    {
        if (kOnBigPicClose != null)
        {
            kOnBigPicClose();
        }
    }

    void OnSecondReviewCallback(string isReviewStatusStr)
    {
        // bool.Parse accepts only True or False in any letter case, ignoring surrounding white
        // space. Other text throws FormatException and null throws ArgumentNullException, both
        // before the callback runs.
        bool isReviewStatus = bool.Parse(isReviewStatusStr);
        if (kCheckSecondReviewStatusCallback != null)
        {
            kCheckSecondReviewStatusCallback(isReviewStatus);
        }
    }

    public void ReviewPort()
    {
        // Returning here keeps editor play mode from touching AndroidJavaClass, which needs an
        // Android Java runtime.
        if (Application.isEditor)
        {
            return;
        }
        // Each method builds its own AndroidJavaClass for the same Java class name and calls one
        // static method on it.
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("ReviewPort");
    }

    public void Init(string zykey, string zyChannel, string appId)
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("Init", name, zykey, zyChannel);
    }

    public void InitAdsdk()
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("InitAdSdk");
    }

    public string GetParamOf(string key)
    {
        if (Application.isEditor)
        {
            return "";
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        // CallStatic is synchronous, so this blocks until the native method returns its value.
        return javaClass.CallStatic<string>("GetParamOf", key);
    }

    public bool IsCanRate()
    {
        if (Application.isEditor)
        {
            return false;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        return javaClass.CallStatic<bool>("IsCanRate");
    }

    public void RateWithTip(string title, string message, string yesButton, string noButton, string rateSuccessMessage)
    {
        if (Application.isEditor)
        {
            return;
        }

        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("RateWithTip", name, title, message, yesButton, noButton, rateSuccessMessage);
    }

    public void RateWithUrl(string rateSuccessMessage)
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("RateWithUrl", name, rateSuccessMessage);
    }

    public void ShowAdCircle()
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("ShowAdCircle", 0.8f, 0.85f, 1.0f);
    }

    public void HideAdCircle()
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("HideAdCircle");
    }

    public void ShowAdTriangle()
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("ShowAdTriangle", 1.0f);
    }

    public void HideAdTriangle()
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("HideAdTriangle");
    }

    public void ShowBigPic()
    {
        if (Application.isEditor)
        {
            return;
        }
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("ShowBigPic");
    }

    /// <summary>
    /// Each time the application regains focus on a device the native side is told to resume, while
    /// losing focus sends nothing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (Application.isEditor)
        {
            return;
        }
        if (focus)
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
            javaClass.CallStatic("OnResume");
        }
    }

    public delegate void CheckSecondReviewStatusCallback(bool isReviewStatus);
    /// <summary>
    /// Private event, so only CheckSecondReviewStatus sets it and only OnSecondReviewCallback
    /// invokes it.
    /// </summary>
    event CheckSecondReviewStatusCallback kCheckSecondReviewStatusCallback;

    /// <summary>
    /// The editor hands false to the callback at once; on the device the SDK answers later through
    /// OnSecondReviewCallback. A null callback is ignored.
    /// </summary>
    public void CheckSecondReviewStatus(CheckSecondReviewStatusCallback callback)
    {
        if (Application.isEditor)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }
        // Assignment replaces any earlier pending callback, and nothing clears it after use. So if
        // the check is repeated before an answer, or a reply comes again, the reply reaches only
        // the most recent callback.
        kCheckSecondReviewStatusCallback = callback;
        AndroidJavaClass javaClass = new AndroidJavaClass("com.zongyi.zysdk.unity.ZYSDKU3D");
        javaClass.CallStatic("CheckSecondReviewStatus", name);
    }
}
