// Stand-in for UnityEngine's animation (Animator, AnimatorStateInfo, StateMachineBehaviour, Animation) and
// joint holders (ConfigurableJoint, SoftJointLimit). Nothing moves. Because the controller asset is not
// here, an Animator may list in its data the states that triggers lead to and the StateMachineBehaviour
// types of its controller: a trigger enters its state on the next update while the Animator is enabled,
// and when the state's length has run out the behaviours get OnStateExit, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;
        public readonly float length, normalizedTime;

        internal AnimatorStateInfo(string stateName, float length, float normalizedTime)
        {
            this.stateName = stateName; this.length = length; this.normalizedTime = normalizedTime;
        }

        /// <summary>The state's name, alone or with its layer ("Base Layer.Name").</summary>
        public bool IsName(string name) { return stateName != null && (name == stateName || name == "Base Layer." + stateName); }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>A controller state: entered by its trigger, left after length seconds.</summary>
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public string trigger;
        public float length;
    }

    public class Animator : Behaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        /// <summary>Type names of the controller's StateMachineBehaviours, e.g. "AnimatorManager".</summary>
        public List<string> behaviours = new List<string>();
        public float speed = 1f;

        [NonSerialized] private Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] private HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] private AnimatorState current;
        [NonSerialized] private float stateTime;
        [NonSerialized] private List<StateMachineBehaviour> behaviourObjects;

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }

        public void Play(string stateName)
        {
            Enter(states.FirstOrDefault(s => s.name == stateName) ?? new AnimatorState { name = stateName });
        }


        private AnimatorStateInfo Info()
        {
            return new AnimatorStateInfo(current.name, current.length, current.length > 0f ? stateTime / current.length : 1f);
        }

        private List<StateMachineBehaviour> Behaviours()
        {
            if (behaviourObjects == null)
                behaviourObjects = behaviours
                    .Select(n => GetType().Assembly.GetType(n) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n)).FirstOrDefault(t => t != null))
                    .Where(t => t != null && typeof(StateMachineBehaviour).IsAssignableFrom(t))
                    .Select(t => (StateMachineBehaviour)ScriptableObject.CreateInstance(t)).ToList();
            return behaviourObjects;
        }

        private void Enter(AnimatorState state)
        {
            if (current != null) Exit();
            current = state;
            stateTime = 0f;
            foreach (StateMachineBehaviour b in Behaviours()) b.OnStateEnter(this, Info(), 0);
        }

        private void Exit()
        {
            AnimatorStateInfo info = Info();
            current = null;
            foreach (StateMachineBehaviour b in Behaviours()) b.OnStateExit(this, info, 0);
        }

        private void Update()
        {
            AnimatorState next = states.FirstOrDefault(s => s.trigger != null && triggers.Contains(s.trigger));
            if (next != null) { triggers.Remove(next.trigger); Enter(next); }
            if (current == null) return;
            // Unscaled, like the game's UI animators, so a paused game (timeScale 0) still finishes them.
            stateTime += Time.unscaledDeltaTime * speed;
            if (stateTime >= current.length) Exit();
        }
    }

    /// <summary>Legacy Animation: playing from Play until Stop.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] private bool playing;
        public bool isPlaying { get { return playing; } }
        public bool Play() { playing = true; return true; }
        public void Stop() { playing = false; }
    }

    public struct SoftJointLimit
    {
        public float limit;
    }

    public class ConfigurableJoint : Component
    {
        public SoftJointLimit linearLimit;
    }
}
