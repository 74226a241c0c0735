// Stand-in for the Unity engine (UnityEngine), not the engine: the player loop that the engine
// runs, and the calls a host (the example, a test) makes in the engine's place. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Action>> s_invokes = new List<KeyValuePair<float, Action>>();
        private static readonly List<KeyValuePair<float, Object>> s_destroys = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> s_contacts = new HashSet<(Collider2D, Collider2D)>();

        // The addresses handed to Application.OpenURL.
        public static readonly List<string> OpenedURLs = new List<string>();

        // Starts afresh: no scene, no prefabs, time at zero, the host's settings back to their
        // defaults, and PlayerPrefs read from the given file (none: empty and kept in memory only).
        public static void NewRun(string playerPrefsPath = null)
        {
            UnloadScene();
            foreach (GameObject prefab in s_objects.ToArray())
            {
                Kill(prefab);
            }
            Resources.s_prefabs.Clear();
            PlayerPrefs.Use(playerPrefsPath);
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Input.s_axes.Clear();
            OpenedURLs.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.systemLanguage = SystemLanguage.English;
        }

        // As a change of scene: every object of the scene is destroyed; prefabs and PlayerPrefs stay.
        public static void UnloadScene()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.transform.parent == null && !go.m_prefab)
                    Kill(go);
            }
            s_invokes.Clear();
            s_destroys.Clear();
            s_contacts.Clear();
        }

        // A new object kept out of the scene, registered under name for Resources.Load.
        public static GameObject Prefab(string name, params Type[] components)
        {
            GameObject prefab = new GameObject(name);
            prefab.m_prefab = true;
            Resources.s_prefabs[name] = prefab;
            foreach (Type type in components)
            {
                prefab.AddComponent(type);
            }
            return prefab;
        }

        // A new object under parent, with its components added once it is there.
        public static GameObject Add(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            foreach (Type type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        // Down for the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.s_keysDown.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.s_axes[axisName] = value;
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float t = 0f; t < seconds - 1E-04f; t += deltaTime)
            {
                Frame(deltaTime);
            }
        }

        // One frame: Start where due, FixedUpdate and the physics step, Update, due Invokes, then
        // the deferred Destroys.
        public static void Frame(float deltaTime = 0.02f)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPending();
            // FixedUpdate and the physics step run at most once a frame, with the frame's
            // deltaTime, unlike Unity, which runs them on the fixed timestep, zero or more times a
            // frame, with fixedDeltaTime.
            if (Time.deltaTime > 0f)
            {
                SendToStarted("FixedUpdate");
                StepPhysics(Time.deltaTime);
            }
            StartPending();
            SendToStarted("Update");
            foreach (KeyValuePair<float, Action> invoke in s_invokes.ToArray())
            {
                if (invoke.Key <= Time.time)
                {
                    s_invokes.Remove(invoke);
                    invoke.Value();
                }
            }
            for (int i = 0; i < s_destroys.Count; i++)
            {
                if (s_destroys[i].Key <= Time.time)
                {
                    Object obj = s_destroys[i].Value;
                    s_destroys.RemoveAt(i--);
                    if (obj is GameObject go)
                        Kill(go);
                    else
                        KillComponent((Component)obj);
                }
            }
            Input.s_keysDown.Clear();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component component in go.m_components)
                {
                    if (component is MonoBehaviour behaviour && behaviour.m_enabledCalled)
                        result.Add(behaviour);
                }
            }
            return result;
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.m_started && behaviour.m_enabledCalled && !behaviour.m_destroyed)
                {
                    behaviour.m_started = true;
                    Send(behaviour, "Start", null);
                }
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.m_started && behaviour.m_enabledCalled && !behaviour.m_destroyed)
                    Send(behaviour, message, null);
            }
        }

        private static void StepPhysics(float deltaTime)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null)
                    body.Step(deltaTime);
                Collider2D collider = go.GetComponent<Collider2D>();
                if (collider != null && collider.enabled)
                    colliders.Add(collider);
            }
            HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Vector2.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                        contacts.Add((a, b));
                }
            }
            HashSet<(Collider2D, Collider2D)> previous = s_contacts;
            s_contacts = contacts;
            // No OnCollisionExit2D is sent when a pair stops touching, and pairs report contact
            // with no Rigidbody2D on either object, unlike Unity, which sends the exit message and
            // needs a body on at least one of the two.
            foreach ((Collider2D a, Collider2D b) in contacts)
            {
                string message = previous.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                if (a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    SendAll(a.gameObject, message, new Collision2D { collider = b });
                    SendAll(b.gameObject, message, new Collision2D { collider = a });
                }
            }
        }

        private static void SendAll(GameObject go, string message, object parameter)
        {
            foreach (Component component in go.m_components.ToArray())
            {
                if (component is MonoBehaviour && !component.m_destroyed)
                    Send(component, message, parameter);
            }
        }

        internal static void Broadcast(GameObject go, string message, object parameter)
        {
            if (!go.activeInHierarchy)
                return;
            SendAll(go, message, parameter);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Broadcast(child.gameObject, message, parameter);
            }
        }

        // Calls the method of that name, whatever its access, with the parameter where it takes one.
        internal static void Send(Component component, string message, object parameter)
        {
            Type type = component.GetType();
            string key = type.FullName + "." + message;
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != null && t != typeof(Component); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == message && m.GetParameters().Length <= 1);
                }
                s_methods[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { parameter });
            }
            catch (TargetInvocationException e)
            {
                // The script's exception is rethrown with its original stack trace and ends the
                // frame, unlike Unity, which logs it and goes on with the other scripts.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        // Brings each component's messages in line with its object's activity: Awake once on the
        // first activation, OnEnable and OnDisable on each change.
        internal static void Sync(GameObject go)
        {
            if (go.m_destroyed)
                return;
            foreach (Component component in go.m_components.ToArray())
            {
                SyncComponent(component);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void SyncComponent(Component component)
        {
            if (component.m_destroyed)
                return;
            if (!component.m_awoken && component.gameObject.activeInHierarchy)
            {
                component.m_awoken = true;
                Send(component, "Awake", null);
            }
            Behaviour behaviour = component as Behaviour;
            bool enable = component.gameObject.activeInHierarchy && (behaviour == null || behaviour.m_enabled);
            if (enable != component.m_enabledCalled && component.m_awoken)
            {
                component.m_enabledCalled = enable;
                Send(component, enable ? "OnEnable" : "OnDisable", null);
            }
        }

        // The serializer's part: public strings, arrays, lists and [Serializable] classes are
        // never null.
        internal static void FillSerialized(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
                    continue;
                if (type == typeof(string))
                    field.SetValue(component, string.Empty);
                else if (type.IsArray)
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if ((type.Attributes & TypeAttributes.Serializable) != 0 && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.m_prefab = false;
            Sync(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_prefab = parent == null;
            go.m_active = source.m_active;
            go.tag = source.tag;
            if (source.transform is RectTransform)
                go.AddComponent<RectTransform>();
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component component in source.m_components)
            {
                if (component is Transform || component.m_destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_gameObject = go;
                if (component is Behaviour behaviour)
                    ((Behaviour)copy).m_enabled = behaviour.m_enabled;
                go.m_components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in source.transform.m_children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Public fields are copied; those that point inside the copied object point into the copy.
        private static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in source.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                // A private [SerializeField] field is not among these, so it keeps its default in
                // the copy, unlike Unity's Instantiate, which copies it too.
                field.SetValue(copy, CopyValue(field.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (value is Object obj)
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            if (value is UnityEventBase)
                return Activator.CreateInstance(value.GetType());
            if (value is IList list && (value.GetType().Attributes & TypeAttributes.Serializable) != 0 && !(value is string))
            {
                IList result = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    if (result.Count > i)
                        result[i] = CopyValue(list[i], map);
                    else
                        result.Add(CopyValue(list[i], map));
                }
                return result;
            }
            // Any other object, such as an instance of a [Serializable] class that is not a list,
            // is shared by original and copy, unlike Unity, which gives the copy its own.
            return value;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj)
                s_destroys.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        private static void Kill(GameObject go)
        {
            if (go.m_destroyed)
                return;
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Kill(child.gameObject);
            }
            foreach (Component component in go.m_components.ToArray())
            {
                KillComponent(component);
            }
            go.m_destroyed = true;
            if (go.transform.m_parent != null)
                go.transform.m_parent.m_children.Remove(go.transform);
            s_objects.Remove(go);
        }

        private static void KillComponent(Component component)
        {
            if (component.m_destroyed)
                return;
            if (component.m_enabledCalled)
            {
                component.m_enabledCalled = false;
                Send(component, "OnDisable", null);
            }
            if (component.m_awoken)
                Send(component, "OnDestroy", null);
            component.m_destroyed = true;
            if (!(component is Transform))
                component.m_gameObject.m_components.Remove(component);
        }
    }
}
