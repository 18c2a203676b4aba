/*
 * Derives jump and flip motion from a few constants. A flip lasts FlipTime seconds, and a jump
 * lasts JumpFlipRound flips while covering JumpDistance forward. G, the jump velocities and the
 * flip rates are recomputed on every access. NextPosition and NextVelocity step a projectile in
 * the y-z plane under G.
 */
using UnityEngine;

public class PhysicMath
{
    public static float FlipTime
    {
        get
        {
            return 1.1f;
        }
    }
    public static float FlipAccelerateTime
    {
        get
        {
            return 0.25f;
        }
    }
    public static float FlipDecelerateTime
    {
        get
        {
            return 0.5f;
        }
    }    
    /// <summary>
    /// Degrees per second for one full turn per FlipTime: 360 / 1.1 ≈ 327.3.
    /// </summary>
    public static float FlipVelocity
    {
        get
        {
            return 360 / FlipTime;
        }
    }

    /// <summary>
    /// The same rate in radians: 2π / 1.1 ≈ 5.71 rad/s.
    /// </summary>
    public static float FlipVelocityRound
    {
        get
        {
            return 2f * Mathf.PI / FlipTime;
        }
    }

    /// <summary>
    /// Reaches FlipVelocity within FlipAccelerateTime: 327.3 / 0.25 ≈ 1309 deg/s².
    /// </summary>
    public static float FlipAccelerate
    {
        get
        {
            return FlipVelocity / FlipAccelerateTime;
        }
    }

    public static float FlipAccelerateRound
    {
        get
        {
            return FlipVelocityRound / FlipAccelerateTime;
        }
    }
    /// <summary>
    /// Brings FlipVelocityRound to rest within FlipDecelerateTime: 5.71 / 0.5 ≈ 11.4 rad/s².
    /// </summary>
    public static float FlipDecelerateRound
    {
        get
        {
            return FlipVelocityRound / FlipDecelerateTime;
        }
    }

    public static float JumpDistance
    {
        get
        {
            return 4.851f;
        }
    }

    public static float JumpHeight
    {
        get
        {
            return 18.845f;
        }
    }

    public static float JumpFlipRound
    {
        get
        {
            return 2.8f;
        }
    }

    /// <summary>
    /// Airtime is JumpFlipRound flips: 2.8 × 1.1 = 3.08 s, giving 4.851 / 3.08 ≈ 1.575 per second.
    /// </summary>
    public static float JumpVelocityForward
    {
        get
        {
            return JumpDistance / (JumpFlipRound * FlipTime);
        }
    }

    /// <summary>
    /// Upward speed that G cancels after half the airtime: 3.97 × 1.54 ≈ 6.12.
    /// </summary>
    public static float JumpVelocityUp
    {
        get
        {
            float t = JumpFlipRound * FlipTime * 0.5f;
            return G * t;
        }
    }

    public static float JumpTorque
    {
        get
        {
            return Mathf.PI * 0.5f;
        }
    }

    /// <summary>
    /// 起跳的速度
    /// </summary>
    public static Vector3 JumpVelocity
    {
        get
        {
            return new Vector3(0, JumpVelocityUp, JumpVelocityForward);
        }
    }

    /// <summary>
    /// Displacement under constant acceleration a after t seconds, starting at speed v0.
    /// </summary>
    public static float S(float v0, float t, float a)
    {
        return v0 * t + 0.5f * a * t * t;
    }

    /// <summary>
    /// With T = 3.08 s, G = 2 × 18.845 / 9.486 ≈ 3.97.
    /// </summary>
    public static float G
    {
        get
        {
            float temp = JumpFlipRound * FlipTime;
            return 2 * JumpHeight / (temp * temp);
        }
    }

    /// <summary>
    /// y changes under −G and z at constant speed. x is always returned as 0.
    /// </summary>
    public static Vector3 NextPosition(Vector3 nowPosition, Vector3 nowVelocity, float t)
    {
        float a = -G;
        float y = nowPosition.y + S(nowVelocity.y, t, a);
        float z = nowPosition.z + nowVelocity.z * t;
        return new Vector3(0, y, z);
    }

    public static Vector3 NextVelocity(Vector3 nowVelocity, float time)
    {
        return nowVelocity + new Vector3(0, -G * time, 0);
    }

}
