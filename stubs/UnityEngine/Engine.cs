// Stand-in for the Unity engine (see README): the player loop. Not a Unity API; the host drives it.
// It sends Unity's messages by reflection, runs coroutines, destroys objects and loads the scenes
// that the host registers in build order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly Scene dontDestroyOnLoadScene = new Scene(-1, "DontDestroyOnLoad", -1);
        internal static Scene activeScene, loadingScene;
        internal static bool quitRequested;

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, float time)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> pendingAwake;
        static int nextSceneHandle = 1, pendingScene = -1;

        /// <summary>Registers a scene builder; the build index is the order of registration.</summary>
        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

        /// <summary>The enabled collider of an active object at or else first beneath it, else null.</summary>
        public static Collider2D ContactCollider(GameObject g)
        {
            return g.GetComponentsInChildren<Collider2D>().FirstOrDefault(c => c.enabled);
        }

        /// <summary>
        /// Delivers a contact between two objects, through their contact colliders, as the physics
        /// engine would over one step: a trigger enter and stay when either collider is a trigger,
        /// else a collision enter and stay whose normal points from each object's other party to it,
        /// touching at the first object's edge. Without a contact collider on each, nothing.
        /// </summary>
        public static void Touch(GameObject a, GameObject b)
        {
            var ca = ContactCollider(a);
            var cb = ContactCollider(b);
            // Two colliders are enough for a contact in this stub; in Unity, no contact message is
            // sent unless at least one of the two objects has a Rigidbody2D.
            if (ca == null || cb == null) return;
            a = ca.gameObject;
            b = cb.gameObject;
            if (ca.isTrigger || cb.isTrigger)
            {
                foreach (var message in new[] { "OnTriggerEnter2D", "OnTriggerStay2D" })
                {
                    SendAll(a, message, cb);
                    SendAll(b, message, ca);
                }
                return;
            }
            var normal = ((Vector2)(a.transform.position - b.transform.position)).normalized;
            var circle = ca as CircleCollider2D;
            var point = (Vector2)a.transform.position - normal * (circle != null ? circle.radius : 0f);
            foreach (var message in new[] { "OnCollisionEnter2D", "OnCollisionStay2D" })
            {
                SendAll(a, message, Contact(cb, point, normal));
                SendAll(b, message, Contact(ca, point, -normal));
            }
        }

        static Collision2D Contact(Collider2D other, Vector2 point, Vector2 normal)
        {
            return new Collision2D
            {
                collider = other,
                rigidbody = other != null ? other.GetComponent<Rigidbody2D>() : null,
                contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other } },
            };
        }

        static void SendAll(GameObject target, string message, object argument)
        {
            // Only active and enabled behaviours receive contact messages in this stub; Unity also
            // delivers collision and trigger messages to disabled behaviours on the object.
            foreach (var b in target.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled) Send(b, message, argument);
        }

        /// <summary>
        /// What an object's looks hold, as nothing is drawn: its world scale, then for it and each
        /// active object beneath it its renderers (on or off, the material's alpha and floats), its
        /// images (sprite and fill), its animator's last trigger, its trail's points and its
        /// particles' velocity multipliers.
        /// </summary>
        public static IEnumerable<string> Look(GameObject g)
        {
            var scale = g.transform.lossyScale;
            yield return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} scale {1:0.##}, {2:0.##}", g.name, scale.x, scale.y);
            foreach (var c in g.GetComponentsInChildren<Component>())
            {
                string held = null;
                var renderer = c as Renderer;
                if (renderer is TrailRenderer trail) held = "trail " + trail.positionCount + " points";
                else if (renderer != null) held = "renderer " + (renderer.enabled ? "on" : "off") + (renderer.sharedMaterial == null ? ""
                    : ", alpha " + renderer.sharedMaterial.color.a + string.Concat(renderer.sharedMaterial.floats.Select(f => ", " + f.Key + " " + f.Value)));
                else if (c is UI.Image image) held = "image " + (image.sprite == null ? "none" : image.sprite.name) + ", fill " + image.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
                else if (c is Animator animator) held = "animator " + (animator.lastTrigger ?? "-");
                else if (c is ParticleSystem particles) held = "particles velocity " + particles.velocityX.multiplier + ", " + particles.velocityY.multiplier;
                if (held != null) yield return string.Format(System.Globalization.CultureInfo.InvariantCulture, "  {0} {1}", c.name, held);
            }
        }

        /// <summary>Puts an asset into the named asset bundle, which the game can then load.</summary>
        public static void RegisterAsset(string bundleName, Object asset)
        {
            AssetBundle bundle;
            if (!AssetBundle.registered.TryGetValue(bundleName, out bundle))
                AssetBundle.registered[bundleName] = bundle = new AssetBundle { name = bundleName };
            if (asset != null) bundle.assets[asset.name] = asset;
        }

        /// <summary>True once the game called Application.Quit.</summary>
        public static bool QuitRequested { get { return quitRequested; } }

        /// <summary>Loads a registered scene at once, as the player does with scene 0.</summary>
        public static void LoadFirstScene(int buildIndex) { LoadNow(buildIndex); }

        /// <summary>Presses a key for the next frame: GetKeyDown and GetKey are true in it.</summary>
        public static void Press(KeyCode key)
        {
            Input.keysDown.Add(key);
            Input.keysHeld.Add(key);
        }

        /// <summary>Taps with mouse button 0: GetMouseButtonDown(0) is true in the next frame and
        /// GetMouseButtonUp(0) in the frame after.</summary>
        public static void Tap() { Input.buttonsDown.Add(0); }

        /// <summary>Taps as Tap() with the mouse at the given screen position.</summary>
        public static void Tap(Vector3 position)
        {
            Input.mousePosition = position;
            Tap();
        }

        /// <summary>Sets the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] touches) { Input.currentTouches = (Touch[])touches.Clone(); }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            foreach (var b in Behaviours().Where(b => b.isActiveAndEnabled && !b.started).ToList())
            {
                if (!b.isActiveAndEnabled || b.started) continue;
                b.started = true;
                Send(b, "Start");
            }
            // Every fixed step that falls due is run, however long dt is. Unity caps how far
            // Time.time advances in one frame by Time.maximumDeltaTime, so after a long frame it
            // runs fewer fixed steps.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Rigidbody2D.StepAll(Time.fixedDeltaTime);
                Resume(c => c.wait is WaitForFixedUpdate, false);
            }
            Broadcast("Update");
            // Animator events fire here, before coroutines waiting on null or a time resume. In
            // Unity those coroutines resume first, and the internal animation update comes after
            // them, just before LateUpdate.
            foreach (var animator in AllComponents(false).OfType<Animator>().Where(a => a.enabled).ToList()) animator.CallEvents();
            Resume(c => c.wait == null || c.wait.Ready(), false);
            Broadcast("LateUpdate");
            foreach (var trail in AllComponents(false).OfType<TrailRenderer>().ToList()) trail.Emit();
            GUI.BeginPass();
            Broadcast("OnGUI");
            Resume(c => c.wait is WaitForEndOfFrame, true);
            // Destroyed objects go only at the very end of the frame, after OnGUI and end-of-frame
            // coroutines. Unity destroys them right after the Update loop, before rendering.
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                if (d.target) d.target.DestroyNow();
            }
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                var index = pendingScene;
                pendingScene = -1;
                LoadNow(index);
            }
        }

        /// <summary>Quits as the player does: pause, then quit messages, then preferences are saved.</summary>
        public static void Quit()
        {
            // No object is destroyed here, so no OnDisable or OnDestroy follows the quit messages,
            // unlike Unity, which destroys the scene's objects after OnApplicationQuit.
            foreach (var b in Behaviours().ToList()) Send(b, "OnApplicationPause", true);
            foreach (var b in Behaviours().ToList()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static IEnumerable<Component> AllComponents(bool includeInactive)
        {
            return gameObjects.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.isDestroyed);
        }

        static IEnumerable<MonoBehaviour> Behaviours() { return AllComponents(false).OfType<MonoBehaviour>(); }

        static void Broadcast(string message)
        {
            foreach (var b in Behaviours().ToList())
                if (b.isActiveAndEnabled && b.started) Send(b, message);
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            MethodInfo m;
            if (messages.TryGetValue((type, message), out m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
            return messages[(type, message)] = m;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            var m = FindMessage(target.GetType(), message);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            if (pendingAwake != null) pendingAwake.Add(b);
            else if (c.gameObject.activeInHierarchy) Awaken(b);
        }

        static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || b.isDestroyed) return;
            b.awoken = true;
            Send(b, "Awake");
            RefreshEnabled(b);
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (!b.awoken) return;
            var on = b.enabled && b.gameObject.activeInHierarchy && !b.isDestroyed;
            if (on == b.enableSent) return;
            b.enableSent = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void ActivationChanged(GameObject root)
        {
            foreach (var g in GameObject.Descendants(root).ToList())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!g.activeInHierarchy) StopCoroutines(b);
                    if (!b.awoken && g.activeInHierarchy && pendingAwake == null) Awaken(b);
                    else RefreshEnabled(b);
                }
        }

        internal static void ComponentDestroyed(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            c.isDestroyed = true;
            RefreshEnabled(b);
            StopCoroutines(b);
            if (b.awoken) Send(b, "OnDestroy");
        }

        internal static void ScheduleDestroy(Object o, float t) { destroyQueue.Add((o, Time.time + t)); }

        // Coroutines: a stack of enumerators; a yielded enumerator runs nested and at once.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner).ToList()) c.Stop();
        }

        internal static void Remove(Coroutine c) { coroutines.Remove(c); }

        internal static void ResumeWaitingFor(Coroutine finished)
        {
            foreach (var c in coroutines.Where(c => c.wait == finished).ToList())
                if (!c.done) Step(c);
        }

        static void Resume(Func<Coroutine, bool> ready, bool sameFrame)
        {
            foreach (var c in coroutines.ToList())
                if (!c.done && (sameFrame || c.frame < Time.frameCount) && ready(c)) Step(c);
        }

        static void Step(Coroutine c)
        {
            c.wait = null;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.Stop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = current as YieldInstruction;
                if (c.wait != null) c.wait.Begin();
                c.frame = Time.frameCount;
                return;
            }
        }

        internal static void RequestLoad(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= scenes.Count)
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings");
            else pendingScene = buildIndex;
        }

        internal static int IndexOf(string name) { return scenes.FindIndex(s => s.name == name); }

        static void LoadNow(int buildIndex)
        {
            foreach (var g in gameObjects.Where(g => g.transform.parent == null && g.scene != dontDestroyOnLoadScene).ToList())
                if (!g.isDestroyed) g.DestroyNow();
            var old = activeScene;
            loadingScene = new Scene(nextSceneHandle++, scenes[buildIndex].name, buildIndex);
            pendingAwake = new List<MonoBehaviour>();
            try
            {
                scenes[buildIndex].build();
            }
            finally
            {
                activeScene = loadingScene;
                loadingScene = default(Scene);
            }
            var toAwake = pendingAwake;
            pendingAwake = null;
            foreach (var b in toAwake)
                if (b.gameObject.activeInHierarchy) Awaken(b);
            SceneManager.RaiseLoaded(old, activeScene);
        }
    }

    public class YieldInstruction
    {
        internal virtual void Begin() { }
        internal virtual bool Ready() { return true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal YieldInstruction wait;
        internal int frame;
        internal bool done;

        /// <summary>Coroutines waiting for this one go on at once, as in Unity.</summary>
        internal void Stop()
        {
            if (done) return;
            done = true;
            Engine.Remove(this);
            Engine.ResumeWaitingFor(this);
        }

        internal override bool Ready() { return done; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float seconds;
        float until;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }

        internal override void Begin() { until = Time.time + seconds; }
        internal override bool Ready() { return Time.time >= until; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        readonly float seconds;
        float until;

        public WaitForSecondsRealtime(float time) { seconds = time; }

        internal override void Begin() { until = Time.realtimeSinceStartup + seconds; }
        internal override bool Ready() { return Time.realtimeSinceStartup >= until; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        internal override bool Ready() { return false; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        internal override bool Ready() { return false; }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone is kept. Unity's AsyncOperation also has progress, priority,
        /// allowSceneActivation and a completed event, none of which this stub has.
        /// </summary>
        public bool isDone { get; internal set; }

        internal override bool Ready() { return isDone; }
    }
}
