/*
 * A hoop that takes part in the scene interactions. On Start it finds the ConfigurableJoint and
 * ThrowBallPoint under its parent. It registers with SceneInteractionManager and gives the manager
 * SetFixedJoint, so other code can attach a rigidbody to the joint. When a Ball enters its trigger
 * before a goal, it moves the ball to ThrowBallPoint and reports the goal. The manager's success
 * pass then sets AfterGoal and reports this interaction finished. Init detaches the joint and
 * resets rotation and state for a new round.
 */
using UnityEngine;

public class BasketballStands : MonoBehaviour, ISceneInteraction
{
    //球筐合格
    bool isSuccessful = false;

    private Transform ThrowBallPoint;
    ConfigurableJoint fixedJoint;

    private BasketballStandsState state;
    BasketballStandsState State
    {
        get
        {
            return state;
        }
        set
        {
            if (state != value)
            {
                state = value;
            }
        }
    }
    void Start()
    {
        // Searching from the parent lets the joint sit on a sibling object. The first
        // ConfigurableJoint found is used.
        fixedJoint = transform.parent.GetComponentInChildren<ConfigurableJoint>();

        // The manager keeps a single callback, so with several stands only the last one started
        // receives SetFixedJoint calls.
        SceneInteractionManager.Instance.SetFixedJointCallback(SetFixedJoint);

        SignInManager();
        ThrowBallPoint = transform.parent.Find("ThrowBallPoint");
    }

    void Update()
    {

    }

    public void OnSuccess()
    {
        State = BasketballStandsState.AfterGoal;
        OnInteractionOver();
    }

    public void Init()
    {
        SetFixedJoint(null);
        transform.localRotation = new Quaternion();
        State = BasketballStandsState.Idel;
        connect = null;
    }

    public void SignInManager()
    {
        SceneInteractionManager.Instance.SignInteraction(this);
    }

    private void OnTriggerEnter(Collider other)
    {
        // AfterGoal blocks repeated goals while the ball is still inside the trigger.
        // GetComponentInParent lets a child collider of the ball count as the ball.
        if (State != BasketballStandsState.AfterGoal && other.GetComponentInParent<Ball>() != null)
        {
            SetBallCrossBasketBallStandNet(other.GetComponentInParent<Ball>());
            // OnGoal switches the manager to Succesful, which calls back into OnSuccess here and
            // sets AfterGoal.
            SceneInteractionManager.Instance.OnGoal();
        }
    }

    //绳子的锚点
    private Rigidbody connect;

    /// <summary>
    /// A non-null body is first snapped to the joint's position so that it connects without a jump.
    /// Passing null detaches the joint. targetRotation is reset to the joint's current rotation on
    /// every call.
    /// </summary>
    void SetFixedJoint(Rigidbody rig)
    {
        if (rig != null)
        {
            rig.position = fixedJoint.transform.position;
        }
        //连接到球上
        fixedJoint.connectedBody = rig;
        fixedJoint.targetRotation = fixedJoint.transform.rotation;
    }

    public void OnInteractionOver()
    {
        SceneInteractionManager.Instance.OnInteractionOver(this);
    }

    private void SetBallCrossBasketBallStandNet(Ball ball)
    {
        ball.transform.position = ThrowBallPoint.position;
    }

    /// <summary>
    /// Only blocks further goals. Unlike OnSuccess, it does not report OnInteractionOver.
    /// </summary>
    public void OnFail()
    {
        State = BasketballStandsState.AfterGoal;
    }
}
