// Stand-in for the Unity player, the host's part: it builds the scene (again on SceneManager.LoadScene), steps
// frames with Start, Update, coroutines, invokes and tweens, and delivers the finger on the screen and app pauses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frame = 1f / 32f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int errors;
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static bool loading;
        static Action build;

        internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public float left; public bool realtime; }
        internal class Invoke { public MonoBehaviour owner; public string method; public float next, repeat; }

        // starts the app anew: of an earlier run only the saves are left
        public static void Start(Action scene)
        {
            routines.Clear();
            invokes.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            loading = false;
            errors = 0;
            Release();
            build = scene;
            Load(true);
        }

        // destroys the scene's objects (all, or those not kept across loads) and builds it again
        static void Load(bool all)
        {
            foreach(GameObject g in objects.Where(g => g.transform.parent is null && (all || !g.kept)).ToList()) Object.Destroy(g);
            DG.Tweening.Tween.all.Clear();
            build();
        }

        public static void Step(float seconds)
        {
            for(int i = Math.Max(1, (int)Math.Round(seconds / frame)); i > 0; i--) Frame();
        }

        static void Frame()
        {
            if(loading)
            {
                loading = false;
                Load(false);
            }
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach(MonoBehaviour b in Behaviours())
            {
                if(!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach(MonoBehaviour b in Behaviours())
            {
                if(b.started && b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach(Invoke v in invokes.ToArray())
            {
                if(v.owner == null) invokes.Remove(v);
                else if(Time.time >= v.next)
                {
                    v.next += v.repeat;
                    Call(v.owner, v.method);
                }
            }
            foreach(Routine r in routines.ToArray())
            {
                if(!routines.Contains(r)) continue;
                if(r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if((r.left -= r.realtime ? frame : Time.deltaTime) <= 0f) Run(r);
            }
            DG.Tweening.Tween.Tick(Time.deltaTime);
            Input.down = false;
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.isActiveAndEnabled).ToList();

        // runs a coroutine to its next yield
        internal static void Run(Routine r)
        {
            bool more = false;
            routines.Remove(r);
            Try(() => more = r.body.MoveNext());
            if(!more) return;
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.left = wait?.seconds ?? 0f;
            r.realtime = wait?.realtime ?? false;
            routines.Add(r);
        }

        internal static MethodInfo Method(object target, string name) => target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        // sends a message as Unity does: private methods too, a returned IEnumerator runs as a coroutine
        public static void Call(object target, string message, params object[] args)
        {
            MethodInfo m = Method(target, message);
            if(m != null) Try(() => { if(m.Invoke(target, args) is IEnumerator e) ((MonoBehaviour)target).StartCoroutine(e); });
        }

        public static void Send(GameObject g, string message, params object[] args)
        {
            foreach(MonoBehaviour b in g.GetComponents<MonoBehaviour>())
            {
                // Only active and enabled behaviours get the message in this stub; Unity sends
                // trigger messages such as OnTriggerEnter to disabled MonoBehaviours too.
                if(b.isActiveAndEnabled) Call(b, message, args);
            }
        }

        // an exception in a script is printed and the frame goes on, as in Unity
        public static void Try(Action action)
        {
            try
            {
                action();
            }
            catch(Exception e)
            {
                while(e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                errors++;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }

        public static void Press(bool left)
        {
            Input.held = Input.down = true;
            Input.mousePosition = new Vector3(left ? Screen.width / 4f : Screen.width * 3f / 4f, 0f, 0f);
        }

        public static void Release() => Input.held = Input.down = false;

        public static void Pause(bool paused)
        {
            foreach(MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
        }
    }
}
