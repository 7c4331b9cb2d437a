// Stand-in for Unity's Animator: parameters, and clips whose animation events reach the object at their times.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class AnimationClip : Object
    {
        public float length;
        // Not Unity's: the StateMachineBehaviours of the state that plays this clip (Unity keeps them on the state).
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public AnimationEvent[] events { get { return eventList.ToArray(); } }
        public void AddEvent(AnimationEvent e) { eventList.Add(e); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
        public Object objectReferenceParameter;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public bool isInitialized { get { return gameObject.activeInHierarchy; } }
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimationClip current;
        float clipTime;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            // Unity runs triggers through the controller's transitions. This stub instead plays
            // the clip named like the trigger at once and clears the trigger; a name with no such
            // clip simply stays set.
            AnimationClip clip = runtimeAnimatorController == null ? null
                : System.Array.Find(runtimeAnimatorController.animationClips, c => c.name == name);
            if (clip == null) return;
            parameters.Remove(name);
            current = clip;
            clipTime = -1e-4f;
            foreach (StateMachineBehaviour b in clip.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // After the clip ends this gives an empty array, while Unity reports the clip of
            // whatever state the Animator is in.
            return current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = current } };
        }

        // Plays the current clip on by dt, sending the events it passes; the clip ends at its length.
        internal void Advance(float dt)
        {
            if (current == null) return;
            AnimationClip clip = current;
            float from = clipTime;
            clipTime += dt * speed;
            foreach (AnimationEvent e in clip.events)
            {
                if (e.time > from && e.time <= clipTime) gameObject.SendMessage(e.functionName, e);
                if (current != clip || destroyed) return;
            }
            if (clipTime >= clip.length) current = null;
        }
    }
}
