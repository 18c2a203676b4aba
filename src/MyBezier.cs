using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 贝塞尔曲线<br/>
/// The control points are the positions of the given transforms, read on every call. Power weights the inner
/// points (a rational Bezier curve), so a larger power bends the curve closer to them; 1 gives the plain curve.
/// </summary>
internal class MyBezier
{
    /// <summary>
    /// 计算长度和最近点时的采样数
    /// </summary>
    private const int Samples = 100;

    private List<Transform> points;

    /// <summary>
    /// 曲线弯曲程度 (1 - 10)
    /// </summary>
    public float Power = 1f;

    public MyBezier(List<Transform> points)
    {
        this.points = points;
    }

    /// <summary>
    /// 曲线总长度
    /// </summary>
    public float AllLength
    {
        get
        {
            float length = 0;
            Vector3 last = GetPosition(0);
            for (int i = 1; i <= Samples; i++)
            {
                Vector3 next = GetPosition((float)i / Samples);
                length += Vector3.Distance(last, next);
                last = next;
            }
            return length;
        }
    }

    /// <summary>
    /// 曲线上t (0 - 1) 处的位置
    /// </summary>
    public Vector3 GetPosition(float t)
    {
        int n = points.Count - 1;
        Vector3 sum = Vector3.zero;
        float weights = 0;
        for (int i = 0; i <= n; i++)
        {
            float weight = Binomial(n, i) * Mathf.Pow(1 - t, n - i) * Mathf.Pow(t, i);
            if (i != 0 && i != n)
            {
                weight *= Power;
            }
            sum += points[i].position * weight;
            weights += weight;
        }
        return sum / weights;
    }

    /// <summary>
    /// 曲线上t处的切线方向 (单位向量)
    /// </summary>
    public Vector3 GetDirection(float t)
    {
        const float step = 0.001f;
        return (GetPosition(Mathf.Clamp01(t + step)) - GetPosition(Mathf.Clamp01(t - step))).normalized;
    }

    /// <summary>
    /// 曲线上离point最近的点, t为其参数
    /// </summary>
    public Vector3 GetPosition(Vector3 point, out float t)
    {
        t = Nearest(point, 0, 1);
        // A second, finer pass around the best sample.
        t = Nearest(point, Mathf.Clamp01(t - 1f / Samples), Mathf.Clamp01(t + 1f / Samples));
        return GetPosition(t);
    }

    private float Nearest(Vector3 point, float from, float to)
    {
        float best = from;
        float bestDistance = float.MaxValue;
        for (int i = 0; i <= Samples; i++)
        {
            float t = Mathf.Lerp(from, to, (float)i / Samples);
            float distance = Vector3.Distance(GetPosition(t), point);
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = t;
            }
        }
        return best;
    }

    private static float Binomial(int n, int k)
    {
        float result = 1;
        for (int i = 1; i <= k; i++)
        {
            result = result * (n - k + i) / i;
        }
        return result;
    }
}
