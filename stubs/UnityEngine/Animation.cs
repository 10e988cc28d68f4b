// Stand-in for the engine's Animator: it keeps its parameters, speed, controller and the state-machine
// behaviours attached to it. No clips are played; a host enters and exits states (EnterState/ExitState),
// which calls the attached behaviours as the engine's state machine would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController() { }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        public float speed = 1f;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        // A copied animator gets copies of the source's behaviours, as each animator has its own.
        internal override void OnCloned(Object source)
            => behaviours = ((Animator)source).behaviours.Select(b => (StateMachineBehaviour)Cloning.CloneAsset(b)).ToList();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; }
        }

        public bool isInitialized => isActiveAndEnabled && controller != null;

        /// <summary>
        /// Any name is stored here, whereas Unity only sets parameters its controller defines and
        /// warns about others.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetTrigger(string name) => triggers.Add(name);

        public void ResetTrigger(string name) => triggers.Remove(name);

        public bool IsTriggerSet(string name) => triggers.Contains(name);

        public T GetBehaviour<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().FirstOrDefault();

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().ToArray();

        public T AddBehaviour<T>() where T : StateMachineBehaviour, new()
        {
            var b = ScriptableObject.CreateInstance<T>();
            behaviours.Add(b);
            return b;
        }

        public void AddBehaviour(StateMachineBehaviour b) => behaviours.Add(b);

        /// <summary>
        /// This has no Unity counterpart: the host calls it to run OnStateEnter on each attached
        /// behaviour of type T, with a default state info and layer 0.
        /// </summary>
        public void EnterState<T>() where T : StateMachineBehaviour
        {
            foreach (var b in GetBehaviours<T>()) b.OnStateEnter(this, default(AnimatorStateInfo), 0);
        }

        public void ExitState<T>() where T : StateMachineBehaviour
        {
            foreach (var b in GetBehaviours<T>()) b.OnStateExit(this, default(AnimatorStateInfo), 0);
        }

        public void EnterStates() => EnterState<StateMachineBehaviour>();

        public void ExitStates() => ExitState<StateMachineBehaviour>();
    }
}
