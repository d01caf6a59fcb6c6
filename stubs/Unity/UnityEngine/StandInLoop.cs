// Stand-in only: the frame loop that Unity's player runs. It is not part of Unity's API: the host and the tests
// call StandInLoop.RunFrame(s) to run frames. Each frame: queued await continuations, Start for new scripts, Update,
// coroutines and Invoke, the per-frame ticks (tweens, sockets), LateUpdate, then the objects destroyed in the frame.
// A script turned on during a pass of Update, FixedUpdate or LateUpdate is first called in the next frame's pass.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class StandInLoop
    {
        private static readonly List<Component> Scripts = new List<Component>();
        private static readonly HashSet<Component> Registered = new HashSet<Component>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> Invokes = new List<(MonoBehaviour, string, float, float)>();
        private static readonly List<(Object target, float at)> DestroyQueue = new List<(Object, float)>();
        private static readonly FrameContext Context = new FrameContext();

        /// <summary>Seconds each frame advances Time by.</summary>
        public static float FrameTime = 1f / 60f;
        private static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();
        /// <summary>Every exception a script threw inside the loop (logged, as Unity does, and kept for tests).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Work that runs once a frame after Update, as the tween engine and the socket queue need.</summary>
        public static event Action Tick;

        /// <summary>Makes the calling thread the loop's thread: await continuations come back to it.</summary>
        public static void Install() => SynchronizationContext.SetSynchronizationContext(Context);

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

        /// <summary>Runs frames until done() holds or maxFrames have run; sleeps a little between frames when
        /// realTime is set so that sockets and web requests can answer.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 600, bool realTime = false)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                RunFrame();
                if (realTime) Thread.Sleep(5);
            }
            return done();
        }

        public static void RunFrame()
        {
            if (SynchronizationContext.Current != Context) Install();
            Time.frameCount++;
            Context.RunPending();
            foreach (var s in Scripts.ToList())
                if (s is MonoBehaviour mb && Live(mb) && !mb.started)
                {
                    mb.started = true;
                    mb.InvokeMessage("Start", null);
                }
            Call("Update");
            Call("FixedUpdate");
            RunInvokes();
            StepCoroutines(false);
            Tick?.Invoke();
            Context.RunPending();
            Call("LateUpdate");
            StepCoroutines(true);
            RunDestroys();
            Input.EndFrame();
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            // Frames are paced so that game time never runs ahead of the wall clock, as on a player at its frame rate
            // (the game logs out a client whose game time runs ahead: GroupLoop.Dect).
            double ahead = Time.unscaledTime - Clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }

        /// <summary>Destroys every object and forgets all scripts, as a fresh scene does (for tests and the host).</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null).ToList()) go.DestroyNow();
            Scripts.Clear();
            Registered.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            DestroyQueue.Clear();
            Exceptions.Clear();
            Context.RunPending();
        }

        /// <summary>Destroys what is not kept with DontDestroyOnLoad, as loading a scene does.</summary>
        internal static void UnloadScene()
        {
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null && !g.dontDestroyOnLoad).ToList()) go.DestroyNow();
        }

        internal static void Register(Component c)
        {
            if (Registered.Add(c)) Scripts.Add(c);
        }

        private static bool Live(Behaviour b) => !b.destroyed && b.gameObject != null && b.isActiveAndEnabled;

        // As in the engine, a pass reaches only the scripts live when it begins: one enabled during the pass (a panel
        // opened by a key press) gets its first call in the next pass, so it does not also take that same press.
        private static void Call(string message)
        {
            foreach (var mb in Scripts.OfType<MonoBehaviour>().Where(mb => mb.started && Live(mb)).ToList())
                if (Live(mb)) mb.InvokeMessage(message, null);
            Scripts.RemoveAll(s => s.destroyed);
            Registered.RemoveWhere(s => s.destroyed);
        }

        internal static void QueueDestroy(Object target, float delay) => DestroyQueue.Add((target, Time.time + delay));

        private static void RunDestroys()
        {
            var due = DestroyQueue.Where(d => d.at <= Time.time).ToList();
            DestroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) d.target.DestroyNow();
        }

        internal static void Log(Exception e) => Exceptions.Add(e);

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) => Invokes.Add((owner, method, Time.time + delay, repeat));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => Invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => Invokes.Any(i => i.owner == owner && (method == null || i.method == method));

        private static void RunInvokes()
        {
            foreach (var inv in Invokes.Where(i => i.at <= Time.time).ToList())
            {
                Invokes.Remove(inv);
                if (inv.owner.destroyed) continue;
                if (inv.repeat > 0) Invokes.Add((inv.owner, inv.method, inv.at + inv.repeat, inv.repeat));
                if (inv.owner.isActiveAndEnabled) inv.owner.InvokeMessage(inv.method, null);
            }
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Coroutines.Add(c);
            c.Step(false);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in Coroutines.Where(c => c.Owner == owner && which(c)).ToList()) c.Stop();
            Coroutines.RemoveAll(c => c.Done);
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToList()) c.Step(endOfFrame);
            Coroutines.RemoveAll(c => c.Done);
        }

        // Continuations of await on the loop's thread, run at the start and middle of each frame.
        private sealed class FrameContext : SynchronizationContext
        {
            private readonly ConcurrentQueue<(SendOrPostCallback, object)> _queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => _queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override SynchronizationContext CreateCopy() => this;

            public void RunPending()
            {
                int n = _queue.Count;
                while (n-- > 0 && _queue.TryDequeue(out var item))
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal bool Done { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Root = routine;
            MethodName = routine.GetType().Name.Split('>')[0].TrimStart('<');
            _stack.Push(routine);
        }

        internal void Stop() => Done = true;

        private bool _begun;
        private int _frame;
        private float _until;

        // Whether the current yield instruction still holds the routine; null and timed waits resume on a later frame.
        private bool Waiting(bool endOfFrame)
        {
            bool sameFrame = Time.frameCount == _frame;
            switch (_wait)
            {
                case null: return sameFrame || endOfFrame;
                case WaitForEndOfFrame _: return !endOfFrame;
                case WaitForSeconds _: return sameFrame || endOfFrame || Time.time < _until;
                case WaitForSecondsRealtime _: return sameFrame || endOfFrame || Time.realtimeSinceStartup < _until;
                case Coroutine c: return !c.Done;
                case CustomYieldInstruction y: return y.keepWaiting;
                case AsyncOperation op: return !op.isDone;
                case System.Threading.Tasks.Task t: return !t.IsCompleted;
                default: return sameFrame || endOfFrame;
            }
        }

        internal void Step(bool endOfFrame)
        {
            if (Done) return;
            if (Owner.destroyed || !Owner.gameObject.activeInHierarchy) { Done = true; return; }
            if (_begun && Waiting(endOfFrame)) return;
            _begun = true;
            while (_stack.Count > 0)
            {
                bool moved;
                try { moved = _stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Done = true; return; }
                if (!moved) { _stack.Pop(); continue; }
                var current = _stack.Peek().Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { _stack.Push(nested); continue; }
                _wait = current;
                _frame = Time.frameCount;
                if (current is WaitForSeconds ws) _until = Time.time + ws.Seconds;
                if (current is WaitForSecondsRealtime wr) _until = Time.realtimeSinceStartup + wr.Seconds;
                return;
            }
            Done = true;
        }
    }
}
