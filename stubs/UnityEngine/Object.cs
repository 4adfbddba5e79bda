// A plain stand-in for the Unity engine: objects, components and the messages Unity sends them,
// with only the members that this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool la = a, lb = b; return la == lb && (!la || ReferenceEquals(a, b)); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>Clones the object with its components, their field values copied as a prefab's serialized values are.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject go = new GameObject(original.name + "(Clone)") { tag = original.tag };
            go.activeSelf = original.activeSelf;
            go.transform.position = position;
            go.transform.rotation = rotation;
            // Only this object's own components are cloned; child objects are not, while Unity's
            // Instantiate clones the whole hierarchy.
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                go.Attach(c.Copy());
            }
            Host.Wake();
            return go;
        }

        /// <summary>Components on active loaded GameObjects, in creation order, disabled ones included.</summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component =>
            Host.loaded.Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.loaded.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                Host.Wake();
            }
            else
            {
                components.OfType<MonoBehaviour>().ToList().ForEach(m => m.StopAllCoroutines());
            }
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Host.Wake();
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        /// <summary>
        /// The copy is shallow: lists and other reference fields stay shared with the original, and
        /// private fields that are not serialized are copied too, while Unity's Instantiate gives
        /// the clone its own deserialized values and leaves those private fields at their defaults.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set
            {
                // The shortest turn of up onto the value: (up x v, 1 + up . v), normalized.
                Vector3 v = value.normalized;
                float norm = Mathf.Sqrt(2f + 2f * v.y);
                rotation = norm < 1e-5f ? new Quaternion(1, 0, 0, 0) : new Quaternion(v.z / norm, 0, -v.x / norm, (1f + v.y) / norm);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine { public IEnumerator routine; public int frame; public float until; }

        List<Routine> routines = new List<Routine>();
        internal bool awoken, started;

        /// <summary>Runs the routine at once up to its first yield; the host resumes it each frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { routine = routine };
            routines.Add(r);
            Advance(r);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        internal void Resume()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && Host.frame > r.frame && Time.time >= r.until)
                {
                    Advance(r);
                }
            }
        }

        void Advance(Routine r)
        {
            if (!r.routine.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = Host.frame;
            r.until = Time.time + (r.routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }

        /// <summary>Calls the message of this name, whatever its access, as Unity does.</summary>
        internal void Send(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(this, null);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.routines = new List<Routine>();
            return copy;
        }
    }
}
