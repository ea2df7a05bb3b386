// Stand-in for the Squared.Task library (a cooperative task scheduler for IEnumerator<object>
// tasks): how a started task runs.

namespace Squared.Task
{
    /// <summary>
    /// Where and when a started task runs.
    /// </summary>
    public enum TaskExecutionPolicy
    {
        /// <summary>
        /// The task does not run until its future is yielded by another task; it is then stepped
        /// by TaskScheduler.Step on the thread that calls Step (the game's update thread).
        /// </summary>
        RunWhenFutureAwaited,
        /// <summary>
        /// The task starts at once and its steps run on thread-pool workers.
        /// </summary>
        RunOnThreadPool
    }
}
