// Stand-in for the Unity engine: an Animator whose states the host names by an integer parameter's value,
// and the legacy Animation component.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        private class State
        {
            public string parameter;
            public int value;
            public float length;
            public StateMachineBehaviour[] behaviours;
        }

        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly List<State> states = new List<State>();
        private readonly Dictionary<AvatarIKGoal, float> positionWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, float> rotationWeights = new Dictionary<AvatarIKGoal, float>();
        private readonly Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3>();
        private readonly Dictionary<AvatarIKGoal, Quaternion> rotations = new Dictionary<AvatarIKGoal, Quaternion>();
        private State current;
        private float normalizedTime;

        /// <summary>Host side: a state entered while the integer parameter has this value.</summary>
        public void AddState(string parameter, int value, float length, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { parameter = parameter, value = value, length = length, behaviours = behaviours });
        }

        public void SetInteger(string name, int value) { integers[name] = value; }

        public int GetInteger(string name)
        {
            int value;
            return integers.TryGetValue(name, out value) ? value : 0;
        }

        /// <summary>Back to the default parameters; the state is entered again on the next frame.</summary>
        public void Rebind()
        {
            integers.Clear();
            current = null;
        }

        /// <summary>
        /// This does nothing in this stub, while Unity's CrossFade starts a transition to the named
        /// state, so a call such as UI_Score_Change's changes no state here.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { positionWeights[goal] = value; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { rotationWeights[goal] = value; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { positions[goal] = goalPosition; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { rotations[goal] = goalRotation; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { float v; return positionWeights.TryGetValue(goal, out v) ? v : 0; }
        public float GetIKRotationWeight(AvatarIKGoal goal) { float v; return rotationWeights.TryGetValue(goal, out v) ? v : 0; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 v; return positions.TryGetValue(goal, out v) ? v : Vector3.zero; }

        /// <summary>
        /// Only OnStateEnter, OnStateUpdate and OnStateExit are called here. OnStateMove and
        /// OnStateIK, which Unity calls on root motion and IK passes, never run. A state is picked
        /// only by an integer parameter's value, not by a controller's transitions.
        /// </summary>
        internal void Step(float deltaTime)
        {
            State target = states.Find(s => GetInteger(s.parameter) == s.value);
            if (target != current)
            {
                if (current != null)
                {
                    foreach (var b in current.behaviours) Engine.Guard(() => b.OnStateExit(this, Info(), 0));
                }
                current = target;
                normalizedTime = 0;
                if (current != null)
                {
                    foreach (var b in current.behaviours) Engine.Guard(() => b.OnStateEnter(this, Info(), 0));
                }
            }
            if (current == null) return;
            normalizedTime += deltaTime / current.length;
            foreach (var b in current.behaviours) Engine.Guard(() => b.OnStateUpdate(this, Info(), 0));
        }

        private AnimatorStateInfo Info()
        {
            return new AnimatorStateInfo { normalizedTime = normalizedTime };
        }
    }

    public class AnimationState
    {
        public string name;
        public float time;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public int sampleCount { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState { name = name };
                    states.Add(name, state);
                }
                return state;
            }
        }

        /// <summary>
        /// This always returns true and plays nothing, whereas Unity's Play returns false when
        /// there is no clip to play. Play(name) likewise accepts any name.
        /// </summary>
        public bool Play() { return true; }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            state.enabled = true;
            state.time = 0;
            return true;
        }

        public void Sample() { sampleCount++; }
    }
}
