// Stand-in for the Unity engine's player loop and scene loading. Not Unity API: only the host
// and the tests call Engine, to register scene builders, run frames and read what was played.
// Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are found by name,
// private and inherited ones too, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class SceneData
        {
            public string name;
        }

        internal static SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad" };

        private static List<GameObject> s_objects = new List<GameObject>();
        private static List<SceneData> s_scenes = new List<SceneData>();
        private static SceneData s_activeScene;
        private static SceneData s_buildingScene;
        private static int s_defer;
        private static List<Object> s_destroyQueue = new List<Object>();
        private static List<Action> s_sceneOps = new List<Action>();
        private static Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        private static Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

        // a scene has been loaded: its name and whether a builder made it
        public static event Action<string, bool> SceneLoaded;

        // an AudioSource played a clip
        public static event Action<AudioSource, AudioClip> SoundPlayed;

        // an exception thrown by a message, as Unity logs it and goes on
        public static List<Exception> Exceptions = new List<Exception>();

        // the keys held from the next frame on, the axes and the pads plugged in
        public static void SetKeys(IEnumerable<KeyCode> keys) { Input.s_next = new HashSet<KeyCode>(keys); }
        public static void SetAxis(string name, float value) { Input.s_axes[name] = value; }
        public static void SetJoysticks(params string[] names) { Input.s_joysticks = names; }
        public static bool QuitRequested { get { return Application.s_quit; } }

        // what a bundle file holds under an asset path
        public static void RegisterAsset(string bundleFile, string assetPath, Object asset)
        {
            string file = System.IO.Path.GetFullPath(bundleFile);
            if (!AssetBundle.s_contents.ContainsKey(file)) AssetBundle.s_contents[file] = new Dictionary<string, Object>();
            AssetBundle.s_contents[file][assetPath] = asset;
        }

        public static void RegisterScene(string name, Action builder) { s_builders[name] = builder; }

        // an object that lives outside every scene, as a prefab asset does: it gets no messages
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            go.m_scene = null;
            return go;
        }

        // every live GameObject that is in a scene, in creation order
        internal static IEnumerable<GameObject> liveObjects()
        {
            return s_objects.Where(g => !g.m_destroyed && g.scene != null).ToList();
        }

        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToList()) if (go.transform.m_parent == null) destroyNow(go);
            s_objects.Clear();
            s_scenes.Clear();
            s_activeScene = null;
            s_buildingScene = null;
            s_defer = 0;
            s_destroyQueue.Clear();
            s_sceneOps.Clear();
            s_builders.Clear();
            SceneLoaded = null;
            SoundPlayed = null;
            Exceptions.Clear();
            AssetBundle.s_contents.Clear();
            AssetBundle.s_loaded.Clear();
            Time.reset();
            Input.reset();
            Screen.reset();
            QualitySettings.reset();
            Application.s_quit = false;
            Debug.unityLogger.logEnabled = true;
        }

        public static void RunFrame()
        {
            Time.advance();
            Input.advance();
            List<Action> ops = s_sceneOps.ToList();
            s_sceneOps.Clear();
            foreach (Action op in ops) op();
            List<MonoBehaviour> list = behaviours();
            foreach (MonoBehaviour b in list)
            {
                if (!b.m_destroyed && b.isActiveAndEnabled && !b.m_started)
                {
                    b.m_started = true;
                    send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) send(b, "Update");
            }
            foreach (Animator a in liveObjects().SelectMany(g => g.GetComponents<Animator>()).ToList())
            {
                if (a.isActiveAndEnabled) a.Update(Time.deltaTime);
            }
            foreach (MonoBehaviour b in list)
            {
                if (!b.m_destroyed && b.m_started && b.isActiveAndEnabled) send(b, "LateUpdate");
            }
            processDestroy();
        }

        // the behaviours of the live objects in the scenes, but for those already given to Destroy
        private static List<MonoBehaviour> behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            HashSet<Object> dying = new HashSet<Object>(s_destroyQueue);
            foreach (GameObject go in s_objects.ToList())
            {
                if (go.m_destroyed || go.scene == null) continue;
                bool destroying = false;
                for (Transform t = go.transform; t != null && !destroying; t = t.m_parent) destroying = dying.Contains(t.gameObject);
                if (destroying) continue;
                foreach (Component c in go.m_components.ToList()) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            }
            return list;
        }

        internal static void send(Component c, string message, params object[] args)
        {
            MethodInfo m = findMessage(c.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Console.Error.WriteLine(message + " of " + c.GetType().Name + " on " + c.gameObject.name + ": " + e.InnerException);
            }
        }

        // an animation event: the method by name, its one parameter converted as the clip's int,
        // float, string or enum parameter would be
        internal static void sendEvent(Component c, string method, object param)
        {
            MethodInfo m = findMessage(c.GetType(), method, 1);
            if (m == null)
            {
                send(c, method);
                return;
            }
            Type t = m.GetParameters()[0].ParameterType;
            send(c, method, t.IsEnum ? Enum.ToObject(t, Convert.ToInt32(param ?? 0)) : Convert.ChangeType(param ?? 0, t));
        }

        private static MethodInfo findMessage(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo m;
            if (s_messages.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            }
            s_messages[key] = m;
            return m;
        }

        // ---- objects

        internal static SceneData sceneForNewObjects()
        {
            if (s_buildingScene != null) return s_buildingScene;
            if (s_activeScene == null)
            {
                s_activeScene = new SceneData { name = "" };
                s_scenes.Add(s_activeScene);
            }
            return s_activeScene;
        }

        internal static void register(GameObject go) { s_objects.Add(go); }

        internal static void componentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || s_defer > 0 || !c.gameObject.activeInHierarchy) return;
            wake(b);
        }

        private static void wake(MonoBehaviour b)
        {
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                send(b, "Awake");
            }
            if (b.m_enabled && !b.m_destroyed && b.gameObject.activeInHierarchy) send(b, "OnEnable");
        }

        internal static void activeChanged(GameObject go, bool before)
        {
            if (s_defer > 0) return;
            bool after = go.activeInHierarchy;
            if (before == after) return;
            foreach (MonoBehaviour b in subtree(go.transform, before).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
            {
                if (after) wake(b);
                else if (b.m_awoken && b.m_enabled) send(b, "OnDisable");
            }
        }

        private static IEnumerable<GameObject> subtree(Transform t, bool onlyActive)
        {
            if (onlyActive && !t.m_gameObject.m_active) yield break;
            yield return t.m_gameObject;
            foreach (Transform c in t.m_children.ToList())
            {
                foreach (GameObject g in subtree(c, onlyActive)) yield return g;
            }
        }

        internal static void enabledChanged(Behaviour b)
        {
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null || s_defer > 0 || !m.gameObject.activeInHierarchy) return;
            if (!m.m_awoken) wake(m);
            else send(m, m.m_enabled ? "OnEnable" : "OnDisable");
        }

        internal static void makeRect(GameObject go)
        {
            if (go.m_transform is RectTransform) return;
            Transform old = go.m_transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = go;
            rt.m_localPosition = old.m_localPosition;
            rt.m_localRotation = old.m_localRotation;
            rt.m_localScale = old.m_localScale;
            rt.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            rt.m_children.AddRange(old.m_children);
            foreach (Transform c in rt.m_children) c.m_parent = rt;
            go.m_components[go.m_components.IndexOf(old)] = rt;
            go.m_transform = rt;
        }

        // ---- destroy

        internal static void queueDestroy(Object o) { s_destroyQueue.Add(o); }

        private static void processDestroy()
        {
            while (s_destroyQueue.Count > 0)
            {
                Object o = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                if (o.m_destroyed) continue;
                if (o is GameObject) destroyNow((GameObject)o);
                else if (o is Component) destroyComponent((Component)o);
                else o.m_destroyed = true;
            }
        }

        private static void destroyComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.m_awoken)
            {
                if (b.m_enabled && b.gameObject.activeInHierarchy) send(b, "OnDisable");
                send(b, "OnDestroy");
            }
            c.m_destroyed = true;
            c.gameObject.m_components.Remove(c);
        }

        private static void destroyNow(GameObject go)
        {
            if (go.m_destroyed) return;
            bool active = go.activeInHierarchy;
            List<GameObject> all = subtree(go.transform, false).ToList();
            foreach (GameObject g in all)
            {
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                {
                    if (b.m_awoken && b.m_enabled && active && g.activeInHierarchy) send(b, "OnDisable");
                }
            }
            foreach (GameObject g in all)
            {
                foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>())
                {
                    if (b.m_awoken) send(b, "OnDestroy");
                }
            }
            if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
            foreach (GameObject g in all)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components) c.m_destroyed = true;
                s_objects.Remove(g);
            }
        }

        // ---- scenes

        internal static void loadScene(string name, bool single, AsyncOperation op)
        {
            if (single)
            {
                foreach (SceneData s in s_scenes.ToList()) unloadScene(s.name);
            }
            SceneData scene = new SceneData { name = name };
            s_scenes.Add(scene);
            if (single || s_activeScene == null) s_activeScene = scene;
            Action builder;
            bool built = s_builders.TryGetValue(name, out builder);
            int first = s_objects.Count;
            s_buildingScene = scene;
            s_defer++;
            try
            {
                if (built) builder();
            }
            finally
            {
                s_defer--;
                s_buildingScene = null;
            }
            foreach (GameObject go in s_objects.Skip(first).ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) if (!b.m_awoken) wake(b);
            }
            if (op != null) op.isDone = true;
            SceneLoaded?.Invoke(name, built);
        }

        internal static void unloadScene(string name)
        {
            SceneData scene = s_scenes.FirstOrDefault(s => s.name == name);
            if (scene == null) return;
            foreach (GameObject go in s_objects.ToList())
            {
                if (!go.m_destroyed && go.transform.m_parent == null && go.m_scene == scene) destroyNow(go);
            }
            s_scenes.Remove(scene);
            if (s_activeScene == scene) s_activeScene = s_scenes.FirstOrDefault();
        }

        internal static void queueSceneOp(Action op) { s_sceneOps.Add(op); }

        // ---- cloning (Instantiate)

        internal static Object clone(Object original, Transform parent)
        {
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // Private fields without SerializeField are copied too, since all is true here.
                // Unity copies only the serialized fields when it instantiates an object that is
                // neither a GameObject nor a component.
                copyFields(original, copy, new Dictionary<Object, Object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            s_defer++;
            GameObject root;
            try
            {
                root = cloneObject(go.transform, map);
                foreach (KeyValuePair<Object, Object> p in map.ToList())
                {
                    if (p.Key is Component && !(p.Key is Transform)) copyFields(p.Key, p.Value, map, false);
                }
                root.name = go.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
            }
            finally
            {
                s_defer--;
            }
            if (root.activeInHierarchy)
            {
                foreach (GameObject g in subtree(root.transform, true).ToList())
                {
                    foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) wake(b);
                }
            }
            return original is GameObject ? root : map[original];
        }

        private static GameObject cloneObject(Transform src, Dictionary<Object, Object> map)
        {
            GameObject s = src.gameObject;
            GameObject d = src is RectTransform ? new GameObject(s.name, typeof(RectTransform)) : new GameObject(s.name);
            d.layer = s.layer;
            d.tag = s.tag;
            d.m_active = s.m_active;
            d.transform.m_localPosition = src.m_localPosition;
            d.transform.m_localRotation = src.m_localRotation;
            d.transform.m_localScale = src.m_localScale;
            RectTransform rs = src as RectTransform;
            if (rs != null)
            {
                RectTransform rd = (RectTransform)d.transform;
                rd.sizeDelta = rs.sizeDelta;
            }
            map[s] = d;
            map[src] = d.transform;
            foreach (Component c in s.m_components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = d;
                d.m_components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.m_children)
            {
                GameObject cd = cloneObject(child, map);
                cd.transform.m_parent = d.transform;
                d.transform.m_children.Add(cd.transform);
            }
            return d;
        }

        private static void copyFields(Object src, Object dst, Dictionary<Object, Object> map, bool all)
        {
            Behaviour bs = src as Behaviour;
            if (bs != null) ((Behaviour)dst).m_enabled = bs.m_enabled;
            for (Type t = src.GetType(); t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!all && !engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(dst, cloneValue(f.GetValue(src), map));
                }
            }
        }

        private static object cloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            // A delegate field keeps the original's delegate here. Unity does not serialize plain
            // delegate fields, so in Unity a clone keeps the value its constructor gave.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v;
            if (v is Array)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(cloneValue(a.GetValue(i), map), i);
                return a;
            }
            if (v is IList)
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) l.Add(cloneValue(e, map));
                return l;
            }
            // A dictionary's entries are copied as they are, with no clone or remap of keys or
            // values. Unity does not serialize dictionaries, so in Unity a clone keeps the
            // dictionary its constructor made.
            if (v is IDictionary)
            {
                IDictionary d = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = e.Value;
                return d;
            }
            if (t.IsSerializable)
            {
                object c = Activator.CreateInstance(t, true);
                // Every instance field of a serializable class is copied, including private and
                // NonSerialized ones, unlike Unity, which copies only the fields it serializes in
                // such a class.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsInitOnly) f.SetValue(c, cloneValue(f.GetValue(v), map));
                }
                return c;
            }
            return v;
        }

        internal static void soundPlayed(AudioSource source, AudioClip clip) { SoundPlayed?.Invoke(source, clip); }
    }
}
