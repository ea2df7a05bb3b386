// Stand-in for the Squared.Task library: makes futures from work run on another thread.

using System;
using SysTask = System.Threading.Tasks.Task;

namespace Squared.Task
{
    public static class Future
    {
        /// <summary>
        /// Runs action on a thread-pool worker; the future completes when it returns, or fails
        /// with what it throws.
        /// </summary>
        public static Future<object> RunInThread(Action action)
        {
            return RunInThread<object>(() =>
            {
                action();
                return null;
            });
        }

        public static Future<T> RunInThread<T>(Func<T> func)
        {
            return FromTask(SysTask.Run(func));
        }

        internal static Future<object> FromTask(SysTask task)
        {
            return Complete<object>(task, () => null);
        }

        internal static Future<T> FromTask<T>(System.Threading.Tasks.Task<T> task)
        {
            return Complete(task, () => task.Result);
        }

        /// <summary>
        /// A future that fails with what the task throws, or completes with result once it is done.
        /// </summary>
        static Future<T> Complete<T>(SysTask task, Func<T> result)
        {
            var future = new Future<T>();
            task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                    future.Fail(t.Exception.InnerException);
                else if (t.IsCanceled)
                    future.Fail(new OperationCanceledException());
                else
                    future.SetResult(result());
            });
            return future;
        }
    }
}
