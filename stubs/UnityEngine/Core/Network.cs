// Stand-in for the Unity engine's player (UnityEngine): the device's network seen from the frame loop; see README.
// The simulated clock runs far faster than real time, so a frame does not begin while an HTTP request of this
// process (WWW, or the game's own HttpClient calls) is still in flight: answers arrive as if the network were instant.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    internal static class Network
    {
        const int TimeoutMs = 15000;
        static int inFlight;
        static int finished;
        static bool watching;

        internal static void Watch()
        {
            if (watching) return;
            watching = true;
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(new Observer<KeyValuePair<string, object>>(OnEvent));
            }));
        }

        static void OnEvent(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") { Interlocked.Decrement(ref inFlight); Interlocked.Increment(ref finished); }
        }

        // A request the engine itself makes (WWW), counted from the moment it is asked for.
        internal static void Begin() { Interlocked.Increment(ref inFlight); }

        internal static void End() { Interlocked.Decrement(ref inFlight); Interlocked.Increment(ref finished); }

        // Waits (in real time) until no request is in flight, then lets the answers' continuations run.
        internal static void Settle()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (Volatile.Read(ref inFlight) > 0 && clock.ElapsedMilliseconds < TimeoutMs) Thread.Sleep(1);
            if (Interlocked.Exchange(ref finished, 0) == 0) return;
            // The answers' continuations (which hand them to the main thread) run on the thread pool.
            Thread.Sleep(5);
            while (ThreadPool.PendingWorkItemCount > 0 && clock.ElapsedMilliseconds < TimeoutMs) Thread.Sleep(1);
            Thread.Sleep(5);
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) { this.next = next; }
            public void OnNext(T value) { next(value); }
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }
    }
}
