// Stand-in for Unity's object model (no Unity here): objects that compare to null once destroyed,
// game objects with components and a transform hierarchy, and the MonoBehaviour base of scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Only a game object can be cloned here, because original is cast to GameObject. Unity
        /// also accepts a component, clones its game object and returns the matching component;
        /// this stub throws InvalidCastException instead.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = Engine.Copy((GameObject)original, null);
                clone.name += "(Clone)";
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            });
            return clone;
        }

        /// <summary>Removes the object at the end of the frame that is <paramref name="t"/> seconds away.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Engine.doomed.Add((obj, Time.now + t));
        }

        /// <summary>
        /// A component passed here throws InvalidCastException. Unity instead applies
        /// DontDestroyOnLoad to that component's game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Any string can be assigned here, unlike Unity, which throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (Engine.building == 0 && activeInHierarchy && c is Behaviour b) Engine.Wake(b);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var live = Engine.Tree(this).Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (Engine.building > 0) return;
            if (value) Engine.Enable(Engine.Tree(this));
            else live.ForEach(Engine.Disable);
        }

        /// <summary>Finds an active object by name, or by a path from a root such as "Canvas/BackButton".</summary>
        public static GameObject Find(string name)
        {
            int cut = name.IndexOf('/');
            if (cut < 0) return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var root = Engine.objects.FirstOrDefault(g => g.transform.parent is null && g.name == name[..cut] && g.activeInHierarchy);
            var found = root?.transform.Find(name[(cut + 1)..]);
            return found && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Engine.coroutines.Where(c => c.owner == this && c.routine == routine)) co.dead = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        Vector3 lossyScale => parentTransform is null ? localScale : Scale(parentTransform.lossyScale, localScale, false);
        static Vector3 Scale(Vector3 a, Vector3 b, bool divide) =>
            divide ? new Vector3(a.x / b.x, a.y / b.y, a.z / b.z) : new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * Scale(parentTransform.lossyScale, localPosition, false);
            set => localPosition = parentTransform is null ? value : Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.lossyScale, true);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Finds a child, active or not, by name or by a path such as "HPCanvas/HpSlider".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) is null) return null;
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>Turns forward at the target with world up kept up (no roll).</summary>
        public void LookAt(Vector3 worldPosition)
        {
            var f = (worldPosition - position).normalized;
            if (f.magnitude == 0) return;
            rotation = Quaternion.Euler(-MathF.Asin(f.y) * 180 / MathF.PI, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
        }
    }
}
