// Stand-in for the Squared.Task library: a future carrying a result of type T.

using System;
using System.Collections.Generic;

namespace Squared.Task
{
    public class Future<T> : IFuture
    {
        readonly object _lock = new object();
        bool _completed;
        T _result;
        Exception _error;
        List<Action<IFuture>> _handlers = new List<Action<IFuture>>();

        public bool Failed
        {
            get { lock (_lock) return _completed && _error != null; }
        }

        public Exception Error
        {
            get { lock (_lock) return _error; }
        }

        /// <summary>
        /// Throws when the future has not completed yet, or has failed (with the error as the
        /// inner exception).
        /// </summary>
        public T Result
        {
            get
            {
                lock (_lock)
                {
                    if (!_completed)
                        throw new InvalidOperationException("The future has not completed");
                    if (_error != null)
                        throw new InvalidOperationException("The future failed", _error);
                    return _result;
                }
            }
        }

        internal void SetResult(T result)
        {
            Complete(result, null);
        }

        internal void Fail(Exception error)
        {
            Complete(default(T), error);
        }

        void Complete(T result, Exception error)
        {
            List<Action<IFuture>> handlers;
            lock (_lock)
            {
                if (_completed)
                    throw new InvalidOperationException("The future has already completed");
                _completed = true;
                _result = result;
                _error = error;
                handlers = _handlers;
                _handlers = null;
            }

            foreach (var handler in handlers)
                handler(this);
        }

        public void RegisterOnComplete(Action<IFuture> handler)
        {
            lock (_lock)
            {
                if (!_completed)
                {
                    _handlers.Add(handler);
                    return;
                }
            }

            handler(this);
        }
    }
}
