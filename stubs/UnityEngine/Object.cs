/*
 * A stand-in for Unity's engine: objects, game objects, components, behaviours and transforms.
 * Destroyed objects compare equal to null once the frame that destroyed them has ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyPending;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            if (obj && !obj.destroyPending)
            {
                obj.destroyPending = true;
                EngineLoop.toDestroy.Add(obj);
            }
        }

        /// <summary>
        /// Copies a game object with its children and components into the scene; references into
        /// the copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            GameObject root = CopyObjects(original as GameObject, null, copies);
            foreach (var pair in copies)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, copies);
                }
            }
            return root as T;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf || parent == null;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localAngle = source.transform.localAngle;
            copy.transform.SetParentLocal(parent);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    var added = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(added);
                    copies[component] = added;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObjects(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }
                    object value = field.GetValue(from);
                    if (value is IList list && !(value is Array))
                    {
                        var listCopy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            listCopy.Add(Remap(item, copies));
                        }
                        value = listCopy;
                    }
                    field.SetValue(to, Remap(value, copies));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            return value is Object o && copies.TryGetValue(o, out Object copy) ? copy : value;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isPrefab;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool inScene => !destroyed && !(transform.root.gameObject.isPrefab);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T one)
                {
                    found.Add(one);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject
        {
            get => owner;
            internal set => owner = value;
        }

        public Transform transform => owner.transform;

        public string tag => owner.tag;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        /// <summary>Calls the named method of this instance once that much game time has passed.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add(new EngineLoop.Pending(EngineLoop.time + time, EngineLoop.invokeCount++, this, methodName));
        }

        /// <summary>Whether a call of the named method of this instance is waiting to run.</summary>
        public bool IsInvoking(string methodName)
        {
            return EngineLoop.invokes.Exists(call => call.target == this && call.method == methodName);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        [NonSerialized] internal float localAngle;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        internal Transform root => parentTransform == null ? this : parentTransform.root;

        internal Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null)
                {
                    return localScale;
                }
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        internal float angle => localAngle + (parentTransform == null ? 0 : parentTransform.angle);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.ToLocal(value);
        }

        public Vector3 right => Turn(new Vector3(1, 0, 0), angle);
        public Vector3 up => Turn(new Vector3(0, 1, 0), angle);
        public int childCount => children.Count;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Vector3 worldScale = lossyScale;
                float worldAngle = angle;
                SetParentLocal(value);
                Vector3 p = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
                localScale = new Vector3(worldScale.x / p.x, worldScale.y / p.y, worldScale.z / p.z);
                localAngle = worldAngle - (value == null ? 0 : value.angle);
                position = worldPosition;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 axis, float angle)
        {
            localAngle += axis.z * angle;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double radians = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }

        Vector3 ToWorld(Vector3 local)
        {
            Vector3 s = lossyScale;
            return position + Turn(new Vector3(local.x * s.x, local.y * s.y, local.z * s.z), angle);
        }

        Vector3 ToLocal(Vector3 world)
        {
            Vector3 s = lossyScale;
            Vector3 v = Turn(world - position, -angle);
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }
    }
}
