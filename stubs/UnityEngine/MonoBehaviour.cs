// Stand-in for the Unity engine: scripts' life cycle, coroutines and the player loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator m_routine;
        internal string m_methodName;
        internal object m_wait;
        internal float m_resumeAt;
        internal int m_yieldedInFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] bool m_awoken;
        [NonSerialized] bool m_enabledCalled;
        [NonSerialized] internal bool m_started;
        [NonSerialized] internal List<Coroutine> m_coroutines = new List<Coroutine>();

        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        // The message methods of a script, private ones and those of its base classes too.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            return s_methods[(type, name)] = found;
        }

        internal object Call(string message)
        {
            MethodInfo m = FindMethod(GetType(), message);
            return m == null || m.GetParameters().Length != 0 ? null : m.Invoke(this, null);
        }

        internal bool isActiveAndEnabled { get { return !m_destroyed && enabled && gameObject.activeInHierarchy; } }

        internal void RefreshActive()
        {
            if (isActiveAndEnabled && !m_enabledCalled)
            {
                if (!m_awoken)
                {
                    m_awoken = true;
                    Call("Awake");
                    if (!isActiveAndEnabled) return;
                }
                m_enabledCalled = true;
                Call("OnEnable");
            }
            else if (!isActiveAndEnabled && m_enabledCalled)
            {
                m_enabledCalled = false;
                // Coroutines are dropped whenever the script stops being active and enabled, even
                // through enabled = false alone; Unity stops them only when the object is
                // deactivated or the script destroyed.
                m_coroutines.Clear();
                Call("OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { m_routine = routine };
            m_coroutines.Add(co);
            Resume(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine co = StartCoroutine((IEnumerator)Call(methodName));
            co.m_methodName = methodName;
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            m_coroutines.RemoveAll(co => co.m_methodName == methodName);
        }

        void Resume(Coroutine co)
        {
            if (!co.m_routine.MoveNext())
            {
                m_coroutines.Remove(co);
                return;
            }
            co.m_wait = co.m_routine.Current;
            co.m_yieldedInFrame = Host.s_frame;
            if (co.m_wait is WaitForSeconds w) co.m_resumeAt = Time.time + w.m_seconds;
        }

        // Resumes the coroutines whose wait is over in this phase of the frame.
        internal void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                if (!m_coroutines.Contains(co)) continue;
                // A yielded Coroutine or IEnumerator is not waited on here: like null, it resumes
                // in the next frame, while Unity waits until it finishes.
                bool ready = co.m_wait is WaitForEndOfFrame ? endOfFrame
                    : co.m_wait is WaitForSeconds ? !endOfFrame && Time.time >= co.m_resumeAt
                    : !endOfFrame && co.m_yieldedInFrame < Host.s_frame;
                if (ready) Resume(co);
            }
        }
    }

    // Host calls that Unity does not have: the example and the tests play Unity's part with them.
    public static class Host
    {
        internal static int s_frame;

        // Runs one frame of the player loop: Start, FixedUpdate and physics, Update, coroutines, end of frame.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            s_frame++;
            Input.NextFrame();
            var scripts = new List<MonoBehaviour>();
            var bodies = new List<Rigidbody2D>();
            foreach (GameObject go in Scene.All())
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour mb) scripts.Add(mb);
                    else if (c is Rigidbody2D body) bodies.Add(body);
            foreach (MonoBehaviour mb in scripts)
                if (mb.isActiveAndEnabled && !mb.m_started)
                {
                    mb.m_started = true;
                    mb.Call("Start");
                }
            // FixedUpdate runs exactly once a frame with the frame's deltaTime, and LateUpdate is
            // never called. Unity runs FixedUpdate at its fixed step, zero or more times a frame,
            // and calls LateUpdate after Update.
            foreach (MonoBehaviour mb in scripts)
                if (mb.isActiveAndEnabled) mb.Call("FixedUpdate");
            foreach (Rigidbody2D body in bodies)
                if (body.gameObject.activeInHierarchy) body.Step(deltaTime);
            foreach (MonoBehaviour mb in scripts)
                if (mb.isActiveAndEnabled && mb.m_started) mb.Call("Update");
            foreach (MonoBehaviour mb in scripts)
                if (mb.isActiveAndEnabled) mb.StepCoroutines(false);
            foreach (MonoBehaviour mb in scripts)
                if (mb.isActiveAndEnabled) mb.StepCoroutines(true);
        }

        // Presses the mouse button for the next frame; GetMouseButtonUp is true in the frame after Release.
        public static void PressMouseButton(int button) { Input.s_pending.Add("mouse down " + button); }

        public static void ReleaseMouseButton(int button) { Input.s_pending.Add("mouse up " + button); }

        public static void PressKey(KeyCode key) { Input.s_pending.Add(key.ToString()); }

        // PlayerPrefs are read from this file now and written to it on PlayerPrefs.Save(), as Unity keeps them between starts.
        public static void KeepPlayerPrefsIn(string file) { PlayerPrefs.Load(file); }

        // Clears the scene, PlayerPrefs, time and input, for a fresh run.
        public static void Clear()
        {
            foreach (GameObject root in Scene.s_roots.ToArray()) root.DestroyTree();
            Scene.s_roots.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Input.s_pending.Clear();
            Input.s_current.Clear();
        }
    }
}
