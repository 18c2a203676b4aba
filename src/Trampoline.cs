/*
 * Bounces the player. When a collider with Player in its parents or children hits, it reflects the
 * relative velocity along the trampoline's local y, scales it by bounciness, and sets it as the
 * body's velocity. It then plays the animation and effect and starts a 0.5 s cooldown. As an
 * ISceneInteraction, success reports finished at once and stops further bounces, and failure
 * starts a 30 s timer after which bounces stop. In edit mode, Update only renames the object after
 * bounciness.
 */
using LitJson;
using UnityEngine;


/// <summary>
/// 控制跳床的运动 主要写跳床的摆动等等效果,以及碰撞检测...
/// </summary>
[ExecuteInEditMode]
public class Trampoline : MonoBehaviour, ISceneItem, ISceneInteraction
{
    [SerializeField]
    bool isSuper = false;

    public float bounciness = 1;
    EffectPlay effectPlay;

    //是否执行过连招效果 预防多次执行
    bool isSuccessful = false;

    //玩家是否失败 
    bool isFail = false;

    /// <summary>
    /// 玩家失败 等待30秒显示失败
    /// </summary>
    private bool isWaitingLose = false;
    float countShow = 30f;
    float count = 0f;

    /// <summary>
    /// Looked up again on every access.
    /// </summary>
    Animation Animation { get { return GetComponentInChildren<Animation>(); } }

    void Start()
    {
        if (Application.isPlaying)
        {
            // Cached in Start; Update reads it in play mode.
            collider = transform.GetComponentInChildren<Collider>();
            SignInManager();
            effectPlay = transform.GetComponentInChildren<EffectPlay>();
        }
    }

    float launchTime = 0;
    float coolTime = 0;
    Vector3 exitVelocity;
    Vector3 contact;
    Collider collider;

    /// <summary>
    /// 计算出射速度
    /// 单向弹簧
    /// </summary>
    /// <param name="enterVelocity"></param>
    /// <returns></returns>
    public Vector3 CountExitVelocity(Vector3 enterVelocity)
    {
        Vector3 relativeVelocity = transform.InverseTransformDirection(enterVelocity);
        // Example: a local velocity of (0, −5, 2) with bounciness 1.2 becomes (0, 6, 2.4).
        Vector3 exitVelocity = new Vector3(relativeVelocity.x, -relativeVelocity.y, relativeVelocity.z) * bounciness;
        return transform.TransformDirection(exitVelocity);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (Application.isPlaying)
        {
            // Once the trampoline has succeeded or failed, it stops bouncing until Init.
            if (isSuccessful == true || isFail == true)
            {
                return;
            }

            if (collision.transform.GetComponentInParent<Player>() != null || collision.transform.GetComponentInChildren<Player>() != null)
            {
                Rigidbody rigidbody = null;

                // Contacts within 0.5 s of the last bounce are ignored, so a single landing cannot
                // bounce twice.
                if (Time.time < coolTime)
                {
                    return;
                }
                contact = collision.contacts[0].point;

                rigidbody = collision.rigidbody;
                exitVelocity = CountExitVelocity(collision.relativeVelocity);
                // Subtracting the current velocity makes VelocityChange set the body's velocity to
                // exitVelocity exactly.
                Vector3 force = exitVelocity - rigidbody.velocity;
                rigidbody.AddForce(force, ForceMode.VelocityChange);

                launchTime = Time.time + 0.05f;
                coolTime = Time.time + 0.5f;
                Animation.Play();
                if (effectPlay != null)
                {
                    effectPlay.PlayEffect();
                }
            }
        }
    }
    void Update()
    {
        if (!Application.isPlaying)
        {
            this.gameObject.name = "Trampoline_" + this.bounciness;
            return;
        }
        if (collider.enabled == false)
        {
            // A disabled collider is turned back on only after the cooldown has passed.
            collider.enabled = (Time.time > coolTime);
        }

        //如果失败了！等待30秒结束游戏
        if (isWaitingLose)
        {
            count += Time.deltaTime;
            // isFail turns true after 30 s of accumulated frame time following OnFail, and from
            // then on bounces are blocked.
            if (count >= countShow)
            {
                isFail = true;
                isWaitingLose = false;
            }
        }
    }

    public void SignInManager()
    {
        SceneInteractionManager.Instance.SignInteraction(this);
    }

    public void Init()
    {
        isSuccessful = false;
        isFail = false;
        isWaitingLose = false;
        count = 0;
    }

    public void OnSuccess()
    {
        // Blocks further bounces and reports completion to the manager at once, with no effect to
        // wait for.
        isSuccessful = true;
        OnInteractionOver();
    }

    public void OnInteractionOver()
    {
        SceneInteractionManager.Instance.OnInteractionOver(this);
    }

    public void OnFail()
    {
        isWaitingLose = true;
        // Resetting the count means a repeated OnFail restarts the 30 s wait.
        count = 0;
    }

    public void OnCollisionPlayer(Player player)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play(AudioClipType.Bounce, transform.position);
        }
        // Only a trampoline with isSuper set gives the player the fire buff. The bounce sound
        // plays in either case.
        if (isSuper) {
            player.AddBuff(BuffType.fire);
        }
    }
}
