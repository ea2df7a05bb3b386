// Stand-in for the Squared.Task library: steps one task and completes its future.

using System;
using System.Collections.Generic;
using System.Threading;

namespace Squared.Task
{
    internal class TaskRunner
    {
        readonly TaskScheduler _scheduler;
        readonly IEnumerator<object> _task;
        readonly TaskExecutionPolicy _policy;
        public readonly Future<object> Future = new Future<object>();
        Exception _subtaskError;

        public TaskRunner(TaskScheduler scheduler, IEnumerator<object> task, TaskExecutionPolicy policy)
        {
            _scheduler = scheduler;
            _task = task;
            _policy = policy;
        }

        public void Schedule()
        {
            if (_policy == TaskExecutionPolicy.RunOnThreadPool)
                ThreadPool.QueueUserWorkItem(_ => Step());
            else
                _scheduler.QueueWorkItem(Step);
        }

        void Step()
        {
            object yielded;
            try
            {
                if (_subtaskError != null)
                    throw _subtaskError;

                if (!_task.MoveNext())
                {
                    _task.Dispose();
                    Future.SetResult(null);
                    return;
                }

                yielded = _task.Current;
            }
            catch (Exception exc)
            {
                try
                {
                    _task.Dispose();
                }
                catch (Exception)
                {
                }
                Future.Fail(exc);
                return;
            }

            WaitFor(yielded);
        }

        void WaitFor(object yielded)
        {
            var future = yielded as IFuture;
            var systemTask = yielded as System.Threading.Tasks.Task;
            var subtask = yielded as IEnumerator<object>;
            var start = yielded as Start;

            if (future != null)
            {
                _scheduler.OnFutureAwaited(future);
                future.RegisterOnComplete(_ => Schedule());
            }
            else if (systemTask != null)
            {
                systemTask.ContinueWith(_ => Schedule());
            }
            else if (subtask != null)
            {
                var fSubtask = _scheduler.Start(subtask, _policy);
                _scheduler.OnFutureAwaited(fSubtask);
                fSubtask.RegisterOnComplete(f =>
                {
                    _subtaskError = f.Error;
                    Schedule();
                });
            }
            else
            {
                if (start != null)
                    _scheduler.Start(start.Task, start.ExecutionPolicy);
                Schedule();
            }
        }
    }
}
