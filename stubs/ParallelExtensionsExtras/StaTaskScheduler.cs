// Stand-in for StaTaskScheduler of ParallelExtensionsExtras (not served here): runs tasks on its own STA threads.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace System.Threading.Tasks.Schedulers
{
    public sealed class StaTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> _tasks = new BlockingCollection<Task>();
        private readonly List<Thread> _threads;

        public StaTaskScheduler(int numberOfThreads)
        {
            if (numberOfThreads < 1)
                throw new ArgumentOutOfRangeException(nameof(numberOfThreads));
            _threads = Enumerable.Range(0, numberOfThreads).Select(_ =>
            {
                var thread = new Thread(() =>
                {
                    foreach (var task in _tasks.GetConsumingEnumerable())
                        TryExecuteTask(task);
                }) { IsBackground = true };
                if (OperatingSystem.IsWindows())
                    thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                return thread;
            }).ToList();
        }

        public override int MaximumConcurrencyLevel => _threads.Count;

        protected override void QueueTask(Task task) => _tasks.Add(task);

        protected override IEnumerable<Task> GetScheduledTasks() => _tasks.ToArray();

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) =>
            Thread.CurrentThread.GetApartmentState() == ApartmentState.STA && TryExecuteTask(task);

        public void Dispose()
        {
            _tasks.CompleteAdding();
            foreach (var thread in _threads)
                thread.Join();
            _tasks.Dispose();
        }
    }
}
