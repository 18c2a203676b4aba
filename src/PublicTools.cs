/*
 * Static helpers for a Unity game: weighted random picks of dictionary keys, rounding floats to
 * one or two decimals, checking whether this frame's click or first touch landed on UI, resetting
 * an Animation clip to its first frame, random points in a circle or on its edge, and short K/M
 * number text. The methods share no state; the random helpers draw from UnityEngine.Random.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PublicTools
{
    /// <summary>
    /// 根据权重返回一个ID
    /// </summary>
    public static int GetIDByWeight(Dictionary<int, float> weight)
    {
        int id = -1;

        float totalValue = 0;
        //求出总权重
        foreach (var item in weight.Values)
        {
            totalValue += item;
        }

        //生成随机数
        float tempValue = UnityEngine.Random.Range(0, totalValue);

        // Walks the entries in dictionary order, subtracting each weight; the first key that takes
        // the roll below zero wins. Example: weights {1:2, 2:3}, total 5, roll 3.5 gives 1.5 then
        // -1.5, so 2. Empty weights, or a roll equal to the total (float Range includes its max),
        // hit no key and leave -1.
        foreach (var item in weight)
        {
            tempValue -= item.Value;
            if (tempValue < 0)
            {
                id = item.Key;
                break;
            }
        }

        return id;
    }

    /// <summary>
    /// 根据权重返回多个ID
    /// </summary>
    public static Dictionary<int, int> GetIDsByWeight(Dictionary<int, float> weight, int count)
    {
        Dictionary<int, int> resultIDs = new Dictionary<int, int>();

        float totalValue = 0;
        //求出总权重
        foreach (var item in weight.Values)
        {
            totalValue += item;
        }

        // Each of the count draws repeats the same subtraction walk. The result maps each key to
        // how many times it was drawn, so undrawn keys are absent and count <= 0 returns an empty
        // dictionary. A draw that hits no key adds nothing but still uses up one count.
        while (count > 0)
        {
            //生成随机数
            float tempValue = UnityEngine.Random.Range(0, totalValue);

            foreach (var item in weight)
            {
                tempValue -= item.Value;
                if (tempValue < 0)
                {
                    if (!resultIDs.ContainsKey(item.Key))
                    {
                        resultIDs.Add(item.Key, 1);
                    }
                    else
                    {
                        resultIDs[item.Key] += 1;
                    }
                    break;
                }
            }
            count--;
        }

        return resultIDs;
    }

    /// <summary>
    /// 保留小数点后两位
    /// </summary>
    public static float ReservationOfTheLastTwo(float target)
    {
        // Scales, rounds, scales back: 3.14159 becomes 314.159, then 314, then 3.14. Mathf.Round
        // sends exact .5 to the even neighbour.
        return Mathf.Round(target * 100) / 100;
    }

    /// <summary>
    /// 保留小数点后一位
    /// </summary>
    public static float ReservationOfTheLastOne(float target)
    {
        return Mathf.Round(target * 10) / 10;
    }


    /// <summary>
    /// 是否点击到UI
    /// </summary>
    public static bool IsTouchedUI()
    {
        bool flag = false;
        // True only on the frame the left button or the first touch begins; all other frames
        // return false.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            // On mobile the UI test uses the first touch's fingerId; elsewhere it uses the mouse
            // pointer.
            if (Application.isMobilePlatform)
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    flag = true;
                }
            }
            else
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    flag = true;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// 通过2个向量获取方向向量
    /// </summary>
    public static Vector3 GetDirBaseTwoVec(Vector3 a, Vector3 b)
    {
        return (b - a).normalized;
    }

    /// <summary>
    /// 重置某个AnimationClip
    /// </summary>
    public static void RestAAnimation(Animation animation, string name)
    {
        //保存这个动画状态
        AnimationState stopState = animation[name];
        // Play, then rewind to 0 and Sample so the first frame's pose is applied at once;
        // disabling afterwards keeps the clip from advancing.
        animation.Play(name);
        //将播放的时间设为0
        stopState.time = 0;
        stopState.enabled = true;
        //立马预览这个状态
        animation.Sample();
        //再停止
        stopState.enabled = false;
    }

    public static Vector3 GetPosFromCircle(Vector3 fromPoint, float radius)
    {
        float x = Random.Range(fromPoint.x - radius, fromPoint.x + radius);
        float y = Random.Range(fromPoint.y - radius, fromPoint.y + radius);
        // Rejection sampling: points from the bounding square are redrawn until they lie within
        // radius on the XY plane, giving a uniform spread over the disc.
        while (Vector2.Distance(fromPoint, new Vector2(x, y)) > radius)
        {
            x = Random.Range(fromPoint.x - radius, fromPoint.x + radius);
            y = Random.Range(fromPoint.y - radius, fromPoint.y + radius);
        }
        return new Vector3(x, y, fromPoint.z);
    }

    public static Vector3 GetPosFromRing(Vector3 fromPoint, float radius)
    {
        // Degrees are converted to radians, so the point lies exactly radius from the center on
        // the XY plane, with z kept.
        float angle = Random.Range(0f, 360f);
        float newX = fromPoint.x + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        float newY = fromPoint.y + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        return new Vector3(newX, newY, fromPoint.z);
    }

    public static string CompanyChange(float num)
    {
        string resultStr = "";
        // 1500 gives "1.5K", 2500000 gives "2.5M", 999.6 gives "1000"; negatives take the last
        // branch.
        if (num >= 1000 && num < 1000000f)
        {
            resultStr = (num / 1000).ToString("f1") + "K";
        }
        else if (num >= 1000000f)
        {
            resultStr = (num / 1000000f).ToString("f1") + "M";
        }
        else
        {
            resultStr = Mathf.Round(num).ToString();
        }
        return resultStr;

    }
}
