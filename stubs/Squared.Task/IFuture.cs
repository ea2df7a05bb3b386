// Stand-in for the Squared.Task library: the common face of every future the replacement hands out.

using System;

namespace Squared.Task
{
    /// <summary>
    /// A value or an error that becomes available once; a task waits for it by yielding it.
    /// </summary>
    public interface IFuture
    {
        bool Failed { get; }
        Exception Error { get; }
        /// <summary>
        /// Runs handler once the future completes; at once if it already has.
        /// </summary>
        void RegisterOnComplete(Action<IFuture> handler);
    }
}
