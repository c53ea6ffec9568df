// Stand-in for Unity's animation system: an Animator runs the states its builder gives it (what a controller
// asset holds): per state its StateMachineBehaviours, length, next state at its end, parameter transitions and
// animation events. Each frame: OnStateUpdate with normalizedTime, Enter/Exit on changes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        internal StateMachineBehaviour Copy() { return (StateMachineBehaviour)MemberwiseClone(); }
    }

    // One state of a controller, as the host builds it.
    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public string next;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<KeyValuePair<Func<Animator, bool>, string>> transitions = new List<KeyValuePair<Func<Animator, bool>, string>>();
        public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();

        public AnimatorState(string name, float length = 1f, string next = null) { this.name = name; this.length = length; this.next = next; }
        public AnimatorState Behaviour(StateMachineBehaviour b) { behaviours.Add(b); return this; }
        public AnimatorState When(Func<Animator, bool> condition, string to) { transitions.Add(new KeyValuePair<Func<Animator, bool>, string>(condition, to)); return this; }
        public AnimatorState Event(float normalizedTime, string method) { events.Add(new KeyValuePair<float, string>(normalizedTime, method)); return this; }
    }

    public class Animator : Behaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public float speed = 1f;
        Dictionary<string, float> mFloats = new Dictionary<string, float>();
        Dictionary<string, bool> mBools = new Dictionary<string, bool>();
        Dictionary<StateMachineBehaviour, StateMachineBehaviour> mInstances = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
        Dictionary<int, float> mLayerWeights = new Dictionary<int, float>();
        AnimatorState mState;
        float mTime;
        string mPending;
        float mPendingTime;

        public string currentState { get { return mState == null ? null : mState.name; } }

        internal void Reset()
        {
            mFloats = new Dictionary<string, float>(); mBools = new Dictionary<string, bool>();
            mInstances = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
            mLayerWeights = new Dictionary<int, float>();
            mState = null; mPending = null;
        }

        public void SetFloat(string name, float value) { mFloats[name] = value; }
        public float GetFloat(string name) { return mFloats.TryGetValue(name, out float v) ? v : 0; }
        public void SetBool(string name, bool value) { mBools[name] = value; }
        public bool GetBool(string name) { return mBools.TryGetValue(name, out bool v) && v; }
        /// <summary>
        /// Weights are stored but never read, so here they change nothing, unlike Unity, where they
        /// set how much a layer counts.
        /// </summary>
        public void SetLayerWeight(int layerIndex, float weight) { mLayerWeights[layerIndex] = weight; }

        // Enters the state at the next update, as Unity does.
        public void Play(string stateName, int layer, float normalizedTime) { mPending = stateName; mPendingTime = normalizedTime; }
        /// <summary>
        /// In this stub transitionDuration is ignored and the switch is instant, unlike Unity,
        /// which blends the two states over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0); }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            StateMachineBehaviour proto = states.SelectMany(s => s.behaviours).FirstOrDefault(b => b is T);
            return proto == null ? null : (T)Instance(proto);
        }

        StateMachineBehaviour Instance(StateMachineBehaviour proto)
        {
            if (!mInstances.TryGetValue(proto, out StateMachineBehaviour b)) mInstances[proto] = b = proto.Copy();
            return b;
        }

        void Enter(string name, float normalizedTime)
        {
            AnimatorState s = states.FirstOrDefault(x => x.name == name);
            if (s == null) { Debug.LogWarning("Animator on " + gameObject.name + " has no state " + name); return; }
            if (mState != null) foreach (StateMachineBehaviour b in mState.behaviours) Instance(b).OnStateExit(this, Info, 0);
            mState = s;
            mTime = normalizedTime;
            foreach (StateMachineBehaviour b in s.behaviours) if (mState == s && !mDestroyed) Instance(b).OnStateEnter(this, Info, 0);
        }

        AnimatorStateInfo Info { get { return new AnimatorStateInfo { normalizedTime = mTime }; } }

        internal override void Tick()
        {
            if (states.Count == 0) return;
            if (mState == null) Enter(states[0].name, 0);
            if (mPending != null) { string p = mPending; mPending = null; Enter(p, mPendingTime); }
            if (mState == null) return;
            AnimatorState s = mState;
            float before = mTime;
            mTime += Time.deltaTime * speed / Math.Max(s.length, 1e-3f);
            foreach (StateMachineBehaviour b in s.behaviours) if (mState == s && !mDestroyed) Instance(b).OnStateUpdate(this, Info, 0);
            foreach (KeyValuePair<float, string> e in s.events)
                for (int k = (int)Math.Floor(before); k <= (int)Math.Floor(mTime); k++)
                    if (k + e.Key > before && k + e.Key <= mTime && mState == s && !mDestroyed) SendMessage(e.Value);
            if (mState != s || mPending != null || mDestroyed) return;
            // A condition that is met switches state at once with no blend, unlike a Unity
            // transition, which can have a duration.
            foreach (KeyValuePair<Func<Animator, bool>, string> t in s.transitions)
                if (t.Key(this)) { Enter(t.Value, 0); return; }
            if (s.next != null && mTime >= 1) Enter(s.next, 0);
        }
    }
}
