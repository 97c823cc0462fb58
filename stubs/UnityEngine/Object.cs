// Stand-in for the Unity engine (UnityEngine.Object, GameObject), written for this project; not Unity's code.
// Only the members the game calls, behaving as Unity does where the game relies on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Marks engine bookkeeping fields that Instantiate does not copy.
    [AttributeUsage(AttributeTargets.Field)]
    internal class NoCopyAttribute : Attribute
    {
    }

    public class Object
    {
        [NoCopy] private string m_name = "";
        [NoCopy] internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool anull = (object)a == null || a.m_destroyed;
            bool bnull = (object)b == null || b.m_destroyed;
            if (anull || bnull)
                return anull && bnull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null)
                return;
            EngineHost.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
                go = ((Component)target).gameObject;
            // Any GameObject is flagged here, including a child; Unity applies DontDestroyOnLoad
            // only to root GameObjects and logs a warning for others.
            if ((object)go != null)
                go.m_dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject)
                return GameObject.CloneIntoScene((GameObject)original);
            if (original is Component)
            {
                Component c = (Component)original;
                GameObject copy = GameObject.CloneIntoScene(c.gameObject);
                return copy.m_components[c.gameObject.m_components.IndexOf(c)];
            }
            // Anything other than a GameObject or Component throws here, whereas Unity's
            // Instantiate also clones other objects such as materials or ScriptableObjects.
            throw new ArgumentException("The Object you want to instantiate is null or not supported.");
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // Destroys at once: the object, and for a GameObject its children and components.
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.m_destroyed)
                return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                go.transform.DetachFromParent();
                go.MarkDestroyed();
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                // A Transform is skipped silently here; Unity also refuses to destroy a Transform,
                // but it logs an error saying so.
                if (c is Transform)
                    return;
                c.gameObject.m_components.Remove(c);
            }
            obj.m_destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NoCopy] internal List<Component> m_components = new List<Component>();
        [NoCopy] internal RectTransform m_transform;
        [NoCopy] internal bool m_activeSelf = true;
        [NoCopy] internal bool m_isAsset;
        [NoCopy] internal bool m_dontDestroyOnLoad;

        public int layer;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_isAsset = asset;
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset)
                EngineHost.s_roots.Add(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        // Active here and in every parent; a prefab asset is never active in the hierarchy.
        public bool activeInHierarchy
        {
            get { return !m_isAsset && ActiveChain; }
        }

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                {
                    if (!t.gameObject.m_activeSelf)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_activeSelf = value;
            // Only activation is reported here: nothing is called when the object goes inactive,
            // while Unity calls OnDisable on its enabled scripts.
            if (!wasActive && activeInHierarchy)
                EngineHost.OnActivated(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour)
                EngineHost.AwakeIfNeeded((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T)
                    return (T)(object)c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            List<T> list = new List<T>();
            CollectInChildren(list, false, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        // Depth first, from this object, in sibling order.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive, false);
            return list.ToArray();
        }

        internal void CollectInChildren<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !ActiveChain)
                return;
            Walk(this, list, includeInactive, firstOnly);
        }

        static void Walk<T>(GameObject go, List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !go.m_activeSelf)
                return;
            foreach (Component c in go.m_components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                    if (firstOnly)
                        return;
                }
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                Walk(child.gameObject, list, includeInactive, firstOnly);
                if (firstOnly && list.Count > 0)
                    return;
            }
        }

        // The first active object of that name in the scene, or null.
        public static GameObject Find(string name)
        {
            // Names are compared whole here; Unity's Find also accepts a path containing '/' and
            // walks down the hierarchy along it.
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                    return go;
            }
            return null;
        }

        // Calls the method of that name on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb == null || mb.m_destroyed)
                    continue;
                if (EngineHost.CallMessage(mb, methodName, value, true))
                    received = true;
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal void MarkDestroyed()
        {
            m_destroyed = true;
            foreach (Component c in m_components)
                c.m_destroyed = true;
            foreach (Transform child in m_transform.m_children.ToArray())
                child.gameObject.MarkDestroyed();
        }

        // Instantiate: copies the tree (names, active flags, positions, components' fields), with
        // references inside the tree pointing to the copies, and puts the copy in the scene.
        internal static GameObject CloneIntoScene(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(original, map, sources);
            foreach (Component src in sources)
            {
                Component dst = (Component)map[src];
                CopyFields(src, dst, map);
                dst.AfterCopy();
            }
            copy.name = original.name + "(Clone)";
            copy.m_transform.localPosition = original.transform.position;
            EngineHost.s_roots.Add(copy);
            if (copy.activeInHierarchy)
                EngineHost.OnActivated(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, true);
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            map[src] = go;
            foreach (Component c in src.m_components)
            {
                Component nc;
                if (c is Transform)
                {
                    nc = go.m_transform;
                }
                else
                {
                    nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.m_gameObject = go;
                    go.m_components.Add(nc);
                }
                map[c] = nc;
                sources.Add(c);
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                GameObject cc = CloneTree(child.gameObject, map, sources);
                cc.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cc.m_transform);
            }
            go.m_isAsset = false;
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Every field not excluded is copied, including private ones and those of types Unity
            // cannot serialize; Unity's Instantiate copies only serialized fields and leaves the
            // rest at their initial values.
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NoCopyAttribute), false) || f.IsInitOnly)
                        continue;
                    Type ft = f.FieldType;
                    if (typeof(Delegate).IsAssignableFrom(ft))
                        continue;
                    object v = f.GetValue(src);
                    if (v is Events.UnityEventBase)
                        v = Activator.CreateInstance(v.GetType());
                    else
                        v = Remap(v, map);
                    f.SetValue(dst, v);
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if ((object)o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Array arr = v as Array;
            if (arr != null && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
            {
                Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    na.SetValue(Remap(arr.GetValue(i), map), i);
                return na;
            }
            IList list = v as IList;
            if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                IList nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                    nl.Add(Remap(e, map));
                return nl;
            }
            return v;
        }
    }
}
