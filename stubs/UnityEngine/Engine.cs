// Part of the Unity engine stand-in: the player's inner workings (object lists, life cycle, frame loop, scenes, blank content, copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const int AssetScene = -1, DontDestroyScene = 0;
        internal static int ActiveScene = 1;
        internal static string ActiveSceneName = string.Empty;
        internal static bool QuitRequested;
        internal static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>();
        // Scene name, object name, script: a scene object under "UI Root" that carries a script.
        internal static readonly List<Tuple<string, string, Type>> SceneObjects = new List<Tuple<string, string, Type>>();
        internal static readonly Dictionary<string, int> ListLengths = new Dictionary<string, int>();
        // Prefab name, script: a child of the prefab that carries a script of its own.
        internal static readonly List<Tuple<string, Type>> PrefabParts = new List<Tuple<string, Type>>();
        // Prefab name, component: one more component that the prefab itself carries.
        internal static readonly List<Tuple<string, Type>> PrefabComponents = new List<Tuple<string, Type>>();

        static int sNextScene = 1;
        static string sPendingScene;
        static float sFixedTime;
        static readonly List<GameObject> sRoots = new List<GameObject>();
        static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<Invocation> sInvokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Object> sResources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Type> sScriptTypes = new Dictionary<string, Type>();
        static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at, rate;
        }

        internal static void Reset()
        {
            foreach (GameObject go in sRoots.ToArray())
                foreach (GameObject g in Tree(go))
                {
                    g.mDestroyed = true;
                    g.mComponents.ForEach(c => c.mDestroyed = true);
                }
            foreach (Object o in sResources.Values)
                o.mDestroyed = true;
            sRoots.Clear(); sBehaviours.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sDestroys.Clear();
            sResources.Clear(); sScriptTypes.Clear(); Scenes.Clear(); SceneObjects.Clear(); ListLengths.Clear(); PrefabParts.Clear(); PrefabComponents.Clear();
            sPendingScene = null; ActiveSceneName = string.Empty; ActiveScene = ++sNextScene;
            QuitRequested = false; sFixedTime = 0f;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
        }

        // ---- object lists ----

        internal static void AddRoot(GameObject go)
        {
            if (!sRoots.Contains(go))
                sRoots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            sRoots.Remove(go);
        }

        internal static void SetScene(GameObject go, int scene)
        {
            foreach (GameObject g in Tree(go))
                g.mScene = scene;
        }

        // The object and all below it, parents first.
        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.mTransform.mChildren.ToArray())
                foreach (GameObject g in Tree(c.mGameObject))
                    yield return g;
        }

        // Every object of the loaded scene and of DontDestroyOnLoad, parents first.
        internal static IEnumerable<GameObject> LoadedObjects()
        {
            return sRoots.Where(r => r.mScene == ActiveScene || r.mScene == DontDestroyScene).ToArray().SelectMany(Tree);
        }

        internal static IEnumerable<GameObject> DontDestroyObjects()
        {
            return sRoots.Where(r => r.mScene == DontDestroyScene).ToArray().SelectMany(Tree);
        }

        internal static IEnumerable<Object> LiveComponents(Type type, bool includeInactive = false)
        {
            foreach (GameObject go in LoadedObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component c in go.mComponents.ToArray())
                    if (type.IsInstanceOfType(c) && !c.mDestroyed)
                        yield return c;
            }
        }

        internal static string PathOf(GameObject go)
        {
            Transform p = go.mTransform.mParent;
            return p == null ? go.name : PathOf(p.mGameObject) + "/" + go.name;
        }

        // ---- finding and blank content ----

        static bool Matches(GameObject go, string[] parts, int count, bool rooted, bool activeOnly)
        {
            if (activeOnly && !go.activeInHierarchy)
                return false;
            Transform t = go.mTransform;
            for (int i = count - 1; i >= 0; i--, t = t.mParent)
                if (t == null || t.name != parts[i])
                    return false;
            return !rooted || t == null;
        }

        // An object made up for an earlier lookup that found nothing gives way to one the code
        // named so since (where Unity's earlier lookup gave null, the later one finds that object).
        internal static readonly HashSet<string> sRenamed = new HashSet<string>();

        static GameObject FindExisting(string[] parts, int count, bool rooted, bool activeOnly)
        {
            GameObject madeUp = null;
            foreach (GameObject go in LoadedObjects())
                if (Matches(go, parts, count, rooted, activeOnly))
                {
                    if (!go.mMadeUp || !sRenamed.Contains(parts[count - 1]))
                        return go;
                    madeUp = madeUp ?? go;
                }
            return madeUp;
        }

        internal static GameObject FindObject(string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.TrimStart('/').Split('/');
            GameObject found = FindExisting(parts, parts.Length, rooted, true);
            if (found != null || FindExisting(parts, parts.Length, rooted, false) != null)
                return found;
            // Unity's lookup by path gives null when nothing matches, but this stub builds such a
            // path. It starts from the deepest active prefix that exists, or from the active
            // scene's "UI Root" when no prefix exists, and turns each missing name into a blank
            // child marked as made up. For "A/B/C" where only "A/B" is present, k stops at 2 and
            // one child "C" is made under B. A path that matches only inactive objects still gives
            // null.
            int k = parts.Length - 1;
            for (; k > 0; k--)
                if ((found = FindExisting(parts, k, rooted, true)) != null)
                    break;
            Transform parent = found?.mTransform;
            if (parent == null && parts[0] != "UI Root")
                parent = sRoots.FirstOrDefault(r => r.mScene == ActiveScene && r.name == "UI Root")?.mTransform;
            for (int i = k; i < parts.Length; i++)
            {
                parent = MakeBlank(parts[i], parent).mTransform;
                parent.mGameObject.mMadeUp = true;
            }
            return parent.mGameObject;
        }

        internal static GameObject MakeBlank(string name, Transform parent)
        {
            GameObject go = new GameObject(name, parent != null ? parent.mGameObject.mScene : ActiveScene, true);
            if (parent != null)
                Attach(go, parent);
            go.mCopy = parent != null && parent.mGameObject.mCopy;
            return go;
        }

        static void Attach(GameObject go, Transform parent)
        {
            sRoots.Remove(go);
            go.mTransform.mParent = parent;
            parent.mChildren.Add(go.mTransform);
        }

        internal static Component AddBlankComponent(GameObject go, Type type)
        {
            Component c = AddComponent(go, type, true);
            // A scene object's script asked for after the scene has started stands for one that
            // was there from the start: it has started too.
            if (c is MonoBehaviour mb && !go.mCopy && !sLoading && Running(mb) && !mb.mStarted)
            {
                mb.mStarted = true;
                if (CallMessage(mb, "Start") is IEnumerator routine)
                    StartCoroutine(mb, routine);
            }
            return c;
        }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType);
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            Type e = ElementType(t);
            if (e != null)
                return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(e) == null && IsSerializableType(e);
            if (t.Assembly == typeof(Object).Assembly)
                return t.IsValueType;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition && t.Assembly != typeof(object).Assembly
                && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsObjectType(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
        }

        // Fills the null serialized fields of a scene script or a prefab part: objects with blank
        // children named after the field, strings with "", lists and arrays with the length that
        // the scene table gives ("Class.field" or "field", else as they are), serializable classes
        // with new ones, as Unity's loading of scene data leaves none of them null.
        static void FillBlanks(Component c, int depth)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    // An object field hidden from the inspector is never wired there: it stays null.
                    if (!IsSerialized(f) || IsObjectType(f.FieldType) && f.IsDefined(typeof(HideInInspector), true))
                        continue;
                    object v = f.GetValue(c);
                    object nv = BlankValue(f.FieldType, f.Name, v, c, depth);
                    if (!ReferenceEquals(v, nv))
                        f.SetValue(c, nv);
                }
        }

        static object BlankValue(Type type, string name, object v, Component owner, int depth)
        {
            if (IsObjectType(type))
            {
                if ((v as Object) != null)
                    return v;
                // A scene's own script (on its "UI Root") is no part of another object: such a
                // field is set by the code, never filled with a second running copy of the scene.
                if (Scenes.Values.Any(scripts => scripts.Contains(type)))
                    return v;
                // A script's field of a game script that a parent carries points back at it (a
                // panel's part at its panel).
                if (type.Assembly == owner.GetType().Assembly)
                    for (Transform t = owner.mGameObject.mTransform.mParent; t != null; t = t.mParent)
                    {
                        Component up = t.mGameObject.mComponents.FirstOrDefault(x => type.IsInstanceOfType(x) && !x.mDestroyed);
                        if (up != null)
                            return up;
                    }
                GameObject go = MakeBlank(name, owner.mGameObject.mTransform);
                // A made-up script has its own fields filled only while depth is below 3. A chain
                // of scripts whose fields ask for new scripts therefore ends at depth 4, where the
                // new script keeps its null fields.
                return type == typeof(GameObject) ? go : type == typeof(Transform) ? go.mTransform : (object)AddComponent(go, type, depth < 3, depth + 1);
            }
            if (type == typeof(string))
                return v ?? string.Empty;
            Type e = ElementType(type);
            if (e != null)
            {
                int len;
                if (!ListLengths.TryGetValue(owner.GetType().Name + "." + name, out len) && !ListLengths.TryGetValue(name, out len))
                    len = v == null ? 0 : ((IList)v).Count;
                IList list = type.IsArray ? Array.CreateInstance(e, len) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < len; i++)
                {
                    object old = v != null && i < ((IList)v).Count ? ((IList)v)[i] : null;
                    object item = e.IsValueType ? old ?? Activator.CreateInstance(e) : BlankValue(e, name + i, old, owner, depth);
                    if (type.IsArray)
                        list[i] = item;
                    else
                        list.Add(item);
                }
                return list;
            }
            if (v == null && type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return v;
        }

        internal static Object LoadResource(string path, Type type)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            bool prefab = type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = prefab ? path : path + "|" + type.FullName;
            Object res;
            // Unity's resource loading gives null for a path with no asset, but here every path
            // yields an object. It is made up on the first request and cached under the path, with
            // the type name added for kinds other than prefabs, so later loads return that same
            // object. A prefab carries the script named like the path's last part, if one exists,
            // plus the components and parts that the prefab tables list for that name.
            if (!sResources.TryGetValue(key, out res))
            {
                if (prefab)
                {
                    GameObject go = new GameObject(last, AssetScene, true);
                    Type script = ScriptType(last);
                    if (script != null)
                        AddComponent(go, script, true);
                    foreach (Tuple<string, Type> c in PrefabComponents.Where(x => x.Item1 == last))
                        AddComponent(go, c.Item2, true);
                    foreach (Tuple<string, Type> part in PrefabParts.Where(x => x.Item1 == last))
                        AddComponent(MakeBlank(part.Item2.Name, go.mTransform), part.Item2, true);
                    res = go;
                }
                else
                {
                    res = type == typeof(Texture) || type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type, true);
                    res.name = last;
                }
                sResources[key] = res;
            }
            if (type != null && typeof(Component).IsAssignableFrom(type))
                return ((GameObject)res).GetComponent(type);
            return res;
        }

        // The MonoBehaviour class of that name in the loaded assemblies, if there is one.
        internal static Type ScriptType(string name)
        {
            Type t;
            if (!sScriptTypes.TryGetValue(name, out t))
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.IsDynamic)
                        continue;
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => x.Name == name && typeof(MonoBehaviour).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition);
                    if (t != null)
                        break;
                }
                sScriptTypes[name] = t;
            }
            return t;
        }

        // ---- components and life cycle ----

        internal static Component AddComponent(GameObject go, Type type, bool blank, int depth = 0)
        {
            if (go.mDestroyed || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                return null;
            if (type == typeof(Transform))
                return go.mTransform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = go;
            go.mComponents.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                sBehaviours.Add(mb);
            if (blank)
                FillBlanks(c, depth);
            if (go.activeInHierarchy && go.mScene != AssetScene)
                Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.mDestroyed)
                return;
            if (!mb.mAwoken)
            {
                mb.mAwoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.mOnEnableCalled && !mb.mDestroyed && mb.mGameObject.activeInHierarchy)
            {
                mb.mOnEnableCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.mOnEnableCalled)
                return;
            mb.mOnEnableCalled = false;
            CallMessage(mb, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.mScene == AssetScene)
                return;
            foreach (GameObject g in Tree(go).ToArray())
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (nowActive && g.activeInHierarchy)
                        Wake(c);
                    else if (!nowActive && c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        StopCoroutines(mb, null);
                    }
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.mAwoken || mb.mDestroyed || !mb.mGameObject.activeInHierarchy)
                return;
            if (mb.enabled)
                Wake(mb);
            else
                Disable(mb);
        }

        static bool Running(MonoBehaviour mb)
        {
            return !mb.mDestroyed && mb.mAwoken && mb.enabled && mb.mGameObject.mScene != AssetScene && mb.mGameObject.activeInHierarchy;
        }

        // The method of that name on the most derived class, public or not; frame messages take
        // no argument, SendMessage may take one.
        static MethodInfo FindMethod(Type type, string name)
        {
            MethodInfo m;
            if (!sMethods.TryGetValue((type, name), out m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(Fields).Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                sMethods[(type, name)] = m;
            }
            return m;
        }

        internal static object CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0)
                return null;
            return Call(mb, m, null);
        }

        static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // Runs host code the way a tap runs inside a frame: an exception is logged, and the
        // destroys and a scene load that it asks for happen at its end.
        internal static void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            EndOfFrame();
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
        {
            bool found = false;
            if (go.activeInHierarchy)
                foreach (MonoBehaviour mb in go.mComponents.OfType<MonoBehaviour>().ToArray())
                {
                    MethodInfo m = FindMethod(mb.GetType(), name);
                    if (m == null)
                        continue;
                    found = true;
                    Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                }
            if (!found)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- destroying ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject ?? (obj as Component)?.mGameObject;
            if (go != null && go.mScene == AssetScene)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            // An object that is neither a GameObject nor a Component is marked destroyed at once,
            // and the delay is ignored. Unity waits at least until after the current frame's
            // updates and honours the delay.
            if (go == null)
                obj.mDestroyed = true;
            else
                sDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go == null && comp == null)
            {
                obj.mDestroyed = true;
                return;
            }
            // Destroying a Transform here destroys its whole GameObject. Unity refuses that call
            // with an error and destroys nothing.
            if (comp is Transform)
                go = comp.mGameObject;
            if (go != null)
            {
                GameObject[] tree = Tree(go).ToArray();
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.mComponents.OfType<MonoBehaviour>().ToArray())
                        Disable(mb);
                foreach (GameObject g in tree)
                    foreach (Component c in g.mComponents.ToArray())
                        DestroyComponent(c);
                foreach (GameObject g in tree)
                    g.mDestroyed = true;
                if (go.mTransform.mParent != null)
                    go.mTransform.mParent.mChildren.Remove(go.mTransform);
                sRoots.Remove(go);
            }
            else
            {
                if (comp is MonoBehaviour mb)
                    Disable(mb);
                DestroyComponent(comp);
                comp.mGameObject.mComponents.Remove(comp);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.mDestroyed)
                return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, null);
                sInvokes.RemoveAll(i => i.owner == mb);
                if (mb.mAwoken)
                    CallMessage(mb, "OnDestroy");
                sBehaviours.Remove(mb);
            }
            c.mDestroyed = true;
        }

        // ---- copies ----

        internal static Object Clone(Object original, Transform parent, Action<Transform> place = null)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.mGameObject;
            if (src == null)
            {
                // The copy is a shallow field-by-field copy that keeps the original's name. Unity
                // names its copy of such an object with "(Clone)" added.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            int scene = parent != null ? parent.mGameObject.mScene : ActiveScene;
            GameObject root = CopyTree(src, map, scene);
            root.name = src.name + "(Clone)";
            root.mActiveSelf = false;
            foreach (KeyValuePair<object, object> p in map.ToArray())
                if (p.Key is Component)
                    CopyFields(p.Key, p.Value, map, 0);
            if (parent != null)
            {
                sRoots.Remove(root);
                root.mTransform.mParent = parent;
                parent.mChildren.Add(root.mTransform);
            }
            place?.Invoke(root.mTransform);
            root.mActiveSelf = src.mActiveSelf;
            if (root.activeInHierarchy)
                ActiveChanged(root, true);
            return original is Component ? (Object)map[original] : root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, int scene)
        {
            GameObject dst = new GameObject(src.name, scene, src.mBlank);
            dst.mCopy = true;
            dst.mActiveSelf = src.mActiveSelf;
            map[src] = dst;
            map[src.mTransform] = dst.mTransform;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.mGameObject = dst;
                dst.mComponents.Add(n);
                if (n is MonoBehaviour mb)
                    sBehaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in src.mTransform.mChildren)
                Attach(CopyTree(child.mGameObject, map, scene), dst.mTransform);
            return dst;
        }

        // Copies what Unity serializes (the engine's own state and the scripts' serialized
        // fields); a reference into the copied tree points at its copy.
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (engine ? !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && !f.IsStatic : IsSerialized(f))
                        f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            object mapped;
            if (v is Object)
                return map.TryGetValue(v, out mapped) ? mapped : v;
            if (depth > 7)
                return null;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (IsList(t))
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v)
                    n.Add(CloneValue(o, map, depth + 1));
                return n;
            }
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!mb.mGameObject.activeInHierarchy || mb.mDestroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { mOwner = mb, mRoutine = routine };
            co.mStack.Push(routine);
            sCoroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.mDone)
            {
                IEnumerator top = co.mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.mDone)
                    return;
                if (!more)
                {
                    co.mStack.Pop();
                    if (co.mStack.Count == 0)
                        Finish(co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.mStack.Push(nested);
                    continue;
                }
                co.mWait = y;
                co.mFrame = Time.frameCount;
                co.mResumeAt = y is WaitForSeconds w ? Time.time + w.mSeconds : 0f;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.mDone = true;
            sCoroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.mWait;
            if (w is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || Time.frameCount <= co.mFrame)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= co.mResumeAt;
            if (w is Coroutine c)
                return c.mDone;
            if (w is CustomYieldInstruction cy)
                return !cy.keepWaiting;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in sCoroutines.ToArray())
                if (!co.mDone && Ready(co, endOfFrame))
                    Advance(co);
        }

        internal static void StopCoroutines(MonoBehaviour mb, object which)
        {
            foreach (Coroutine co in sCoroutines.ToArray())
                if (co.mOwner == mb && (which == null || which == co || which == co.mRoutine))
                    Finish(co);
        }

        internal static void Invoke(MonoBehaviour mb, string method, float time, float rate)
        {
            sInvokes.Add(new Invocation { owner = mb, method = method, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            sInvokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return sInvokes.Any(i => i.owner == mb && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in sInvokes.ToArray())
            {
                if (!sInvokes.Contains(i) || Time.time < i.at)
                    continue;
                if (i.rate > 0f)
                    i.at += i.rate;
                else
                    sInvokes.Remove(i);
                CallMessage(i.owner, i.method);
            }
        }

        // ---- the frame ----

        static void ForEachRunning(string message)
        {
            foreach (MonoBehaviour mb in sBehaviours.ToArray())
                if (Running(mb) && mb.mStarted && FindMethod(mb.GetType(), message) != null)
                    CallMessage(mb, message);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] pending = sBehaviours.Where(mb => Running(mb) && !mb.mStarted).ToArray();
                if (pending.Length == 0)
                    return;
                foreach (MonoBehaviour mb in pending)
                {
                    if (!Running(mb) || mb.mStarted)
                        continue;
                    mb.mStarted = true;
                    if (CallMessage(mb, "Start") is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            }
        }

        internal static void Frame(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            sFixedTime += Time.deltaTime;
            // Catch-up is capped at 20 fixed steps per frame, and any backlog over one step is
            // then dropped. For example, with a 0.02 s step, a 1 s frame runs 20 FixedUpdates,
            // leaving 0.6 s, of which only 0.02 s is kept. Unity caps catch-up through
            // Time.maximumDeltaTime instead.
            for (int n = 0; sFixedTime >= Time.fixedDeltaTime && n < 20; n++)
            {
                sFixedTime -= Time.fixedDeltaTime;
                Time.sInFixedUpdate = true;
                ForEachRunning("FixedUpdate");
                Time.sInFixedUpdate = false;
            }
            sFixedTime = Math.Min(sFixedTime, Time.fixedDeltaTime);
            ForEachRunning("Update");
            RunInvokes();
            RunCoroutines(false);
            ForEachRunning("LateUpdate");
            RunCoroutines(true);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                KeyValuePair<Object, float>[] due = sDestroys.Where(d => d.Value <= Time.time).ToArray();
                if (due.Length == 0)
                    break;
                foreach (KeyValuePair<Object, float> d in due)
                {
                    sDestroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (sPendingScene != null)
            {
                string name = sPendingScene;
                sPendingScene = null;
                LoadSceneNow(name);
            }
        }

        // ---- scenes ----

        internal static void LoadScene(string name)
        {
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            sPendingScene = name;
        }

        // Drops the objects of the old scene (not those kept by DontDestroyOnLoad) and builds the
        // new one: a root "UI Root" carrying the scene's scripts, woken together.
        internal static void LoadSceneNow(string name)
        {
            for (int pass = 0; pass < 10 && sRoots.Any(r => r.mScene == ActiveScene); pass++)
                foreach (GameObject go in sRoots.Where(r => r.mScene == ActiveScene).ToArray())
                    DestroyNow(go);
            ActiveScene = ++sNextScene;
            ActiveSceneName = name;
            GameObject root = new GameObject("UI Root", ActiveScene, true);
            root.mActiveSelf = false;
            foreach (Type t in Scenes[name])
                AddComponent(root, t, true);
            // Such an object ("A/B": a child of A) is inactive until a script shows it; a root
            // script's field of its name is that object, and so is a field of A's script.
            foreach (Tuple<string, string, Type> o in SceneObjects.Where(o => o.Item1 == name))
            {
                GameObject go = root;
                foreach (string part in o.Item2.Split('/'))
                    go = go.mTransform.mChildren.Select(c => c.mGameObject).FirstOrDefault(g => g.name == part) ?? MakeBlank(part, go.mTransform);
                go.mActiveSelf = false;
                if (!go.mComponents.Any(c => o.Item3.IsInstanceOfType(c)))
                    AddComponent(go, o.Item3, true);
            }
            sLoading = true;
            root.SetActive(true);
            sLoading = false;
        }

        static bool sLoading;
    }
}
