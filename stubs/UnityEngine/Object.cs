// Stand-in for the engine's UnityEngine.Object: named objects that can be copied and destroyed. A
// destroyed object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        [NonSerialized] internal bool destroyed;
        static readonly List<(Object target, float due)> pendingDestroys = new List<(Object, float)>();

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>
        /// Copies the GameObject with its children and components under parent. Fields that point
        /// inside the copied hierarchy point at the copies; lists and arrays are copied.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<Object, Object>();
            CreateCopies(original, copies);
            foreach (var pair in copies) CopyFields(pair.Key, pair.Value, copies);
            var copy = (GameObject)copies[original];
            copy.transform.SetParent(parent);
            if (copy.activeInHierarchy) copy.Activate();
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original, null);
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.eulerAngles;
            return copy;
        }

        static void CreateCopies(GameObject original, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name; Unity appends "(Clone)".
            copies[original] = new GameObject(original.name);
            foreach (var component in original.components)
                copies[component] = (Object)Activator.CreateInstance(component.GetType(), true);
            foreach (var child in original.transform.children) CreateCopies(child.gameObject, copies);
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            // Every instance field not marked NonSerialized is copied, private ones included;
            // Unity clones only serialized fields, so there a private field without SerializeField
            // starts at its default.
            for (var type = from.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsDefined(typeof(NonSerializedAttribute))) field.SetValue(to, CopyValue(field.GetValue(from), copies));
        }

        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out var copy)) return copy;
            if (value is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), copies), i);
                return arrayCopy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) listCopy.Add(CopyValue(item, copies));
                return listCopy;
            }
            return value;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            pendingDestroys.Add((obj, Time.time + t));
        }

        internal virtual void DestroyNow()
        {
            // Nothing is called on destroy here; Unity sends OnDisable and OnDestroy to the
            // destroyed behaviours.
            destroyed = true;
        }

        /// <summary>
        /// Destroys what is due; run by the host at the end of each frame.
        /// </summary>
        internal static void DestroyDue()
        {
            foreach (var pending in pendingDestroys.ToArray())
            {
                if (pending.due > Time.time) continue;
                pendingDestroys.Remove(pending);
                if (pending.target != null) pending.target.DestroyNow();
            }
        }

        internal static void ClearDestroys() => pendingDestroys.Clear();
    }
}
