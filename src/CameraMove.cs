/*
 * Orbits the camera around a focus transform. Each LateUpdate places the camera at the focus plus
 * an offset, pushed out by distance along the direction given by the Euler angle, and turns it to
 * look back at that point. ChangeView starts a tween that Update runs, easing the yaw toward its
 * mirrored value. Awake sets the static Instance, and ExecuteInEditMode makes this run in the
 * editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraMove : MonoBehaviour
{
    private static CameraMove instance;
    public static CameraMove Instance { get { return instance; } }
    void Awake()
    {
        instance = this;
    }
    public float distance = 10; //每次拖拽距离
    private Vector3 deflautAngle;//默认的夹角
    public Transform foucs;
    public Vector3 foucsOffset;
    public Vector3 angle;//暂时只做绕y轴转动
    private Vector3 targetAngle;//转向观看对方玩家视角
    private bool IsStartTween;
    [SerializeField]
    private bool istest;

    Vector3 Position
    {
        get
        {
            if (foucs == null)
                return Vector3.zero;
            // Rotating forward by the Euler angle and scaling by distance gives the offset from
            // the look point; with the Init values the camera sits 6.6 units away.
            return LookPosition + (Quaternion.Euler(angle) * Vector3.forward) * distance;
        }
    }

    Vector3 LookPosition
    {
        get
        {
            if (foucs == null)
                return Vector3.zero;
            return foucs.position + foucsOffset;
        }
    }


    public void Init()
    {
        Debug.Log("-------------初始化");
        foucsOffset.Set(0, 1.2f, 1.2f);
        angle.Set(-22, 145, 0);
        distance = 6.6f;
    }

    private void Start()
    {
        Init();
    }

    void LateUpdate()
    {
        if (foucs == null)
            return;
        transform.position = Position;
        transform.LookAt(LookPosition);
    }

    private void Update()
    {
        if (IsStartTween)
        {
            // Moves 10% of the remaining gap each frame, so the speed depends on frame rate; the
            // snap below ends the tween once the yaw is within 0.1 degrees.
            angle = Vector3.Lerp(angle, targetAngle, 0.1f);
            if (Mathf.Abs(angle.y - targetAngle.y) <= 0.1f)
            {
                IsStartTween = false;
                angle = targetAngle;
            }
        }
    }

    public void ChangeView()
    {
        // Mirrors the yaw about 90 degrees and keeps pitch and roll; a yaw of 145 gives a target
        // of 35.
        targetAngle = new Vector3(angle.x, 180 - angle.y, angle.z);
        IsStartTween = true;
    }

    [ContextMenu("SetUp")]
    void SetUp()
    {
        if (!istest)
        {
            gameObject.SetActive(true);
        }
    }
}
