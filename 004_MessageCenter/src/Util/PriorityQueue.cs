/*
 * Two-level FIFO queue shared between producer threads and a reader, with edge-triggered
 * notifications. Push raises OnReadable only on the first push after the queue was marked drained.
 * The reader then calls Read until it returns null, and at that point a pool-thread task marks the
 * queue drained again, raises OnDrainAsync, and raises OnReadable again if items slipped in
 * meanwhile. Each flag has its own lock, and no lock is held while handlers run.
 */
using MessageCenter.Logs;
using System;
using System.Collections.Generic;
using System.Threading;

namespace MessageCenter.Util {
    internal sealed class PriorityQueue<T> : IDisposable {
        internal event EventHandler OnDrainAsync;
        // Raised on a pool thread when Read() finds both queues empty.
        // While one such notification is pending, no further one is queued.

        private bool _disposed = false;
        /// <summary>
        /// Read and written under its own lock because Dispose and the pool-thread drain task run
        /// on different threads.
        /// </summary>
        private bool IsDisposed {
            get { lock(DisposedLock) { return _disposed; } }
            set { lock(DisposedLock) { _disposed = value; } }
        }

        // Raised by Push() when the queue had been drained before.
        internal event EventHandler OnReadable;

        /// <summary>
        /// True from scheduling a drain task until that task has marked the queue drained, so
        /// repeated empty Reads schedule only one task.
        /// </summary>
        private bool EmittingDrain = false;
        private readonly object QueueLock = new object();
        private readonly object DisposedLock = new object();
        private readonly object EmitDrainLock = new object();
        private readonly object IsDrainedLock = new object();

        private readonly Queue<T> HighQueue = new Queue<T>();
        private readonly Queue<T> NormQueue = new Queue<T>();

        /// <summary>
        /// True means the next Push must raise OnReadable; it starts true so the very first Push
        /// notifies.
        /// </summary>
        private bool IsDrained = true;

        private EventLog Log;
        public PriorityQueue(EventLog log) { Log = log; }

        private int Count {
            // Read calls this while already holding QueueLock; Monitor locks are re-entrant on the
            // same thread, so that does not deadlock.
            get { lock(QueueLock) { return HighQueue.Count + NormQueue.Count; } }
        }

        public void Push(T item, bool highPriority) {
            // Null items are dropped; for non-nullable value types this comparison is always
            // false.
            if(item == null || IsDisposed)
                return;

            lock(QueueLock)
                (highPriority ? HighQueue : NormQueue)?.Enqueue(item);

            // Testing and clearing under one lock lets exactly one of several concurrent pushers
            // raise OnReadable after a drain.
            lock(IsDrainedLock) {
                if(!IsDrained)
                    return;
                IsDrained = false;
            }

            OnReadable.Emit(this, EventArgs.Empty);
        }

        // Extracts up to 'wanted' items, high-priority ones first,
        //  OR null if zero items in queue.
        //  OR null if disposed.
        public T[] Read(int wanted) {
            if(IsDisposed)
                return null;

            if(wanted <= 0)
                throw new ArgumentOutOfRangeException(nameof(wanted));

            T[] result = null;
            bool wasDrained = false;

            lock(QueueLock) {
                // Example: with 2 high and 5 normal items and wanted 4, the result holds both high
                // items followed by the 2 oldest normal ones.
                int numReady = Math.Min(Count, wanted);

                if(numReady <= 0) {
                    wasDrained = true;
                } else {
                    result = new T[numReady];
                    int i = 0;
                    for(; i < numReady && HighQueue.Count > 0; i++)
                        result[i] = HighQueue.Dequeue();
                    for(; i < numReady && NormQueue.Count > 0; i++)
                        result[i] = NormQueue.Dequeue();
                }
            }

            // Only an empty queue reaches the drain path; a partial read leaves IsDrained false,
            // so Push stays silent until the reader empties the queue.
            if(wasDrained) {
                bool emitDrain = false;

                lock(EmitDrainLock)
                    if(!EmittingDrain)
                        EmittingDrain = emitDrain = true;

                if(emitDrain)
                    ThreadPool.QueueUserWorkItem(delegate {
                        // A Dispose between scheduling and running suppresses both notifications.
                        if(IsDisposed)
                            return;
                        // IsDrained is set before EmittingDrain is cleared, so a Read finding the
                        // queue empty in between does not schedule a second task.
                        lock(IsDrainedLock)
                            IsDrained = true;
                        lock(EmitDrainLock)
                            EmittingDrain = false;

                        try {
                            OnDrainAsync.Emit(this, EventArgs.Empty);
                        } catch(Exception err) {
                            Log?.Add(new ErrorEvent(err, nameof(PriorityQueue<object>) + "#" + nameof(OnDrainAsync)));
                        }

                        // An item pushed before IsDrained was set back raised no OnReadable, so
                        // raise it here when items are waiting and no Push has raised it since.
                        bool readable = false;
                        if(Count > 0)
                            lock(IsDrainedLock)
                                if(IsDrained) {
                                    IsDrained = false;
                                    readable = true;
                                }
                        if(readable) {
                            try {
                                OnReadable.Emit(this, EventArgs.Empty);
                            } catch(Exception err) {
                                Log?.Add(new ErrorEvent(err, nameof(PriorityQueue<object>) + "#" + nameof(OnReadable)));
                            }
                        }
                    });
            }
            return result;
        }

        /// <summary>
        /// Clearing the handlers keeps pending drain tasks and later pushes from reaching
        /// subscribers, and Read then yields null, so items still queued are not handed out.
        /// </summary>
        public void Dispose() {
            IsDisposed = true;
            OnReadable = null;
            OnDrainAsync = null;
        }
    }
}
