/*
 * Fires rounds from a muzzle at a fixed rate while Activated is true. FixedUpdate counts down the
 * refire delay, then asks loader for a round. A returned round is placed at the muzzle and aimed
 * with random spread. It is given the parent body's point velocity plus muzzleVelocity, and the
 * delay is reset to 60 / rpm seconds. Each shot also starts the muzzle particles, which Update
 * stops half a second later. OnEnable switches firing off and looks up the Rigidbody that
 * LaunchOneRound reads.
 */
using UnityEngine;

public class Launcher : MonoBehaviour
{
    [SerializeField]
    private bool activated;

    /// <summary>
    /// Rounds per minute; the delay between shots is 60 / rpm seconds, e.g. 1000 gives 0.06 s.
    /// </summary>
    public float rpm = 1000;

    public float muzzleVelocity = 500f;

    /// <summary>
    /// Maximum spread in degrees for both pitch and yaw; each shot draws a random angle in
    /// [-accuracy, accuracy] on each axis.
    /// </summary>
    public float accuracy = 3;


    public AudioClip sfx;

    [SerializeField]
    private GameObject efx;

    public bool Activated
    {
        get
        {
            return activated;
        }

        set
        {
            activated = value;
        }
    }

    public Transform muzzle;

    public ILauncherLoader loader;

    /// <summary>
    /// Seconds until the next shot may fire, counted down in FixedUpdate.
    /// </summary>
    private float timeCount = 0;

    /// <summary>
    /// Seconds left before the muzzle particles are stopped, counted down in Update.
    /// </summary>
    private float flashTimeCount = 0;

    private Rigidbody mRigidbody;

    void Awake()
    {
    }

    /// <summary>
    /// Replays idle particle systems already under the muzzle, and spawns a new efx copy only when
    /// the muzzle holds none. Within one child, the first system that is still playing ends the
    /// scan of that child.
    /// </summary>
    private void ShowMuzzleEffect()
    {
        // show turns true as soon as any particle system is found under a muzzle child, whether it
        // is playing or not.
        bool show = false;
        for (int i = 0; i < muzzle.childCount; i++)
        {
            var pss = muzzle.GetChild(i).GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in pss)
            {
                show = true;
                if (ps.isPlaying)
                    break;
                ps.Play();
            }
        }

        if (!show)
        {
            var effGO = Instantiate(efx, muzzle);
            effGO.transform.localPosition = Vector3.zero;
            effGO.transform.localEulerAngles = Vector3.zero;

            var pss = effGO.GetComponentsInChildren<ParticleSystem>();
            foreach (var ps in pss)
            {
                ps.Play();
                show = true;
            }
        }
    }

    private void OnEnable()
    {
        Activated = false;
        // Taken from this object or its parents; rounds inherit this body's motion through
        // GetPointVelocity.
        mRigidbody = this.GetComponentInParent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        // The step that brings the counter to zero or below still returns, so the shot fires on
        // the following fixed step, and the new delay is then set from scratch without carrying
        // over any overshoot.
        if (timeCount > 0)
        {
            timeCount -= Time.fixedDeltaTime;
            return;
        }
        if (Activated)
        {
            LaunchOneRound();
        }
    }
    private void Update()
    {
        if (flashTimeCount > 0)
        {
            flashTimeCount -= Time.deltaTime;
            if (flashTimeCount <= 0)
            {
                var pss = muzzle.GetComponentsInChildren<ParticleSystem>();
                foreach (var p in pss)
                {
                    p.Stop();
                }
            }
        }
    }

    private void LaunchOneRound()
    {
        var round = loader.GetLoadRound(this);
        // A null or destroyed round fails Unity's bool check and skips the shot; timeCount stays
        // at zero, so the loader is asked again on the next fixed step.
        if (round)
        {
            ShowMuzzleEffect();
            round.transform.position = muzzle.position;

            // Rotating forward by a random pitch and yaw spreads shots in a cone around
            // transform.forward.
            Vector3 dir = Quaternion.Euler(
                Random.Range(-accuracy, accuracy), Random.Range(-accuracy, accuracy), 0)
                * transform.forward;
            round.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);

            // GetPointVelocity includes the body's rotation, so a turning carrier adds tangential
            // speed at the muzzle on top of the muzzle speed.
            round.velocity = mRigidbody.GetPointVelocity(muzzle.position) + round.transform.forward * muzzleVelocity;
            flashTimeCount = 0.5f;
            timeCount = 60 / rpm;
        }

    }
}
