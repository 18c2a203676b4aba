/*
 * In edit mode, Update only renames the object from finalSpeed and power. In play mode, Start
 * builds a MyBezier curve through the child transforms and records the first and last child
 * positions. A body that collides while lying between those endpoints is tracked with its entry
 * speed and a computed run time. Each FixedUpdate then sets its velocity along the curve, easing
 * the speed from the entry speed to finalSpeed, and nudges the body toward the curve until the run
 * time has passed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 控制模型滑梯的Mesh 和 施加的弹力
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshCollider))]
[ExecuteInEditMode]
public class Slide : MonoBehaviour
{
    [Header("曲线弯曲程度")]
    [Range(1, 10)]
    public float power = 1f;
    [Header("Mesh精细程度")]
    [Range(0.5f, 10)]
    public float detail = 0.5f;

    public float xIn = 0.3f;
    public float xOut = 0.4f;
    public float yDown = -0.2f;
    public float yUp = 0.1f;

    public Mesh mesh;

    MyBezier bezier;
    Vector3 from;//起点
    Vector3 to;//终点
    Vector3 dis;//向量差

    public float finalSpeed = 10;
    public float flipTime = 10f;

    /// <summary>
    /// Per-body run state. A key is removed once its run time has elapsed or the body has been
    /// destroyed.
    /// </summary>
    Dictionary<Rigidbody, Data> rigidbodies = new Dictionary<Rigidbody, Data>();

    // Use this for initialization
    void Start()
    {
        if (Application.isPlaying)
        {
            List<Transform> transforms = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                transforms.Add(transform.GetChild(i));
            }
            bezier = new MyBezier(transforms);
            bezier.Power = power;

            // The first child is the start of the slide and the last child is its end.
            from = transform.GetChild(0).position;
            to = transform.GetChild(transform.childCount - 1).position;
            dis = to - from;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying)
        {
            gameObject.name = "Slide_" + finalSpeed + "_" + power;
            return;
        }
    }

    private struct Data
    {
        public float speed;
        public bool postiiveDirection;
        public Vector3 enterPos;
        public float enterTime;
        public float costTime;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (!Application.isPlaying)
        {
            return;
        }

        if (!rigidbodies.ContainsKey(collision.rigidbody))
        {
            // Both dot products are non-negative only when the body's projection onto the from-to
            // line falls between the endpoints. A body behind from gives a negative first product
            // and is ignored.
            if (Vector3.Dot(to - from, collision.rigidbody.position - from) >= 0
                && Vector3.Dot(from - to, collision.rigidbody.position - to) >= 0)
            {
                Data data = new Data();
                data.speed = collision.rigidbody.velocity.magnitude;
                data.postiiveDirection = collision.rigidbody.velocity.z > 0;

                data.enterPos = collision.rigidbody.position;
                float t;
                bezier.GetPosition(data.enterPos, out t);
                // Time to cover the remaining length at the mean of the entry speed and
                // finalSpeed. For example, with AllLength 20, t 0.25, speed 6 and finalSpeed 10: 2
                // × 20 × 0.75 / 16 = 1.875 s.
                data.costTime = (2 * bezier.AllLength * (1 - t)) / (data.speed + finalSpeed);
                data.enterTime = Time.time;

                rigidbodies.Add(collision.rigidbody, data);
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        Debug.Log("OnCollisionExit" + collision.gameObject.name);
        if (rigidbodies.ContainsKey(collision.rigidbody))
        {
            Data data = rigidbodies[collision.rigidbody];

            // A body stays tracked through brief separations; FixedUpdate drops it once its computed
            // run time has elapsed.
            if (((Time.time - data.enterTime) / data.costTime) >= 1)
            {
                rigidbodies.Remove(collision.rigidbody);
            }
        }
    }

    void FixedUpdate()
    {
        // Iterates over a copy of the keys, so a destroyed body or one whose run is over can be
        // removed inside this loop.
        List<Rigidbody> removeList = new List<Rigidbody>(rigidbodies.Keys);
        for (int i = 0; i < removeList.Count; i++)
        {
            Rigidbody rigidbody = removeList[i];
            Data data = rigidbodies[rigidbody];
            // The fraction of the run time elapsed. It serves as both the curve parameter and the
            // speed lerp factor.
            float t = (Time.time - data.enterTime) / data.costTime;
            if (rigidbody == null || t >= 1)
            {
                rigidbodies.Remove(rigidbody);
                continue;
            }
            Vector3 position = rigidbody.position;

            // At t = 0, the instant of entry, the body is left alone.
            if (t > 0)
            {
                Vector3 onCurve = bezier.GetPosition(t);
                Vector3 curveDirection = bezier.GetDirection(t);
                // Crossing with world right gives the direction perpendicular to the curve in the
                // y-z plane. It is used for the 0.2 offset below.
                Vector3 otherDirection = Vector3.Cross(curveDirection, Vector3.right);

                float speed = Mathf.Lerp(data.speed, finalSpeed, t);
                // VelocityChange with this difference replaces the body's velocity with
                // curveDirection scaled by the eased speed.
                rigidbody.AddForce(curveDirection * speed - rigidbody.velocity, ForceMode.VelocityChange);

                // The body is pulled only when the curve point is at or ahead of it in z. Each
                // step moves it 10% of the way toward that point, offset by 0.2 along
                // otherDirection.
                if (onCurve.z >= position.z)
                {
                    rigidbody.MovePosition(Vector3.Lerp(position, onCurve + (otherDirection * 0.2f), 0.1f));
                }
            }
        }
    }
}
