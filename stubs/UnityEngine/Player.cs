// Part of the stand-in for the Unity engine: the scene, its messages, the frame loop and the text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does for a host or a test (not Unity API): runs frames, presses keys,
    /// starts a fresh scene and prints the screen as text.
    /// </summary>
    public static class Player
    {
        /// <summary>The destination of the main camera's OnRenderImage effects.</summary>
        public static RenderTexture display = new RenderTexture(1920, 1080, 0);

        /// <summary>Runs n frames of 1/60 s: pending Starts, Update, coroutines, LateUpdate, OnRenderImage.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                // Each frame moves game time on by exactly 1/60 s, whatever the real clock does;
                // in Unity the frame time follows the real clock and varies from frame to frame.
                Time.Advance(1f / 60f);
                Input._down = Input._pressed;
                Input._pressed = new HashSet<KeyCode>();
                foreach (MonoBehaviour mb in Scene.Behaviours().Where(b => !b._started))
                {
                    if (mb._onEnabled && !mb._started)
                    {
                        mb._started = true;
                        Scene.Send(mb, "Start");
                    }
                }
                Scene.SendAll("Update");
                foreach (Coroutine c in Scene.coroutines.ToList())
                {
                    if (c.owner._destroyed || !c.owner.gameObject.activeInHierarchy)
                    {
                        Scene.coroutines.Remove(c);
                    }
                    else if (c.frame < Time.frameCount)
                    {
                        c.Step();
                        if (c.done)
                        {
                            Scene.coroutines.Remove(c);
                        }
                    }
                }
                Scene.SendAll("LateUpdate");
                RenderImage();
                Input._down.Clear();
            }
        }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input._pressed.Add(key);
        }

        /// <summary>Destroys all objects and resets time scale, audio pause and keys.</summary>
        public static void NewScene()
        {
            // Every root object is destroyed, even one that Unity would keep across a scene load
            // because it was marked with DontDestroyOnLoad.
            foreach (GameObject go in Scene.objects.Where(o => o.transform.parent == null).ToList())
            {
                Object.Destroy(go);
            }
            Scene.coroutines.Clear();
            // A new scene resets Time.timeScale to 1 and turns audio pause off. Loading a scene in
            // Unity leaves both values as they were, so code that counts on this reset works here
            // but not in the player.
            Time.timeScale = 1f;
            AudioListener.pause = false;
            Input._pressed.Clear();
        }

        /// <summary>One line per active object, indented two spaces per level, with what it shows.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in Scene.objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
            {
                Print(sb, go, 0);
            }
            return sb.ToString();
        }

        private static void Print(StringBuilder sb, GameObject go, int depth)
        {
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            foreach (Component c in go._components.ToList())
            {
                string shown = Shows(c);
                if (!string.IsNullOrEmpty(shown))
                {
                    sb.Append(' ').Append(shown);
                }
            }
            sb.Append('\n');
            foreach (Transform child in go.transform._children.Where(t => t.gameObject.activeSelf).ToList())
            {
                Print(sb, child.gameObject, depth + 1);
            }
        }

        private static string Shows(Component c)
        {
            if (c is Behaviour && !((Behaviour)c).enabled)
            {
                return null;
            }
            List<string> parts = new List<string>();
            string text = c is UI.Text ? ((UI.Text)c).text : c is TMPro.TMP_Text ? ((TMPro.TMP_Text)c).text : c is TextMesh ? ((TextMesh)c).text : null;
            if (text != null)
            {
                parts.Add("\"" + Visible(text) + "\"");
            }
            if (c is UI.Graphic)
            {
                parts.Add(((UI.Graphic)c).color.Hex());
            }
            if (c is CanvasGroup)
            {
                parts.Add("alpha=" + ((CanvasGroup)c).alpha.ToString("0.##", CultureInfo.InvariantCulture));
            }
            if (c is UI.Button)
            {
                parts.Add(((UI.Button)c).interactable ? "interactable" : "not interactable");
            }
            MethodInfo screenText = c.GetType().GetMethod("ScreenText", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (screenText != null && screenText.ReturnType == typeof(string))
            {
                parts.Add((string)Scene.Call(c, screenText, new object[0]));
            }
            return string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p)));
        }

        /// <summary>The text as drawn: rich-text tags dropped, line breaks as spaces.</summary>
        internal static string Visible(string text)
        {
            // Every span from < to > is removed, whether or not it is a real tag: "1 <2 and 3> 4"
            // shows as "1  4". Unity and TextMesh Pro draw unknown tags as plain text. Only
            // whitespace around a line break collapses to one space; other double spaces stay.
            return Regex.Replace(Regex.Replace(text, "<[^>]*>", ""), @"\s*\n\s*", " ").Trim();
        }

        private static void RenderImage()
        {
            Camera camera = Camera._main;
            if (camera == null || !camera.enabled || !camera.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour mb in camera.gameObject._components.OfType<MonoBehaviour>().Where(mb => mb._onEnabled).ToList())
            {
                // The source passed to OnRenderImage is a new blank texture on each frame, not the
                // camera's rendered picture, so an effect can only be checked through what it
                // blits into display.
                Scene.Send(mb, "OnRenderImage", new RenderTexture(1920, 1080, 0), display);
            }
        }
    }

    /// <summary>The loaded scene: its objects, messages, activation and destruction.</summary>
    internal static class Scene
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static List<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(o => o._components.OfType<MonoBehaviour>()).ToList();
        }

        public static void SendAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb._onEnabled && mb._started)
                {
                    Send(mb, message);
                }
            }
        }

        /// <summary>Creates an object (under parent) with the components; wires them, then wakes them.</summary>
        public static GameObject Build(string name, List<Type> types, Transform parent)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            List<Component> added = types.Select(t => Attach(go, t)).ToList();
            foreach (Component c in added)
            {
                Wiring.Wire(c);
            }
            foreach (Component c in added)
            {
                Activate(c);
            }
            return go;
        }

        /// <summary>Adds the component without messages; the transform (a RectTransform on every object) is not added again.</summary>
        public static Component Attach(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(required.m_Type0) == null)
                {
                    go.AddComponent(required.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            return c;
        }

        /// <summary>Awake once, then OnEnable, when the object is active (and the behaviour enabled).</summary>
        public static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (mb._enabled && !mb._onEnabled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        public static void Deactivate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb._onEnabled)
            {
                mb._onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        public static void ActiveChanged(GameObject go, bool was)
        {
            if (go.activeInHierarchy != was)
            {
                Propagate(go, !was);
            }
        }

        private static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go._components.ToList())
            {
                if (active)
                {
                    Activate(c);
                }
                else
                {
                    Deactivate(c);
                }
            }
            foreach (Transform child in go.transform._children.ToList())
            {
                if (child.gameObject._activeSelf)
                {
                    Propagate(child.gameObject, active);
                }
            }
        }

        public static void DestroyObject(GameObject go)
        {
            foreach (Transform child in go.transform._children.ToList())
            {
                DestroyObject(child.gameObject);
            }
            foreach (Component c in go._components.Skip(1).ToList())
            {
                DestroyComponent(c);
            }
            if (go.transform._parent != null)
            {
                go.transform._parent._children.Remove(go.transform);
            }
            objects.Remove(go);
            go._destroyed = true;
            go.transform._destroyed = true;
        }

        public static void DestroyComponent(Component c)
        {
            Deactivate(c);
            if (c is MonoBehaviour && ((MonoBehaviour)c)._awoken)
            {
                Send(c, "OnDestroy");
            }
            c.gameObject._components.Remove(c);
            coroutines.RemoveAll(r => r.owner == c);
            c._destroyed = true;
        }

        /// <summary>Calls a message by name at any access level on the most derived declaration; a returned IEnumerator runs as a coroutine.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), message, args.Length);
            if (m != null)
            {
                object result = Call(c, m, args);
                // Any message that returns an IEnumerator starts a coroutine here, Awake and
                // Update included; Unity runs only Start and a few event messages as coroutines.
                if (result is IEnumerator && c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
                }
            }
        }

        /// <summary>Invokes; an exception is logged and the game goes on, as in Unity.</summary>
        public static object Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public static MethodInfo Find(Type type, string name, int parameterCount)
        {
            (Type, string, int) key = (type, name, parameterCount);
            MethodInfo found;
            if (!_methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                }
                _methods[key] = found;
            }
            return found;
        }
    }
}
