// Stand-in for the Unity engine's player loop and input, written for this project; not Unity's code.
// EngineHost exists only in this stand-in: the start (example/Program.cs) and the tests drive the game
// with it, one frame at a time, and click what is visible by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        // The scene's root objects in order (those kept across loads included); assets are not here.
        internal static List<GameObject> s_roots = new List<GameObject>();
        private static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        private static List<AsyncOperation> s_loads = new List<AsyncOperation>();
        private static Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
        private static int s_frame;

        // Destroys every object at once (scene and DontDestroyOnLoad) and sets the time back to 0.
        public static void Reset()
        {
            foreach (GameObject go in s_roots.ToArray())
                Object.DestroyNow(go);
            s_roots.Clear();
            s_destroys.Clear();
            s_loads.Clear();
            s_frame = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Resources.Forget();
            PlayerPrefs.Forget();
        }

        // One frame: scene loads asked for before it, Start then Update of each enabled MonoBehaviour
        // on an active object, Animators, then the destroys that are due.
        public static void Step(float deltaTime)
        {
            s_frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            foreach (AsyncOperation op in s_loads.ToArray())
            {
                if (op.m_frame >= s_frame)
                    continue;
                s_loads.Remove(op);
                foreach (GameObject root in s_roots.ToArray())
                {
                    if (!root.m_dontDestroyOnLoad)
                        Object.DestroyNow(root);
                }
                op.isDone = true;
            }

            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            List<Animator> animators = new List<Animator>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour)
                        behaviours.Add((MonoBehaviour)c);
                    else if (c is Animator)
                        animators.Add((Animator)c);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (!mb.m_started && Runs(mb))
                {
                    mb.m_started = true;
                    CallMessage(mb, "Start", null, false);
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_started && Runs(mb))
                    CallMessage(mb, "Update", null, false);
            }
            foreach (Animator an in animators)
            {
                if (Runs(an))
                    an.Advance(deltaTime);
            }

            List<KeyValuePair<Object, float>> due = s_destroys.FindAll(d => d.Value <= Time.time);
            s_destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, float> d in due)
                Object.DestroyNow(d.Key);
        }

        // The n-th visible object of that name, or, as in Unity, its nearest parent with an enabled
        // Toggle, Button or EventTrigger: a Toggle flips, a Button's onClick runs, and the
        // EventTrigger's PointerClick entries run. False when there is no such object.
        public static bool Click(string name, int n = 0)
        {
            GameObject go = FindVisible(name, n);
            if (go == null)
                return false;
            while (go.transform.parent != null && !HandlesClick(go))
                go = go.transform.parent.gameObject;
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled && toggle.interactable)
                Guard(() => toggle.isOn = !toggle.isOn);
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
                Guard(() => button.onClick.Invoke());
            Trigger(go, EventTriggerType.PointerClick);
            return true;
        }

        // PointerDown entries of the n-th visible object of that name's EventTrigger.
        public static bool Press(string name, int n = 0)
        {
            GameObject go = FindVisible(name, n);
            if (go == null)
                return false;
            Trigger(go, EventTriggerType.PointerDown);
            return true;
        }

        // PointerUp entries of the n-th visible object of that name's EventTrigger.
        public static bool Release(string name, int n = 0)
        {
            GameObject go = FindVisible(name, n);
            if (go == null)
                return false;
            Trigger(go, EventTriggerType.PointerUp);
            return true;
        }

        // Visible: active in the hierarchy, every Canvas on it or above it enabled, its Graphic enabled.
        public static GameObject FindVisible(string name, int n = 0)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (go.name == name && IsVisible(go))
                {
                    if (n == 0)
                        return go;
                    n--;
                }
            }
            return null;
        }

        // One line per visible widget, in hierarchy order: a Text as "name: text" (line breaks as \n),
        // a Button as "[name]" ("[name] (disabled)" when it can't be clicked), a Toggle as "[name: on]"
        // or "[name: off]".
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in SceneObjects())
            {
                if (!IsVisible(go))
                    continue;
                Text text = go.GetComponent<Text>();
                if (text != null)
                    sb.Append(go.name).Append(": ").Append((text.text ?? "").Replace("\n", "\\n")).Append('\n');
                Button button = go.GetComponent<Button>();
                if (button != null)
                    sb.Append('[').Append(go.name).Append(']').Append(button.enabled && button.interactable ? "" : " (disabled)").Append('\n');
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                    sb.Append('[').Append(go.name).Append(toggle.isOn ? ": on]" : ": off]").Append('\n');
            }
            return sb.ToString();
        }

        // OnApplicationPause(paused) to each MonoBehaviour on an active object.
        public static void Pause(bool paused)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour && !c.m_destroyed)
                        CallMessage((MonoBehaviour)c, "OnApplicationPause", paused, true);
                }
            }
        }

        static bool IsVisible(GameObject go)
        {
            if (!go.activeInHierarchy)
                return false;
            for (Transform t = go.transform; (object)t != null; t = t.m_parent)
            {
                Canvas canvas = t.gameObject.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                    return false;
            }
            Graphic graphic = go.GetComponent<Graphic>();
            return graphic == null || graphic.enabled;
        }

        static bool HandlesClick(GameObject go)
        {
            foreach (Behaviour b in new Behaviour[] { go.GetComponent<Toggle>(), go.GetComponent<Button>(), go.GetComponent<EventTrigger>() })
            {
                if (b != null && b.enabled)
                    return true;
            }
            return false;
        }

        static void Trigger(GameObject go, EventTriggerType id)
        {
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            if (trigger == null || !trigger.enabled)
                return;
            BaseEventData data = new BaseEventData();
            data.selectedObject = go;
            Guard(() => trigger.Execute(id, data));
        }

        static bool Runs(Behaviour b)
        {
            return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Every scene object, depth first in sibling order, inactive ones included.
        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in s_roots)
                AddTree(root, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_transform.m_children)
                AddTree(child.gameObject, list);
        }

        internal static void ScheduleDestroy(Object obj, float due)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, due));
        }

        internal static void QueueSceneLoad(AsyncOperation op)
        {
            op.m_frame = s_frame;
            s_loads.Add(op);
        }

        // go has just become active in the hierarchy: its Animators start over, and the
        // MonoBehaviours of it and its active children that have not had Awake get it.
        internal static void OnActivated(GameObject go)
        {
            List<MonoBehaviour> pending = new List<MonoBehaviour>();
            foreach (Component c in go.GetComponentsInChildren<Component>(false))
            {
                if (c is Animator)
                    ((Animator)c).m_normalizedTime = 0f;
                else if (c is MonoBehaviour && !((MonoBehaviour)c).m_awoken)
                    pending.Add((MonoBehaviour)c);
            }
            foreach (MonoBehaviour mb in pending)
            {
                if (mb.gameObject.activeInHierarchy)
                    AwakeIfNeeded(mb);
            }
        }

        internal static void AwakeIfNeeded(MonoBehaviour mb)
        {
            if (mb.m_awoken || mb.m_destroyed)
                return;
            mb.m_awoken = true;
            CallMessage(mb, "Awake", null, false);
        }

        // Calls the method of that name (private ones and those of base classes included) with
        // the argument when it takes one. An exception is logged, as Unity does, and not thrown on.
        internal static bool CallMessage(MonoBehaviour mb, string methodName, object arg, bool withArg)
        {
            MethodInfo[] methods = Methods(mb.GetType(), methodName);
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0)
                    args = null;
                else if (withArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                    args = new object[] { arg };
                else
                    continue;
                if (ps.Length == 0 && withArg && Array.Exists(methods, o => o.GetParameters().Length == 1 && o != m))
                    continue;
                try
                {
                    m.Invoke(mb, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
                return true;
            }
            return false;
        }

        static MethodInfo[] Methods(Type type, string methodName)
        {
            string key = type.FullName + "::" + methodName;
            MethodInfo[] found;
            if (s_methods.TryGetValue(key, out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == methodName && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        list.Add(m);
                }
            }
            found = list.ToArray();
            s_methods[key] = found;
            return found;
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
}
