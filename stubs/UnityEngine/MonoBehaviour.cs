// Stand-in for UnityEngine.MonoBehaviour with Invoke by method name and coroutines, both in scaled time, and the
// yield instructions the game uses.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        /// <summary>Runs the routine to its first yield at once; an inactive object cannot start one, like Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.isLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(co => co.owner == this);
        }

        /// <summary>Runs even while the object is inactive, like Unity; dropped when the object is destroyed.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.target == this && i.methodName == methodName);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.methodName == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator _routine;
        internal object waitingFor;
        internal float resumeTime;
        internal int stepFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
        }

        internal bool endOfFrame { get { return waitingFor is WaitForEndOfFrame; } }

        /// <summary>
        /// ready stays false for any other yielded value, such as a number or a string, whereas
        /// Unity resumes the coroutine on the next frame for those.
        /// </summary>
        internal bool ready
        {
            get
            {
                if (waitingFor == null)
                {
                    return stepFrame < Time.frameCount;
                }
                if (waitingFor is WaitForSeconds)
                {
                    return Time.time >= resumeTime;
                }
                if (waitingFor is AsyncOperation operation)
                {
                    return operation.isDone;
                }
                if (waitingFor is Coroutine inner)
                {
                    return inner.done;
                }
                return false;
            }
        }

        internal void Step()
        {
            stepFrame = Time.frameCount;
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            waitingFor = _routine.Current;
            if (waitingFor is WaitForSeconds wait)
            {
                resumeTime = Time.time + wait.seconds;
            }
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
