/*
 * A pooled entity that plays its AudioSource at a given position and destroys itself through
 * DestroyEntity once the clip stops. Play moves the entity and starts the sound and the check.
 * OnDestroyed stops the check and moves the entity back to the origin.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PlayerStateMachines
{
    class SoundEffectEntity : AEntity
    {
        [SerializeField]
        private AudioSource audio;
        private bool isStartCountTime;

        private void Update()
        {
            if (isStartCountTime)
            {
                // isPlaying is also false if the source is stopped or paused elsewhere, and that
                // ends the entity too.
                if (!audio.isPlaying)
                {
                    DestroyEntity();
                }
            }
        }
        internal override void Init()
        {
            audio.Stop();
        }

        internal override void OnDestroyed()
        {
            isStartCountTime = false;
            this.transform.position = Vector3.zero;
        }

        public void Play(Vector3 pos)
        {
            this.transform.position = pos;
            audio.Play();
            isStartCountTime = true;
        }
    }

}
