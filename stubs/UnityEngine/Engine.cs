// The stand-in's player loop (Unity's part, driven by host/): scenes, prefabs, messages, frames, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]
[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static bool s_BuildingTemplate;
        static bool s_BuildingScene;
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingAwake = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<string> s_SceneNames = new List<string>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static string s_PendingLevel;
        static float s_FixedTime;
        static bool s_WasTouching;

        internal static int FrameCount { get; private set; }
        public static bool QuitRequested { get; private set; }

        public static IEnumerable<GameObject> Objects { get { return s_Objects.Where(g => g && g.activeInHierarchy); } }

        public static void RegisterScene(string name, Action build)
        {
            if (!s_Scenes.ContainsKey(name)) s_SceneNames.Add(name);
            s_Scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build) { s_PrefabBuilders[path] = build; }

        internal static GameObject Prefab(string path)
        {
            if (s_Prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            if (!s_PrefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            bool building = s_BuildingTemplate;
            s_BuildingTemplate = true;
            try { prefab = build(); }
            finally { s_BuildingTemplate = building; }
            prefab.name = path.Substring(path.LastIndexOf('/') + 1);
            return s_Prefabs[path] = prefab;
        }

        // Builds the first scene, as Unity does at start (no OnLevelWasLoaded for it).
        public static void Start(string firstScene) { BuildScene(firstScene, false); }

        public static void Frame()
        {
            FrameCount++;
            Time.realtimeSinceStartup += Time.s_Unscaled;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb && !mb.m_Started && mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.m_Started = true;
                    Send(mb, "Start", null);
                }
            // Nothing caps the catch-up here: after a long frame this loop runs as many
            // FixedUpdate steps as the time gap holds, while Unity limits the time one frame can
            // add through Time.maximumDeltaTime.
            while (s_FixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                Each("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.s_InFixedStep = false;
            }
            bool touching = Input.touchCount > 0;
            if (touching && !s_WasTouching && Camera.main)
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                    if (c.OverlapPoint(point)) c.gameObject.SendToScripts("OnMouseDown", null);
            }
            s_WasTouching = touching;
            Each("Update");
            ResumeCoroutines(false);
            GUI.StandInFrameStart();
            // OnGUI runs once per frame here; Unity calls it at least twice each frame, for the
            // layout and repaint events, and again for each input event.
            Each("OnGUI");
            ResumeCoroutines(true);
            for (int i = 0; i < s_DestroyQueue.Count; i++)
                if (s_DestroyQueue[i].Value <= Time.time)
                {
                    Object o = s_DestroyQueue[i].Key;
                    s_DestroyQueue.RemoveAt(i--);
                    if (o) DestroyNow(o);
                }
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                BuildScene(level, true);
            }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb && mb.m_Started && mb.m_Enabled && mb.gameObject.activeInHierarchy) Send(mb, message, null);
        }

        internal static void LoadLevel(string name)
        {
            if (s_Scenes.ContainsKey(name)) s_PendingLevel = name;
            else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }

        static void BuildScene(string name, bool notify)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go && go.transform.parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            s_DestroyQueue.RemoveAll(p => !p.Key);
            Application.loadedLevelName = name;
            Console.WriteLine("scene: " + name + " (at " + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " s)");
            s_BuildingScene = true;
            try { s_Scenes[name](); }
            finally { s_BuildingScene = false; }
            foreach (MonoBehaviour mb in s_PendingAwake.ToArray())
                if (mb && !mb.m_Awoken && mb.gameObject.activeInHierarchy) Awake(mb);
            s_PendingAwake.Clear();
            if (notify)
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (mb && mb.m_Awoken && mb.gameObject.activeInHierarchy) Send(mb, "OnLevelWasLoaded", s_SceneNames.IndexOf(name));
        }

        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb && mb.m_Awoken) Send(mb, "OnApplicationQuit", null);
        }

        internal static void Register(MonoBehaviour mb, bool activate)
        {
            s_Behaviours.Add(mb);
            if (s_BuildingScene) s_PendingAwake.Add(mb);
            else if (activate) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            Send(mb, "Awake", null);
            if (mb && mb.m_Enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb && !go.m_IsTemplate)
                {
                    if (s_BuildingScene) { if (!mb.m_Awoken && !s_PendingAwake.Contains(mb)) s_PendingAwake.Add(mb); }
                    else if (!mb.m_Awoken) Awake(mb);
                    else if (mb.m_Enabled) Send(mb, "OnEnable", null);
                }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb && mb.m_Awoken)
                {
                    StopCoroutines(mb, r => true);
                    if (mb.m_Enabled) Send(mb, "OnDisable", null);
                }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Deactivate(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_IsTemplate) return;
            bool now = go.activeInHierarchy;
            if (wasActive && !now) Deactivate(go);
            else if (!wasActive && now) Activate(go);
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.SetParent(null, false);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.m_Awoken)
                {
                    StopCoroutines(mb, r => true);
                    if (mb.m_Enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable", null);
                    Send(mb, "OnDestroy", null);
                }
                if (c is MonoBehaviour b) s_Behaviours.Remove(b);
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb && mb.m_Awoken) Send(mb, "OnDestroy", null);
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb) s_Behaviours.Remove(mb);
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        // Calls a message found by reflection on the class chain, private ones included, most-derived first.
        internal static object Send(MonoBehaviour mb, string message, object arg)
        {
            Type type = mb.GetType();
            var key = (type, message);
            if (!s_Methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; t != null && method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                s_Methods[key] = method;
            }
            if (method == null) return null;
            try
            {
                object result = method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("Exception in " + type.Name + "." + message + ": " + e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive.");
                return null;
            }
            string typeName = routine.GetType().Name;
            var c = new Coroutine
            {
                m_Routine = routine,
                m_Owner = owner,
                m_Method = typeName.StartsWith("<") ? typeName.Substring(1, typeName.IndexOf('>') - 1) : typeName,
            };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == (object)owner && match(c)) c.m_Done = true;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.m_Routine.MoveNext()) { c.m_Done = true; return; }
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in coroutine " + c.m_Method + ": " + e);
                c.m_Done = true;
                return;
            }
            c.m_Wait = c.m_Routine.Current;
            c.m_Frame = FrameCount;
            if (c.m_Wait is WaitForSeconds w) c.m_ResumeTime = Time.time + w.m_Seconds;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy) { c.m_Done = true; continue; }
                // Only WaitForEndOfFrame and WaitForSeconds get special waits here: any other
                // yielded value, a Coroutine included, resumes on the next frame, whereas Unity
                // holds a routine that yields a Coroutine until that one finishes.
                bool ready = endOfFrame
                    ? c.m_Wait is WaitForEndOfFrame
                    : !(c.m_Wait is WaitForEndOfFrame) && c.m_Frame < FrameCount
                      && (!(c.m_Wait is WaitForSeconds) || Time.time >= c.m_ResumeTime);
                if (ready) Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }
    }
}
