// Stand-in for the Unity engine: the host's entry, the frame loop, messages, coroutines and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Where the screen's lines go; scene builders by build index; set by the host.
        public static TextWriter Out = Console.Out;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static bool Quit { get; internal set; }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static int FrameCount;
        internal static double ScaledTime;
        static bool _building;
        static int? _sceneToLoad;
        static readonly List<GameObject> _toDestroy = new List<GameObject>();
        static readonly List<Routine> _routines = new List<Routine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        class Routine { public MonoBehaviour Owner; public IEnumerator Body; public int Frame; public double Until; }

        // A new run: no scene, the clock at zero, no input, PlayerPrefs read again from the file.
        public static void Reset()
        {
            foreach (var go in Objects.ToArray()) MarkDestroyed(go);
            Objects.Clear();
            _toDestroy.Clear();
            _routines.Clear();
            _sceneToLoad = null;
            Physics2D.Contacts.Clear();
            FrameCount = 0;
            ScaledTime = 0;
            Time.timeScale = 1;
            Time.realtimeSinceStartup = 0;
            Input.Clear();
            PlayerPrefs.Forget();
            Quit = false;
        }

        // Makes a GameObject a prefab: in no scene, no messages, no contacts; its copies are scene objects.
        public static void Asset(GameObject prefab)
        {
            prefab._asset = true;
            Objects.Remove(prefab);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0 && !Quit; i--) Frame();
        }

        public static void Frame()
        {
            FrameCount++;
            // This clock moves 0.02 seconds each frame whatever real time passes, unlike Unity's,
            // which follows the wall clock.
            Time.realtimeSinceStartup += 0.02f;
            ScaledTime += Time.deltaTime;
            foreach (var mb in Behaviours().Where(b => !b._started))
            {
                mb._started = true;
                Call(mb, "Start", null);
            }
            if (Time.timeScale > 0)
            {
                foreach (var mb in Behaviours()) Call(mb, "FixedUpdate", null);
                Physics2D.Step();
            }
            foreach (var mb in Behaviours()) Call(mb, "Update", null);
            foreach (var routine in _routines.ToArray())
                if (routine.Frame < FrameCount && ScaledTime >= routine.Until - 1e-6) Resume(routine);
            Input.Clear();
            foreach (var go in _toDestroy) MarkDestroyed(go);
            _toDestroy.Clear();
            if (_sceneToLoad is int index) Load(index);
        }

        internal static void Print(string line) => Out.WriteLine(line);

        internal static void LoadScene(int index) => _sceneToLoad = index;

        static void Load(int index)
        {
            _sceneToLoad = null;
            foreach (var go in Objects.ToArray()) MarkDestroyed(go);
            Objects.Clear();
            _routines.Clear();
            Physics2D.Contacts.Clear();
            Print("scene " + index);
            if (!Scenes.TryGetValue(index, out var build))
            {
                Debug.LogError("scene " + index + " is not in the build");
                return;
            }
            _building = true;
            build();
            _building = false;
            foreach (var go in Objects.Where(o => o.transform.parent == null).ToArray()) Wake(go);
        }

        // Awake and OnEnable on first activation, OnEnable again on each re-activation.
        internal static void Wake(GameObject go)
        {
            if (_building || !go.activeInHierarchy) return;
            foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb._awoken)
                {
                    mb._awoken = true;
                    Call(mb, "Awake", null);
                }
                if (mb.enabled) Call(mb, "OnEnable", null);
            }
            foreach (var child in go.transform._children.ToArray()) Wake(child.gameObject);
        }

        // A change that a player would see or hear; the scene's first state, as its builder sets it, is not one.
        internal static void Changed(string line)
        {
            if (!_building) Print(line);
        }

        internal static void Show(GameObject go, bool shown) => Changed((shown ? "shown " : "hidden ") + go.name);

        static IEnumerable<MonoBehaviour> Behaviours()
            => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<MonoBehaviour>()).ToArray()
                .Where(mb => mb._awoken && mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy);

        // Sends a message to every script on the object; true when one of them has it.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool found = false;
            foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray())
                found |= Call(mb, name, value);
            return found;
        }

        static bool Call(MonoBehaviour mb, string name, object value)
        {
            var method = Method(mb.GetType(), name, value == null ? 0 : 1);
            if (method == null || mb._destroyed) return false;
            try
            {
                var parameters = method.GetParameters();
                object[] args = value == null ? null : new[] {
                    parameters[0].ParameterType.IsInstanceOfType(value) ? value
                        : Convert.ChangeType(value, parameters[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.LogError(e.InnerException.GetType().Name + " in " + mb.GetType().Name + "." + name + ": " + e.InnerException.Message);
            }
            return true;
        }

        static MethodInfo Method(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (!_methods.TryGetValue(key, out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                _methods[key] = method;
            }
            return method;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
            => Resume(new Routine { Owner = owner, Body = body });

        static void Resume(Routine routine)
        {
            _routines.Remove(routine);
            // A coroutine ends with its object's destruction or deactivation.
            if (routine.Owner._destroyed || !routine.Owner.gameObject.activeInHierarchy || !routine.Body.MoveNext()) return;
            routine.Frame = FrameCount;
            routine.Until = routine.Body.Current is WaitForSeconds wait ? ScaledTime + wait.Seconds : 0;
            _routines.Add(routine);
        }

        internal static void Destroy(Object obj)
        {
            // Only GameObjects are queued; a component passed in is ignored, whereas Unity removes
            // that component from its object.
            if (obj is GameObject go) _toDestroy.Add(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go._destroyed = true;
            foreach (var component in go._components) component._destroyed = true;
            foreach (var child in go.transform._children) MarkDestroyed(child.gameObject);
            Objects.Remove(go);
        }

        // Copies the object with its children and components; fields that point inside the copy point to the copy.
        internal static T Instantiate<T>(T original, Vector3 position) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(source, map);
            copy.name = source.name + "(Clone)";
            var shift = position - source.transform.position;
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                for (var t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Unity copies the serialized fields: public ones, and the engine's own.
                        if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || !(field.IsPublic || t.Assembly == typeof(Object).Assembly)) continue;
                        var value = field.GetValue(pair.Key);
                        if (value is Object o && o != null && map.TryGetValue(o, out var inside)) value = inside;
                        else if (value is Array array) value = array.Clone();
                        field.SetValue(pair.Value, value);
                    }
                if (pair.Value is Transform transform) transform.position += shift;
            }
            copy.transform._angle = 0;
            Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, _active = source._active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source._components.Where(c => !(c is Transform)))
            {
                var twin = (Component)Activator.CreateInstance(component.GetType());
                twin.gameObject = copy;
                copy._components.Add(twin);
                map[component] = twin;
            }
            foreach (var child in source.transform._children)
                Clone(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds times timeScale, unlike Unity, where deltaTime is
        /// the measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float fixedDeltaTime => 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
    }

    /// <summary>
    /// Escape is the only key, unlike Unity's KeyCode, which lists every key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        static readonly HashSet<int> _down = new HashSet<int>(), _up = new HashSet<int>();
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        // The host sets the pointer in screen pixels and presses buttons and keys; each press holds for one frame.
        public static Vector3 mousePosition { get; set; }
        public static void Press(int button) => _down.Add(button);
        public static void Release(int button) => _up.Add(button);
        public static void Key(KeyCode key) => _keys.Add(key);

        public static bool GetMouseButtonDown(int button) => _down.Contains(button);
        public static bool GetMouseButtonUp(int button) => _up.Contains(button);
        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);

        internal static void Clear()
        {
            _down.Clear();
            _up.Clear();
            _keys.Clear();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) => Seconds = seconds;
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Engine.LoadScene(index);

        public static void Quit()
        {
            Engine.Print("quit");
            Engine.Quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogError(object message) => Engine.Print("error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
