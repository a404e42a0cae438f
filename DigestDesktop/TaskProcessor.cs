/*
 * Defines the lifecycle states shared by tasks and the dispatcher. Start moves a processor to
 * Executing, and subclasses report the end through SuccessfulFinished or TerminatedFinished. Stop
 * or NeedTerminate ask a processor to end. IsFinished is what the dispatcher polls before
 * releasing a task.
 */
namespace Ralrilor.Digest
{
    public enum ProcessorState
    {
        Unstarted = 0,
        Executing = 1,
        Done = 2,
        TerminationRequired = 3,
        Terminated = 4,
        Stopped =5
    }

    public class TaskProcessor
    {
        private ProcessorState state = ProcessorState.Unstarted;
        public ProcessorState State
        {
            get { return state; }
        }

        public virtual void Start()
        {
            // Sets Executing regardless of the current state, including a finished one.
            state = ProcessorState.Executing;
        }

        protected virtual void SuccessfulFinished()
        {
            if (state == ProcessorState.Executing)
            {
                state = ProcessorState.Done;
            }
        }

        protected virtual void TerminatedFinished()
        {
            if (state == ProcessorState.TerminationRequired)
            {
                state = ProcessorState.Terminated;
            }
        }

        /// <summary>
        /// An executing processor only receives a request and must call TerminatedFinished itself,
        /// while an unstarted one ends at once.
        /// </summary>
        public virtual void Stop()
        {
            if (state == ProcessorState.Executing)
            {
                state = ProcessorState.TerminationRequired;
            }
            if (state == ProcessorState.Unstarted)
            { 
                state = ProcessorState.Terminated;
            }
        }

        public bool IsExecuting()
        {
            return State == ProcessorState.Executing;
        }

        public bool IsTerminationRequired()
        {
            return State == ProcessorState.TerminationRequired;
        }

        /// <summary>
        /// Unlike Stop, this sets the request from any state, including a finished one.
        /// </summary>
        public void NeedTerminate()
        {
            state = ProcessorState.TerminationRequired;
        }

        public bool IsFinished()
        {
            return State == ProcessorState.Done ||
                   State == ProcessorState.Terminated;
        }
    }
}
