using UnityEngine;

/// <summary>
/// Plays the ball sound when it hits a collider on the floor layer.
/// </summary>
public class Ball : MonoBehaviour
{

    Rigidbody rigidbody;
    public Rigidbody Rigidbody
    {
        get
        {
            if (rigidbody == null)
            {
                rigidbody = transform.GetComponent<Rigidbody>();
            }
            return rigidbody;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.gameObject.layer == GameDefine.Layer.Floor)
        {
            // Skipped when there is no SoundManager in the scene.
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.Play(AudioClipType.Ball, transform.position);
            }
        }
    }
}
