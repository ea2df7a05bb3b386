// Stand-in for the Squared.Task library: yielded by a task to start another task without waiting
// for it.

using System.Collections.Generic;

namespace Squared.Task
{
    public class Start
    {
        public readonly IEnumerator<object> Task;
        public readonly TaskExecutionPolicy ExecutionPolicy;

        public Start(IEnumerator<object> task, TaskExecutionPolicy executionPolicy)
        {
            Task = task;
            ExecutionPolicy = executionPolicy;
        }
    }
}
