// Stand-in for the Unity engine: the player loop, lifecycle messages, Instantiate, Destroy, scenes and
// Resources. The host (the start and the tests) registers scene builders and prefabs here and drives frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameSeconds = 1f / 60f;
        public static event Action<string> SceneLoaded;
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static int buildDepth, assetDepth;
        static string pendingScene;
        internal static string activeScene = "";
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; public bool cancelled; }
        static List<InvokeEntry> invokes = new List<InvokeEntry>();
        class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float resumeAt; public Coroutine handle = new Coroutine(); }
        static List<Routine> routines = new List<Routine>();
        class Doomed { public Object target; public float time; }
        static List<Doomed> doomed = new List<Doomed>();
        static float fixedAccumulator;
        static bool inFixedUpdate;

        // ---- host API ----
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; assets.Remove(path); }

        /// <summary>Forgets every object, invoke, coroutine, preference and time value; registrations stay.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            pendingAwake = new List<MonoBehaviour>();
            invokes = new List<InvokeEntry>();
            routines = new List<Routine>();
            doomed = new List<Doomed>();
            loads.Clear();
            assets.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            buildDepth = assetDepth = 0;
            pendingScene = null;
            activeScene = "";
            fixedAccumulator = 0;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            AudioListener.pause = false;
            AudioListener.volume = 1;
            GUI.pressedButton = null;
        }

        /// <summary>Loads a scene at once, as the engine does for the first scene.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
            activeScene = name;
            // SceneLoaded fires before the scene's builder runs, so listeners find none of its
            // objects yet. Unity's SceneManager.sceneLoaded comes after the new scene's Awake and
            // OnEnable.
            if (SceneLoaded != null) SceneLoaded(name);
            Build(scenes[name]);
        }

        /// <summary>Runs the builder with Awake and OnEnable held back until every object and field is set.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth == 0) FlushAwake();
        }

        public static void RunSeconds(float seconds)
        {
            // RunSeconds(1) runs Math.Round(1 / (1/60)) = 60 frames and RunSeconds(0.03) runs 2,
            // so a duration is rounded to whole frames.
            int frames = (int)Math.Round(seconds / FrameSeconds);
            for (int i = 0; i < frames; i++) Frame();
        }
        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        public static void Frame()
        {
            // Every frame lasts exactly FrameSeconds (1/60 s, scaled by timeScale) of game time,
            // unlike Unity, where deltaTime is the measured length of the last frame. The 1e-5
            // slack in the time checks below keeps summed float time from firing a wait one frame
            // late.
            Time.BeginFrame(FrameSeconds);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            // With 1/60 s frames and the 0.02 s fixed step, the accumulator reads 0.0167 (no
            // step), then 0.0333, 0.0300, 0.0267, 0.0233 and 0.0200, with one step each; the last
            // step happens only because of the 1e-5 slack. So FixedUpdate runs 5 times in every 6
            // frames, 50 per second as in Unity.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedUpdate = true;
                ForEachBehaviour("FixedUpdate");
                inFixedUpdate = false;
            }
            ForEachBehaviour("Update");
            RunInvokes();
            RunCoroutines();
            ForEachBehaviour("LateUpdate");
            // OnGUI is called once per frame, whereas Unity calls it several times a frame, once
            // per GUI event such as layout and repaint.
            ForEachBehaviour("OnGUI");
            RunLoads();
            RunDestroys();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        /// <summary>Sends OnTriggerEnter or OnTriggerExit to the receiver's scripts, as the physics engine would.</summary>
        public static void Trigger(GameObject receiver, Collider other, bool enter)
        {
            receiver.SendMessage(enter ? "OnTriggerEnter" : "OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
        }

        internal static bool InFixedUpdate { get { return inFixedUpdate; } }
        internal static IEnumerable<GameObject> Live() { return objects.ToArray(); }

        // ---- objects ----
        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) go.isAsset = true;
            else objects.Add(go);
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type.IsInstanceOfType(go.transform)) return go.transform;
                RectTransform rect = new RectTransform();
                Transform old = go.transform;
                rect.localPosition = old.localPosition;
                rect.localRotation = old.localRotation;
                rect.localScale = old.localScale;
                rect.parentField = old.parentField;
                if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rect;
                foreach (Transform child in old.children) { child.parentField = rect; rect.children.Add(child); }
                go.components[go.components.IndexOf(old)] = rect;
                rect.owner = go;
                go.ReplaceTransform(rect);
                return rect;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            SerializedDefaults.Fill(c, 0);
            Attach(go, c);
            if (c is MonoBehaviour mb && !go.isAsset)
            {
                if (buildDepth > 0) { mb.pending = true; pendingAwake.Add(mb); }
                else if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        static void FlushAwake()
        {
            while (pendingAwake.Count > 0)
            {
                List<MonoBehaviour> batch = pendingAwake;
                pendingAwake = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in batch) mb.pending = false;
                foreach (MonoBehaviour mb in batch)
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledField && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.enableSent)
            {
                mb.enableSent = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            bool before = go.activeInHierarchy;
            go.active = value;
            bool after = go.activeInHierarchy;
            if (before == after || go.isAsset) return;
            if (after) ActivateTree(go); else DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.pending && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform)
                if (child.gameObject.active) ActivateTree(child.gameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Sleep(mb);
            foreach (Transform child in go.transform)
                if (child.gameObject.active) DeactivateTree(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.pending || b.owner == null || b.owner.isAsset || !b.owner.activeInHierarchy) return;
            if (mb.enabledField) Wake(mb); else Sleep(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            doomed.Add(new Doomed { target = obj, time = Time.time + delay });
        }

        static void RunDestroys()
        {
            foreach (Doomed d in doomed.ToArray())
            {
                if (d.time > Time.time + 1e-5f) continue;
                doomed.Remove(d);
                if (!d.target.destroyed) DestroyNow(d.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                    c.destroyed = true;
                }
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                go.transform.parentField = null;
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                comp.destroyed = true;
                comp.owner.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            Build(() =>
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            if (source.transform is RectTransform sourceRect)
            {
                RectTransform rect = copy.AddComponent<RectTransform>();
                rect.anchoredPosition = sourceRect.anchoredPosition;
                rect.sizeDelta = sourceRect.sizeDelta;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null) { copy.transform.parentField = parent; parent.children.Add(copy.transform); }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component added = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(copy, added);
                if (added is MonoBehaviour mb) { mb.pending = true; pendingAwake.Add(mb); }
                map[c] = added;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            // Instantiate here copies every instance field of the script's own classes, private
            // and [NonSerialized] ones included, while Unity's Instantiate copies only serialized
            // fields. Fields declared on Behaviour and its bases are skipped, apart from the
            // enabled flag.
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Behaviour)) { ((Behaviour)to).enabledField = ((Behaviour)from).enabledField; break; }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (Copyable(f.FieldType, value)) f.SetValue(to, DeepCopy(value, map));
                }
            }
        }

        static bool Copyable(Type type, object value)
        {
            // A delegate field is copied only when it is null; a non-null delegate is skipped, so
            // the clone keeps whatever value its constructor gave that field.
            if (value == null || typeof(Delegate).IsAssignableFrom(type)) return value == null && !type.IsValueType;
            Type t = value.GetType();
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || value is Object || t.IsArray
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object DeepCopy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return value;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            if (value is Object) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(DeepCopy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in list) copy.Add(DeepCopy(item, map));
                return copy;
            }
            object plain = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[value] = plain;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(plain, DeepCopy(f.GetValue(value), map));
            return plain;
        }

        // ---- messages ----
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, bool anyArity)
        {
            string key = type.FullName + ":" + name + ":" + anyArity;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (m.GetParameters().Length == 0 || (anyArity && m.GetParameters().Length == 1))) { found = m; break; }
            methodCache[key] = found;
            return found;
        }

        static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine && m.Name == "Start") StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                string text = inner.GetType().Name + " in " + mb.GetType().Name + "." + m.Name + ": " + inner.Message;
                Errors.Add(text);
                Console.Error.WriteLine(text + Environment.NewLine + inner.StackTrace);
            }
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, false);
            if (m != null) Run(mb, m, null);
        }

        internal static void CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, true);
            if (m == null) return;
            Run(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
        }

        static void ForEachBehaviour(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabledField && !mb.destroyed && go.activeInHierarchy) Call(mb, name);
            }
        }

        static void RunStarts()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.started && mb.awoken && mb.enabledField && !mb.destroyed && go.activeInHierarchy)
                    {
                        mb.started = true;
                        Call(mb, "Start");
                    }
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in invokes.ToArray())
                if (e.target == target && (method == null || e.method == method)) { e.cancelled = true; invokes.Remove(e); }
        }
        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            foreach (InvokeEntry e in invokes) if (e.target == target && (method == null || e.method == method)) return true;
            return false;
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.cancelled || e.time > Time.time + 1e-5f) continue;
                if (e.target.destroyed) { invokes.Remove(e); continue; }
                if (e.repeat > 0) e.time += e.repeat; else invokes.Remove(e);
                Call(e.target, e.method);
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            Step(r);
            if (!r.handle.done) routines.Add(r);
            return r.handle;
        }
        static void RunCoroutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { r.handle.done = true; routines.Remove(r); continue; }
                if (r.wait is WaitForSeconds && Time.time + 1e-5f < r.resumeAt) continue;
                if (r.wait is AsyncOperation op && !op.isDone) continue;
                if (r.wait is Coroutine c && !c.done) continue;
                // Any other yielded value, null included, resumes here in the next frame's
                // coroutine pass after Update. Unity resumes WaitForEndOfFrame at the end of the
                // same frame and WaitForFixedUpdate after the next FixedUpdate; this loop treats
                // both like null.
                Step(r);
                if (r.handle.done) routines.Remove(r);
            }
        }
        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Errors.Add(e.GetType().Name + " in coroutine of " + r.owner.GetType().Name + ": " + e.Message);
                    Console.Error.WriteLine(e);
                    more = false;
                    r.stack.Clear();
                    break;
                }
                if (!more) { r.stack.Pop(); continue; }
                r.wait = top.Current;
                if (r.wait is IEnumerator nested) { r.stack.Push(nested); r.wait = null; continue; }
                if (r.wait is WaitForSeconds w) r.resumeAt = Time.time + w.seconds;
                return;
            }
            r.handle.done = true;
        }

        // ---- scenes ----
        internal static void RequestScene(string name) { pendingScene = name; }
        internal static AsyncOperation RequestSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            loads.Add(op);
            return op;
        }
        static void RunLoads()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Loading is simulated: progress climbs by 0.1 a frame and stops at 0.9, about
                // nine frames after the request. On later frames the scene loads once
                // allowSceneActivation is true, and only then are progress 1 and isDone set. In
                // Unity, progress follows the real load instead.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.1f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
        }

        // ---- resources ----
        internal static Object LoadResource(string path, Type type)
        {
            Object found;
            if (assets.TryGetValue(path + ":" + type.Name, out found)) return found;
            if (assets.TryGetValue(path, out found) && type.IsInstanceOfType(found)) return found;
            Func<GameObject> builder;
            if (prefabBuilders.TryGetValue(path, out builder) && type.IsAssignableFrom(typeof(GameObject)))
            {
                assetDepth++;
                try { found = builder(); }
                finally { assetDepth--; }
                assets[path] = found;
                return found;
            }
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(ResourcesFolder, path + ext);
                if (File.Exists(file) && type.IsAssignableFrom(typeof(TextAsset)))
                {
                    found = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                    assets[path] = found;
                    return found;
                }
            }
            string last = path.Substring(path.LastIndexOf('/') + 1);
            // A Texture, Texture2D or Sprite request whose last path segment is not empty always
            // succeeds, even if no such file exists. It gives a blank 1×1 texture or an empty
            // Sprite named after that segment, cached per type. Unity's Resources.Load returns
            // null for a missing resource.
            if (last.Length == 0 || !(typeof(Texture).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite))) return null;
            if (type == typeof(Sprite)) found = new Sprite { name = last };
            else found = new Texture2D(1, 1) { name = last };
            assets[path + ":" + type.Name] = found;
            return found;
        }
    }

    static class SerializedDefaults
    {
        /// <summary>Unity's serialized defaults: empty arrays and lists, "" strings, new [Serializable] objects.</summary>
        internal static void Fill(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(EngineHost).Assembly && target is Object) break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft, true);
                        Fill(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
            }
        }
    }
}
