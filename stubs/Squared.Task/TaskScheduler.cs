// Stand-in for the Squared.Task library: the scheduler that runs IEnumerator<object> tasks.

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Squared.Task
{
    /// <summary>
    /// Runs IEnumerator<object> tasks. Each value a task yields is waited on before the task goes
    /// on: an IFuture, a System.Threading.Tasks.Task, another IEnumerator<object> (run as a
    /// subtask; its failure fails this task), a Start (launched, not waited on) or null (one step).
    /// Yielding a failed future does not throw; the task reads Failed and Error itself.
    /// </summary>
    public class TaskScheduler
    {
        readonly ConcurrentQueue<Action> _workItems = new ConcurrentQueue<Action>();
        readonly ConcurrentDictionary<IFuture, TaskRunner> _waitingForAwait = new ConcurrentDictionary<IFuture, TaskRunner>();

        public IFuture Start(IEnumerator<object> task, TaskExecutionPolicy executionPolicy)
        {
            var runner = new TaskRunner(this, task, executionPolicy);

            if (executionPolicy == TaskExecutionPolicy.RunWhenFutureAwaited)
                _waitingForAwait[runner.Future] = runner;
            else
                runner.Schedule();

            return runner.Future;
        }

        /// <summary>
        /// Runs, on the calling thread, the steps that were ready when the call began.
        /// </summary>
        public void Step()
        {
            int count = _workItems.Count;
            Action workItem;
            while (count-- > 0 && _workItems.TryDequeue(out workItem))
                workItem();
        }

        internal void QueueWorkItem(Action workItem)
        {
            _workItems.Enqueue(workItem);
        }

        /// <summary>
        /// Starts the task behind a RunWhenFutureAwaited future the first time it is awaited.
        /// </summary>
        internal void OnFutureAwaited(IFuture future)
        {
            TaskRunner runner;
            if (_waitingForAwait.TryRemove(future, out runner))
                runner.Schedule();
        }
    }
}
