// Stand-in for the engine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine: the host steps it after Update (or at the end of the frame) until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal bool atEndOfFrame;
        double resumeAt;
        int steppedInFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Whether the coroutine's wait is over in this frame's coroutine step.
        internal bool Ready
        {
            get { return !done && !atEndOfFrame && steppedInFrame != EngineHost.FrameCount && EngineHost.Now + EngineHost.TimeTolerance >= resumeAt; }
        }

        // Runs the routine to its next yield and notes what it waits for.
        internal void Step()
        {
            steppedInFrame = EngineHost.FrameCount;
            atEndOfFrame = false;
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (System.Exception exception)
            {
                done = true;
                EngineHost.Report(exception);
                return;
            }
            object wait = routine.Current;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null) resumeAt = EngineHost.Now + seconds.seconds;
            else if (wait is WaitForEndOfFrame) atEndOfFrame = true;
        }
    }
}
