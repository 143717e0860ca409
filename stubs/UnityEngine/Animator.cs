// Stand-in for Unity's engine (UnityEngine): Animator (parameters; clips and their events supplied by the host) and Animation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    [Serializable]
    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public bool defaultBool;
        public float defaultFloat;
        public int defaultInt;
    }

    public class Animator : Behaviour
    {
        // The controller's parameters (serialized, so an Instantiate copy has them); current values apart.
        [SerializeField] List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
        Dictionary<string, float> values = new Dictionary<string, float>();

        class Pending { public float due; public string message; public object arg; }
        List<Pending> pending = new List<Pending>();
        float clock;

        // Host side: called by SetTrigger(name) and Play(name), after the old clip's pending events
        // are dropped; it stands for the controller's transition and usually calls Schedule.
        public Action<Animator, string> onPlay;

        public Vector3 deltaPosition { get { return Vector3.zero; } }

        public AnimatorControllerParameter[] parameters { get { return list.ToArray(); } }

        // Host side: declares a parameter of the controller with its default.
        public void AddParameter(string name, AnimatorControllerParameterType type, float defaultValue = 0)
        {
            list.Add(new AnimatorControllerParameter
            {
                name = name, type = type, defaultFloat = defaultValue, defaultInt = (int)defaultValue, defaultBool = defaultValue != 0
            });
        }

        // Host side: after that many scaled seconds (while the object is active and this enabled)
        // the animator's object gets SendMessage(message, arg): a clip event.
        public void Schedule(float seconds, string message, object arg = null)
        {
            pending.Add(new Pending { due = clock + seconds, message = message, arg = arg });
        }

        AnimatorControllerParameter Find(string name)
        {
            foreach (AnimatorControllerParameter p in list) if (p.name == name) return p;
            return null;
        }

        void Set(string name, float v, AnimatorControllerParameterType type)
        {
            if (Find(name) == null) AddParameter(name, type);
            values[name] = v;
        }

        float Get(string name)
        {
            float v;
            if (values.TryGetValue(name, out v)) return v;
            AnimatorControllerParameter p = Find(name);
            return p == null ? 0f : p.defaultFloat;
        }

        public void SetBool(string name, bool value) { Set(name, value ? 1 : 0, AnimatorControllerParameterType.Bool); }
        public void SetFloat(string name, float value) { Set(name, value, AnimatorControllerParameterType.Float); }
        public float GetFloat(string name) { return Get(name); }
        public void SetInteger(string name, int value) { Set(name, value, AnimatorControllerParameterType.Int); }

        // Damped: moves toward value by deltaTime / dampTime of the way.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float cur = Get(name);
            SetFloat(name, dampTime > 0 ? cur + (value - cur) * Mathf.Min(1f, deltaTime / dampTime) : value);
        }

        public void SetTrigger(string name)
        {
            Set(name, 1, AnimatorControllerParameterType.Trigger);
            Begin(name);
        }

        public void Play(string stateName) { Begin(stateName); }

        // No layers: every state is on layer 0.
        public int GetLayerIndex(string layerName) { return 0; }

        void Begin(string name)
        {
            pending.Clear();
            if (onPlay != null) onPlay(this, name);
        }

        internal override void EngineFrame()
        {
            if (!enabled) return;
            clock += Time.deltaTime;
            while (true)
            {
                Pending next = null;
                foreach (Pending p in pending)
                    if (p.due <= clock && (next == null || p.due < next.due)) next = p;
                if (next == null) break;
                pending.Remove(next);
                gameObject.SendMessage(next.message, next.arg);
            }
            gameObject.SendMessage("OnAnimatorMove");
        }
    }

    public enum WrapMode { Loop = 2 }

    // Legacy animation: no clips, nothing moves.
    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
    }
}
