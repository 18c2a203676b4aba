/*
 * Drives the ZYTools wrapper from UI buttons. Awake initializes the SDK and the ad SDK, then
 * subscribes result handlers that write status text to outputText, and OnDestroy removes the same
 * four handlers. Each public button method forwards straight to one ZYTools call.
 */
using UnityEngine;
using UnityEngine.UI;
public class ZYSDKExample : MonoBehaviour
{
    public ZYTools zyTools;
    public string zyKey;
    public string appId;

    public Text outputText;

    void Awake()
    {
        zyTools.Init(zyKey, "iOS", appId);
        zyTools.InitAdsdk();


        zyTools.kOnGetParamBack += OnGetParamSuccess;
        zyTools.kOnRateBlock += OnRateSuccess;
        zyTools.kOnBigPicClose += OnBigPicAdClose;
        zyTools.kOnGetParamError += OnGetParamError;
    }

    void OnDestroy()
    {
        // Removing exactly the handlers added in Awake stops a destroyed example from receiving
        // SDK results through the shared delegates.
        zyTools.kOnGetParamBack -= OnGetParamSuccess;
        zyTools.kOnRateBlock -= OnRateSuccess;
        zyTools.kOnBigPicClose -= OnBigPicAdClose;
        zyTools.kOnGetParamError -= OnGetParamError;
    }

    void OnGetParamError(string errorMessage)
    {
        outputText.text = "在线参数错误";
        Debug.Log("在线参数错误：" + errorMessage);
    }

    /// <summary>
    /// The full parameter message goes only to the log, while the label shows a fixed status
    /// string.
    /// </summary>
    void OnGetParamSuccess(string msg)
    {
        outputText.text = "初始化成功";
        Debug.Log("在线参数：" + msg);
    }

    void OnRateSuccess()
    {
        outputText.text = "评论成功";
    }

    void OnBigPicAdClose()
    {
        outputText.text = "开屏广告已关闭";
    }

    public void OnZYSDKShowBigPicButtonClicked()
    {
        zyTools.ShowBigPic();
    }

    public void OnZYSDKShowTriangleAdButtonClicked()
    {
        zyTools.ShowAdTriangle();
    }

    public void OnZYSDKHideTriangleAdButtonClicked()
    {
        zyTools.HideAdTriangle();
    }

    public void OnZYSDKShowCircleAdButtonClicked()
    {
        zyTools.ShowAdCircle();
    }

    public void OnZYSDKHideCircleAdButtonClicked()
    {
        zyTools.HideAdCircle();
    }

    public void OnZYSDKReviewPortButtonClicked()
    {
        zyTools.ReviewPort();
    }
    public void OnZYSDKRateButtonClicked()
    {
        // Arguments go in order title, message, confirm button, decline button and success text. A
        // successful rating is reported through kOnRateBlock, which Awake wires to OnRateSuccess.
        zyTools.RateWithTip("玩的开心吗？", "良心游戏不容易，给个好评暖暖心？", "好嘞！", "不去！", "评论成功！");
    }
    public void OnZYSDKCheckSecondReviewButtonClicked()
    {
        // In the editor ZYTools reports false at once; on the device the SDK answers later.
        zyTools.CheckSecondReviewStatus((isReviewStatus) =>
        {
            if (isReviewStatus)
            {
                outputText.text = "当前处于复查状态";
            }
            else
            {
                outputText.text = "当前不处于复查状态";
            }
        });
    }
}
