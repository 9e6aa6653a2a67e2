// Stand-in for the Unity engine's MonoBehaviour (UnityEngine): coroutines, Invoke, print; lifecycle runs in Engine; see README.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enableSent, started;


        public static void print(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Messages.Call(this, methodName, value, value != null);
            IEnumerator e = r as IEnumerator;
            if (e == null)
            {
                Engine.Print("Coroutine '" + methodName + "' couldn't be started (no IEnumerator method on " + GetType().Name + ")");
                return null;
            }
            return Begin(e, methodName);
        }


        Coroutine Begin(IEnumerator routine, string methodName)
        {
            // A null routine gives null in this stub, unlike Unity, whose StartCoroutine throws a
            // NullReferenceException for it.
            if (routine == null) return null;
            if (gameObject == null || !gameObject.activeInHierarchy || destroyed)
            {
                Engine.Print("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Engine.coroutines.ToArray())
                if (co.owner == this && co.methodName == methodName) co.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines.ToArray())
                if (co.owner == this && co.root == routine) co.Stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines.ToArray())
                if (co.owner == this) co.Stop();
        }

        // ---- Invoke ----
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // A running coroutine: a stack of enumerators (nested IEnumerator yields) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Until }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;
        internal Wait wait;
        internal float resumeTime;
        internal int yieldFrame;
        internal Func<bool> until;
        internal Coroutine waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal void Stop()
        {
            finished = true;
            Engine.coroutines.Remove(this);
        }

        // A coroutine that ends resumes the ones waiting for it at once (yield return StartCoroutine(...)).
        void End()
        {
            Stop();
            foreach (Coroutine co in Engine.coroutines.ToArray())
                if (co.waitingOn == this && !co.finished) co.Step();
        }

        internal bool Ready(Wait phase)
        {
            if (finished) return false;
            switch (wait)
            {
                case Wait.NextFrame: return phase == Wait.NextFrame && Time.frameCount > yieldFrame;
                case Wait.Seconds: return phase == Wait.NextFrame && Time.frameCount > yieldFrame && Time.time >= resumeTime;
                case Wait.Until: return phase == Wait.NextFrame && Time.frameCount > yieldFrame && until();
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
                case Wait.Fixed: return phase == Wait.Fixed && Time.frameCount > yieldFrame;
            }
            return false;
        }

        internal void Step()
        {
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); Stop(); return; }
                if (finished) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { End(); return; }
                    continue;
                }
                object y = top.Current;
                yieldFrame = Time.frameCount;
                until = null;
                waitingOn = null;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) { wait = Wait.Seconds; resumeTime = Time.time + ((WaitForSeconds)y).seconds; }
                else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
                else if (y is Coroutine) { Coroutine c = (Coroutine)y; wait = Wait.Until; until = () => c.finished; waitingOn = c; }
                else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; wait = Wait.Until; until = () => op.isDone; }
                else if (y is WWW) { WWW w = (WWW)y; wait = Wait.Until; until = () => w.isDone; }
                else wait = Wait.NextFrame;
                return;
            }
        }
    }
}
