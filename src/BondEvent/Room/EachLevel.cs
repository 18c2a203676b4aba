/*
 * Shows one level marker in a level-select list as not passed, passed or currently playing by
 * choosing which of three images is active. SetIndex stores the marker's area ID and index, then
 * compares them with the current area and level index held by PublicInfos. Init starts the marker
 * as not passed. The State setter changes the images only when the new value differs from the
 * stored one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BondEvent.Room
{
    class EachLevel : AEntity
    {
        [SerializeField]
        Image noPass;
        [SerializeField]
        Image Passed;
        [SerializeField]
        Image onPlay;

        int leveID;
        int leveIndex;

        private EachLeveState state;
        private EachLeveState State
        {
            get
            {
                return state;
            }

            set
            {
                if (state != value)
                {
                    switch (value)
                    {

                        // Each case shows exactly one of the three images and hides the other two.
                        case EachLeveState.NoPass:
                            noPass.gameObject.SetActive(true);
                            Passed.gameObject.SetActive(false);
                            onPlay.gameObject.SetActive(false);
                            break;
                        case EachLeveState.Passed:
                            noPass.gameObject.SetActive(false);
                            Passed.gameObject.SetActive(true);
                            onPlay.gameObject.SetActive(false);
                            break;
                        case EachLeveState.OnPlay:
                            noPass.gameObject.SetActive(false);
                            Passed.gameObject.SetActive(false);
                            onPlay.gameObject.SetActive(true);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        internal override void Init()
        {
            State = EachLeveState.NoPass;
        }

        internal override void OnDestroyed()
        {

        }

        public void SetIndex(int leveID, int leveIndex)
        {
            this.leveID = leveID;
            this.leveIndex = leveIndex;
            SetState();
        }

        /// <summary>
        /// Only markers in the current area change. An index equal to the current level index gives
        /// OnPlay, a lower index gives Passed and a higher one gives NoPass. For example, with
        /// current index 3, marker 2 is Passed, marker 3 is OnPlay and marker 5 is NoPass. Markers
        /// in other areas keep their previous state.
        /// </summary>
        void SetState()
        {
            if (PublicInfos.Instance.AreaID == leveID)
            {
                if (this.leveIndex == PublicInfos.Instance.LevelIndex)
                {
                    State = EachLeveState.OnPlay;
                }
                else if (leveIndex < PublicInfos.Instance.LevelIndex)
                {
                    State = EachLeveState.Passed;
                }
                else
                {
                    State = EachLeveState.NoPass;
                }
            }
        }

    }
}
