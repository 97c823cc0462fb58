// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour, Transform, Animator, AudioSource and
// the other components the game uses), written for this project; not Unity's code. No rendering, no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Components here are plain objects hung on a GameObject: their lifecycle and input run
    /// through EngineHost, an Animator only counts time, and an AudioSource only keeps what plays.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// menuName is dropped here; in Unity it places the script in the editor's Add Component
        /// menu.
        /// </summary>
        public AddComponentMenu(string menuName)
        {
        }
    }

    public class Component : Object
    {
        [NoCopy] internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        // Called on a copy made by Instantiate, after its fields are copied.
        internal virtual void AfterCopy()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        /// <summary>
        /// Only a flag: changing it calls no OnEnable or OnDisable, which Unity does for a
        /// MonoBehaviour on an active object.
        /// </summary>
        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NoCopy] internal bool m_awoken;
        [NoCopy] internal bool m_started;

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component
    {
        [NoCopy] internal Transform m_parent;
        [NoCopy] internal List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        // The parent's position plus the local position (no rotation or scale applied).
        public Vector3 position
        {
            get { return (object)m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = (object)m_parent == null ? value : value - m_parent.position; }
        }

        // The world position stays.
        public void SetParent(Transform p)
        {
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 world = position;
            DetachFromParent();
            if ((object)p == null)
            {
                EngineHost.s_roots.Add(go);
            }
            else
            {
                m_parent = p;
                p.m_children.Add(this);
            }
            position = world;
            if (!wasActive && go.activeInHierarchy)
                EngineHost.OnActivated(go);
        }

        internal void DetachFromParent()
        {
            List<Transform> siblings = Siblings();
            if (siblings == null)
                EngineHost.s_roots.Remove(gameObject);
            else
                siblings.Remove(this);
            m_parent = null;
        }

        List<Transform> Siblings()
        {
            return (object)m_parent == null ? null : m_parent.m_children;
        }

        public int GetSiblingIndex()
        {
            List<Transform> siblings = Siblings();
            if (siblings == null)
                return EngineHost.s_roots.IndexOf(gameObject);
            return siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings();
            if (siblings == null)
            {
                EngineHost.s_roots.Remove(gameObject);
                EngineHost.s_roots.Insert(Math.Max(0, Math.Min(index, EngineHost.s_roots.Count)), gameObject);
                return;
            }
            siblings.Remove(this);
            siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void Translate(float x, float y, float z)
        {
            localPosition = localPosition + new Vector3(x, y, z);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        // No anchors here: the rect is the size, centred on the pivot.
        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }

    public struct AnimatorStateInfo
    {
        public bool loop;
        public int shortNameHash;
        public float normalizedTime;
    }

    // One state: its clip's loop flag and length come from the prefab. normalizedTime runs by
    // deltaTime * speed / length on each frame while the Animator is enabled and active.
    public sealed class Animator : Behaviour
    {
        public bool loop;
        public float length = 1f;
        public float speed = 1f;
        internal int m_stateHash;
        [NoCopy] internal float m_normalizedTime;
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

        /// <summary>
        /// layerIndex is ignored because there is a single state; Unity answers for the layer asked
        /// for.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.loop = loop;
            info.shortNameHash = m_stateHash;
            info.normalizedTime = m_normalizedTime;
            return info;
        }

        public void Play(int stateNameHash)
        {
            m_stateHash = stateNameHash;
            m_normalizedTime = 0f;
        }

        public void Rebind()
        {
            m_normalizedTime = 0f;
        }

        /// <summary>
        /// The value is only stored and no transition follows from it, unlike Unity, where
        /// parameters drive the state machine's transitions.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        internal void Advance(float deltaTime)
        {
            if (length > 0f)
                m_normalizedTime += deltaTime * speed / length;
        }

        internal override void AfterCopy()
        {
            m_bools = new Dictionary<string, bool>(m_bools);
            m_normalizedTime = 0f;
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    public sealed class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    public sealed class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public sealed class ParticleSystem : Component
    {
        // Nothing is drawn: playing and stopping change nothing.
        public void Play(bool withChildren)
        {
        }

        public void Stop(bool withChildren)
        {
        }
    }

    // No sound device: it only keeps what plays. A clip plays from its start time for its length,
    // or until stopped when it loops.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NoCopy] private bool m_playing;
        [NoCopy] private float m_start;
        [NoCopy] private List<float> m_oneShotEnds = new List<float>();

        public bool isPlaying
        {
            get
            {
                if (m_oneShotEnds.Exists(e => Time.time < e))
                    return true;
                if (!m_playing || (object)clip == null)
                    return false;
                return loop || Time.time < m_start + clip.length;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            m_playing = true;
            m_start = Time.time + delay;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if ((object)clip != null)
                m_oneShotEnds.Add(Time.time + clip.length);
        }

        public void Stop()
        {
            m_playing = false;
            m_oneShotEnds.Clear();
        }
    }
}
