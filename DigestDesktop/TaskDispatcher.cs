/*
 * Runs queued TaskProcessor instances with bounded concurrency, and is itself a TaskProcessor
 * whose Start launches a background manager thread. TryAddTask appends to a waiting queue. Every
 * 20 ms the manager drops finished tasks from the active list and promotes waiting tasks, starting
 * each, until the active limit is reached. Wherever both collections are held, they are locked in
 * the same order, active first. Stop requests termination and aborts the thread, and Restart
 * builds a new thread so the dispatcher can run again.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Ralrilor.Digest
{
    public class TaskDispatcher : TaskProcessor
    {
        public readonly String Identifier = "TaskDispatcher";

        private Thread managerThread;
        /// <summary>
        /// Tasks already started by the manager; an entry leaves only once IsFinished reports true.
        /// </summary>
        private List<TaskProcessor> activeTasks = new List<TaskProcessor>();
        /// <summary>
        /// Tasks accepted by TryAddTask but not yet started, served in arrival order.
        /// </summary>
        private Queue<TaskProcessor> anticipantTasks = new Queue<TaskProcessor>();

        private int maxActiveTaskCount = 5;
        /// <summary>
        /// A change takes effect on the manager's next pass. Lowering the limit never stops running
        /// tasks; it only delays promotion.
        /// </summary>
        public int MaxActiveTaskCount
        {
            get { return maxActiveTaskCount; }
            set { maxActiveTaskCount = value; }
        }

        private int maxAnticipantTaskCount = 5;
        public int MaxAnticipantTaskCount
        {
            get { return maxAnticipantTaskCount; }
            set { maxAnticipantTaskCount = value; }
        }

        public int CountActiveTasks
        {
            get 
            {
                int res;
                lock (activeTasks)
                {
                    res = activeTasks.Count;
                }
                return res; 
            }
        }

        public int CountAnticipantTasks
        {
            get 
            {
                int res;
                lock (anticipantTasks)
                {
                    res = anticipantTasks.Count;
                }
                return res;
            }
        }

        public List<TaskProcessor> ActiveTask
        {
            get 
            {
                List<TaskProcessor> res;
                lock (activeTasks)
                {
                    // Returns a copy, so callers can iterate without holding the lock while the
                    // manager edits the list.
                    res = new List<TaskProcessor>(activeTasks);
                }
                return res; 
            }
        }

        public TaskDispatcher()
        {
            managerThread = new Thread(Manage);
            // A background thread does not keep the process alive on exit.
            managerThread.IsBackground = true;
        }

        public TaskDispatcher(int maxActiveTaskCount, int maxAnticipantTaskCount)
        {
            managerThread = new Thread(Manage);
            managerThread.IsBackground = true;
            this.maxActiveTaskCount = maxActiveTaskCount;
            this.maxAnticipantTaskCount = maxAnticipantTaskCount;
        }

        public bool TryAddTask(TaskProcessor task)
        {
            lock (activeTasks)
            lock (anticipantTasks)
            {
                // The limit applies to the combined total. For example, with limits 5 and 5 a task
                // is refused once 10 are held, whether 5 run and 5 wait or 3 run and 7 wait.
                if (activeTasks.Count + anticipantTasks.Count >= maxActiveTaskCount + maxAnticipantTaskCount)
                {
                    return false;
                }
                else
                {
                    anticipantTasks.Enqueue(task);
                }
            }
            return true;
        }

        public override void Start()
        {
            base.Start();
            managerThread.Start();
        }

        public override void Stop()
        {
            base.Stop();
            // Abort raises ThreadAbortException in Manage. After the inner handler runs, the
            // exception is raised again and ends the loop through the outer handler.
            managerThread.Abort();
        }

        public virtual void Restart()
        {
            Stop();
            // A Thread object cannot be started a second time, so a new one is created before
            // Start.
            managerThread = new Thread(Manage);
            managerThread.IsBackground = true;
            Start();
        }

        private void Manage()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        List<TaskProcessor> finishedTasks = new List<TaskProcessor>();
                        lock (activeTasks)
                        {
                            int i;
                            for (i = 0; i < activeTasks.Count; i++)
                            {
                                // Finished tasks are collected first and removed afterwards,
                                // because removing inside the index loop would skip entries.
                                if (activeTasks[i].IsFinished())
                                {
                                    finishedTasks.Add(activeTasks[i]);
                                }
                            }
                            foreach (TaskProcessor task in finishedTasks)
                            {
                                activeTasks.Remove(task);
                            }
                            lock (anticipantTasks)
                            {
                                while (activeTasks.Count < MaxActiveTaskCount && anticipantTasks.Count > 0)
                                {
                                    TaskProcessor newTask = anticipantTasks.Dequeue();
                                    // A task that is no longer Unstarted, for example one stopped
                                    // while it was waiting, is dequeued and discarded rather than
                                    // started.
                                    if (newTask.State == ProcessorState.Unstarted)
                                    {
                                        activeTasks.Add(newTask);
                                        newTask.Start();
                                    }
                                }
                            }
                        }
                        Thread.Sleep(20);
                        // Checked after each pass, so a termination request set by Stop ends the
                        // loop with the state moved to Terminated.
                        if (IsTerminationRequired())
                        {
                            TerminatedFinished();
                            break;
                        }
                    }
                    catch (ThreadAbortException)	
                    {
                        // catch 'ThreadAbortException' silently
                    }
                    catch (Exception excp)
                    {
                        // Any other exception from a pass is logged with the dispatcher's
                        // identifier, and the loop continues with the next pass.
                        LogStream.AddString(MessageCategory.Exception, "[" + Identifier + "]" + excp.ToString());
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // catch 'ThreadAbortException' silently
            }
        }

    }
}
