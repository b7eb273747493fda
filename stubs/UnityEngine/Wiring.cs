// Part of the stand-in for the Unity engine. It stands in for the editor's wiring of prefabs and scenes:
// in Unity the references of a component are set in the editor and saved in the prefab or scene;
// here each null serialized reference is filled when the component is added.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Fills each null [SerializeField] or public field of type Component (non-abstract), GameObject,
    /// Material or Font: a component of that type on the same object (or on a component being wired
    /// further up, so references back up the chain do not recurse), else a new child object named
    /// after the field holding a new one, wired the same way. Materials and fonts are new instances.
    /// </summary>
    internal static class Wiring
    {
        private static readonly List<Component> _chain = new List<Component>();

        /// <summary>The prefab's nesting being instantiated: field name to the field whose object holds it.</summary>
        internal static Dictionary<string, string> placements;

        /// <summary>The wired children that the prefab being instantiated saved as inactive.</summary>
        internal static List<string> inactive;

        public static void Wire(Component component)
        {
            _chain.Add(component);
            foreach (FieldInfo field in Fields(component.GetType()).OrderBy(f => placements != null && placements.ContainsValue(f.Name.TrimStart('_')) ? 0 : 1))
            {
                if (field.GetValue(component) == null)
                {
                    object value = Make(component.gameObject, field.FieldType, field.Name.TrimStart('_'));
                    if (value != null)
                    {
                        field.SetValue(component, value);
                    }
                }
            }
            _chain.Remove(component);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static object Make(GameObject owner, Type type, string name)
        {
            if (type == typeof(GameObject))
            {
                return Scene.Build(name, new List<Type>(), owner.transform);
            }
            if (type == typeof(Material))
            {
                return new Material { name = name };
            }
            if (type == typeof(Font))
            {
                return new Font { name = name };
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            Component found = owner.GetComponent(type) ?? _chain.LastOrDefault(c => type.IsInstanceOfType(c));
            Transform parent = owner.transform;
            string holder;
            if (placements != null && placements.TryGetValue(name, out holder))
            {
                parent = parent._children.FirstOrDefault(c => c.gameObject.name == holder) ?? parent;
            }
            if (found != null)
            {
                return found;
            }
            GameObject child = Scene.Build(name, new List<Type> { type }, parent);
            child.SetActive(inactive == null || !inactive.Contains(name));
            return child.GetComponent(type);
        }
    }
}
