// Stand-in machinery (no Unity counterpart): runs coroutines. A coroutine runs at once to its first yield, then is
// resumed by the frame loop according to what it yielded.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class CoroutineScheduler
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            Custom,
            Async,
            Child,
            FixedUpdate,
            EndOfFrame
        }

        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (Object.IsNull(owner) || owner.go == null || !owner.go.activeInHierarchy || owner.beingDestroyed)
            {
                string objectName = owner != null && owner.go != null ? owner.go.name : "";
                Debug.LogError("Coroutine couldn't be started because the the game object '" + objectName + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            running.Add(c);
            owner.runningCoroutines++;
            Step(c);
            return c;
        }

        internal static Coroutine Start(MonoBehaviour owner, string methodName, object value, bool hasValue)
        {
            MessageMethod m = Messages.Find(owner.GetType(), methodName, hasValue);
            if (m == null || !m.returnsEnumerator)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Messages.Call(owner, CallOnly(m), value) as IEnumerator;
            if (routine == null)
            {
                return null;
            }
            return Start(owner, routine);
        }

        // The same method, called without starting the IEnumerator it returns (the caller starts it).
        static MessageMethod CallOnly(MessageMethod m)
        {
            MessageMethod plain = new MessageMethod();
            plain.method = m.method;
            plain.parameterType = m.parameterType;
            plain.returnsEnumerator = false;
            return plain;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine c)
        {
            while (!c.finished)
            {
                c.wait = Wait.None;
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c, true);
                    return;
                }
                if (c.finished)
                {
                    return;
                }
                if (!more)
                {
                    Finish(c, true);
                    return;
                }
                if (!SetWait(c, c.routine.Current))
                {
                    return;
                }
            }
        }

        // Records what the coroutine waits for; true when it can go on at once.
        static bool SetWait(Coroutine c, object yielded)
        {
            c.waitObject = yielded;
            c.readyFrame = Time.frames + 1;
            if (yielded == null)
            {
                c.wait = Wait.NextFrame;
                return false;
            }
            WaitForSeconds seconds = yielded as WaitForSeconds;
            if (seconds != null)
            {
                c.wait = Wait.Seconds;
                c.resumeTime = Time.timeD + seconds.seconds;
                return false;
            }
            if (yielded is WaitForFixedUpdate)
            {
                c.wait = Wait.FixedUpdate;
                c.readyFixedStep = Time.fixedSteps + 1;
                return false;
            }
            if (yielded is WaitForEndOfFrame)
            {
                c.wait = Wait.EndOfFrame;
                c.readyFrame = StandIn.Runner.inFrame && !StandIn.Runner.inEndOfFrame ? Time.frames : Time.frames + 1;
                return false;
            }
            Coroutine child = yielded as Coroutine;
            if (child != null)
            {
                c.wait = child.finished ? Wait.NextFrame : Wait.Child;
                return false;
            }
            if (yielded is AsyncOperation)
            {
                c.wait = Wait.Async;
                return false;
            }
            CustomYieldInstruction custom = yielded as CustomYieldInstruction;
            if (custom != null)
            {
                if (!KeepWaiting(c, custom))
                {
                    return !c.finished;
                }
                c.wait = Wait.Custom;
                return false;
            }
            IEnumerator nested = yielded as IEnumerator;
            if (nested != null)
            {
                Coroutine nestedCoroutine = new Coroutine(c.owner, nested);
                running.Add(nestedCoroutine);
                c.owner.runningCoroutines++;
                c.waitObject = nestedCoroutine;
                c.wait = Wait.Child;
                Step(nestedCoroutine);
                if (nestedCoroutine.finished)
                {
                    c.wait = Wait.None;
                    return !c.finished;
                }
                return false;
            }
            c.wait = Wait.NextFrame;
            return false;
        }

        static bool KeepWaiting(Coroutine c, CustomYieldInstruction custom)
        {
            try
            {
                return custom.keepWaiting;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c, false);
                return false;
            }
        }

        // Ends a coroutine; coroutines waiting on one that completed (not stopped) go on at once.
        static void Finish(Coroutine c, bool completed)
        {
            if (c.finished)
            {
                return;
            }
            c.finished = true;
            c.wait = Wait.None;
            if (c.owner != null && c.owner.runningCoroutines > 0)
            {
                c.owner.runningCoroutines--;
            }
            if (!completed)
            {
                return;
            }
            foreach (Coroutine waiter in running.ToArray())
            {
                if (!waiter.finished && waiter.wait == Wait.Child && ReferenceEquals(waiter.waitObject, c))
                {
                    Step(waiter);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.finished && ReferenceEquals(c.owner, owner))
                {
                    Finish(c, false);
                }
            }
        }

        // After Update: coroutines waiting for the next frame, seconds, a condition or an async operation.
        internal static void RunFramePhase()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.finished || Time.frames < c.readyFrame)
                {
                    continue;
                }
                if (Object.IsNull(c.owner))
                {
                    Finish(c, false);
                    continue;
                }
                switch (c.wait)
                {
                    case Wait.NextFrame:
                        Step(c);
                        break;
                    case Wait.Seconds:
                        if (Time.timeD + 1e-9 >= c.resumeTime)
                        {
                            Step(c);
                        }
                        break;
                    case Wait.Custom:
                        if (!KeepWaiting(c, (CustomYieldInstruction)c.waitObject) && !c.finished)
                        {
                            Step(c);
                        }
                        break;
                    case Wait.Async:
                        if (((AsyncOperation)c.waitObject).isDone)
                        {
                            Step(c);
                        }
                        break;
                }
            }
        }

        internal static void RunFixedPhase()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.finished && c.wait == Wait.FixedUpdate && Time.fixedSteps >= c.readyFixedStep && !Object.IsNull(c.owner))
                {
                    Step(c);
                }
            }
        }

        internal static void RunEndOfFramePhase()
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.finished && c.wait == Wait.EndOfFrame && Time.frames >= c.readyFrame && !Object.IsNull(c.owner))
                {
                    Step(c);
                }
            }
        }

        internal static void Compact()
        {
            running.RemoveAll(c => c.finished);
        }

        internal static void Clear()
        {
            foreach (Coroutine c in running)
            {
                c.finished = true;
            }
            running.Clear();
        }
    }
}
