/*
 * Runs the player character. Each Update reads roll and jump input from the current
 * PlayerController, sends both to a PlayerStateMachine along with collision events, and advances
 * the machine by the frame time. FixedUpdate applies a custom gravity force, and LateUpdate keeps
 * the body's right axis aligned with world x. InitPlayer turns off the ragdoll, restores the start
 * pose, freezes the body, puts the ball back in the right hand, and resets the state machine and
 * Animator. The state machine reports a win or a loss through callbacks that forward to the
 * listener set by SetPlayerOver.
 */
using System;
using BondEvent.Room;
using PlayerStateMachines;
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    private EffectPlay effect;
    Vector3 StartLocPos;
    Quaternion StartLocRoat;
    Action<bool> PlayerOverCallBack;
    Action OnjumpCallBack;
    private Collider[] colliders;
    /// <summary>
    /// Points down with magnitude PhysicMath.G; FixedUpdate multiplies it by mass, so the
    /// acceleration is the same whatever the mass.
    /// </summary>
    private Vector3 gravity = new Vector3(0, -PhysicMath.G, 0);

    /// <summary>
    /// Read on every access, so the most recently enabled PlayerController takes over input at
    /// once.
    /// </summary>
    private IController<Transform, PlayerOrder> controller { get { return PlayerController.Current; } }
    private FixedJoint LeftLink
    {
        get
        {
            return leftHand.GetComponent<FixedJoint>();
        }
    }
    public Transform leftHand;
    private CharacterJoint RightLink
    {
        get
        {
            return rightHand.GetComponent<CharacterJoint>();
        }
    }
    public Transform rightHand;
    public Transform leftFoot;
    public Transform rightFoot;
    public Transform centerOfMass;
    [SerializeField]
    private Transform[] needReshTrs;
    public Rigidbody ball;
    private Ball mBall;



    Rigidbody mRigidbody;
    private Rigidbody Rigidbody
    {
        get
        {
            if (mRigidbody == null) mRigidbody = GetComponent<Rigidbody>();
            return mRigidbody;
        }
    }
    [SerializeField]
    [Header("角色动画控制器")]
    private Animator animator;
    Animator Animator
    {
        get
        {
            return animator;
        }
    }

    bool takeBall = false;


    public bool TakeBall
    {
        get
        {
            return takeBall;
        }

        set
        {
            if (takeBall != value)
            {
                if (value)//拿着
                {
                    // The ball is placed 0.175 units along the hand's up axis before parenting, so
                    // it keeps that offset. A trigger collider and a kinematic body stop it from
                    // colliding or falling while held.
                    ball.transform.position = rightHand.position + rightHand.up * 0.175f;
                    ball.transform.SetParent(rightHand);
                    ball.GetComponentInChildren<Collider>().isTrigger = true;
                    ball.isKinematic = true;
                }
                else//扔出去
                {
                    ball.transform.SetParent(null);
                    ball.GetComponentInChildren<Collider>().isTrigger = false;
                    ball.isKinematic = false;
                    // On release the ball takes the player body's current velocity, so it leaves
                    // with the player's motion.
                    ball.velocity = Rigidbody.velocity;
                }
                takeBall = value;
            }
        }
    }

    void Awake()
    {
        // Captured in Awake and restored as local values, so a parent's offset is kept.
        StartLocPos = transform.localPosition;
        StartLocRoat = transform.localRotation;
        // The state machine is created in Awake so that it exists before Start calls Init, which
        // uses it.
        stateMachine = new PlayerStateMachine(this, WinCallBack, LoseCallBack);
        mBall = this.ball.GetComponent<Ball>();
    }

    private void Start()
    {

        // The identity rotation lines the inertia tensor's axes up with the body's local axes.
        Rigidbody.inertiaTensorRotation = Quaternion.identity;
        Init();

    }

    void FixedUpdate()
    {
        // AddForce has no effect while the body is kinematic, which is how InitPlayer leaves it;
        // useGravity is also off, so this is the only gravity applied.
        Rigidbody.AddForce(gravity * Rigidbody.mass);
    }

    private PlayerStateMachine stateMachine;
    public CharacterJointManager jointManager;

    private void Update()
    {
        float roll = controller.GetOrder(transform, PlayerOrder.Roll);
        float jump = controller.GetOrder(transform, PlayerOrder.Jump);
        // Both orders are sent every frame, even with zero input, before the machine is updated.
        stateMachine.OnReceiveMessag(new PlayerEvent_Jump(jump));
        stateMachine.OnReceiveMessag(new PlayerEvent_Rolling(roll));
        stateMachine.Update(Time.deltaTime);
    }

    //碰撞到了障碍物
    public void OnCollisionEnter(Collision collision)
    {
        stateMachine.OnReceiveMessag(new PlayerEvent_Collision(collision));
    }

    private void LateUpdate()
    {
        // The rotation that carries the current right axis onto world right is applied to the
        // body, so only rotation about world x remains.
        Quaternion qFix = Quaternion.FromToRotation(transform.right, Vector3.right);
        Rigidbody.MoveRotation(qFix * Rigidbody.rotation);
    }

    public void Init()
    {
        InitPlayer();
        stateMachine.InitStateMachine();
    }

    public void InitPlayer()
    {
        // The ragdoll is switched off first, which destroys the joints and re-enables the
        // Animator, and only then is the pose reset.
        jointManager.UseRagDoll = false;
        foreach (var item in needReshTrs)
        {
            // Each transform in needReshTrs snaps back to its parent's origin.
            item.transform.localPosition = Vector3.zero;
        }
        // The colliders are gathered after the ragdoll is switched off; DealCollider later changes
        // their layers, so InitPlayer must run before DealCollider.
        colliders = GetComponentsInChildren<Collider>();
        transform.localPosition = StartLocPos;
        transform.localRotation = StartLocRoat;
        Rigidbody.isKinematic = true;
        Rigidbody.useGravity = false;
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.centerOfMass = Vector3.zero;
        // TakeBall acts only on a change, so a ball that is already held is not moved again.
        TakeBall = true;
        stateMachine.Reset(WinCallBack, LoseCallBack);
        Animator.Rebind();
    }
    internal void AddBuff(BuffType type)
    {
        if (type == BuffType.fire)
        {
            if (effect != null)
            {
                effect.PlayEffect();
            }
        }
    }

    /// <summary>
    /// Runs the jump callback at most once; SetOnPlayerJump must be called again to hear the next
    /// jump.
    /// </summary>
    public void OnStartJump()
    {
        if (OnjumpCallBack != null)
        {
            OnjumpCallBack();
            OnjumpCallBack = null;
        }

    }

    public void SetOnPlayerJump(Action OnjumpCallBack)
    {
        this.OnjumpCallBack = OnjumpCallBack;
    }

    public void SetPlayerOver(Action<bool> callback)
    {
        PlayerOverCallBack = callback;
    }

    void WinCallBack()
    {
        if (PlayerOverCallBack != null)
        {
            PlayerOverCallBack(true);
        }
    }

    void LoseCallBack()
    {
        if (PlayerOverCallBack != null)
        {
            PlayerOverCallBack(false);
        }
    }

    /// <summary>
    /// The Rigidbody and, below, the Animator are handed only to the state machine this player
    /// created; any other caller gets null.
    /// </summary>
    public Rigidbody GetRigidbody(PlayerStateMachine stateMachine)
    {
        if (stateMachine != this.stateMachine) return null;
        return Rigidbody;
    }

    public Animator GetAnimator(PlayerStateMachine stateMachine)
    {
        if (stateMachine != this.stateMachine) return null;
        return animator;
    }
    public void DealCollider(bool result)
    {
        // true puts every gathered collider on layer 11 and false puts them on layer 31.
        int layer = 11;
        if (result)
        {
            layer = 11;
        }
        else
        { layer = 31; }
        for (int i = 0; i < colliders.Length; i++)
        {

            colliders[i].gameObject.layer = layer;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // centerOfMass is in local space, so it is turned into a world point before drawing.
        Gizmos.DrawWireSphere(transform.TransformPoint(Rigidbody.centerOfMass), 0.1f);
    }


}
