/*
 * A bounded set that keeps insertion order and, once it holds more than Limit items, drops the
 * oldest, with every operation taken under one lock. The HashSet answers membership and rejects
 * duplicates. The Queue records arrival order, so Trim can evict from the front and remove the
 * same item from the set.
 */
using System;
using System.Threading;

namespace MessageCenter {
    internal sealed class SyncOrderedSet<T> {
        private readonly object Lock = new object();
        private uint Limit;

        private System.Collections.Generic.Queue<T> Queue =
            new System.Collections.Generic.Queue<T>();

        private System.Collections.Generic.HashSet<T> Set =
            new System.Collections.Generic.HashSet<T>();

        public SyncOrderedSet(uint limit) {
            Limit = limit;
        }

        public T[] ToArray() {
            // Taken under Lock, like the other members.
            lock (Lock) {
                return Queue.ToArray();
            }
        }

        public bool Contains(T item) {
            if (item == null) {
                return false;
            }
            lock (Lock) {
                return Set.Contains(item);
            }
        }

        public bool Add(T item) {
            // A limit of 0 stores nothing, and null items are refused. Re-adding an item that is
            // still held returns false and does not move it to the back.
            if (Limit == 0 || item == null) {
                return false;
            }
            Boolean result = false;
            lock (Lock) {
                if (Set.Add(item)) {
                    Queue.Enqueue(item);
                    result = true;
                }
                Trim();
            }
            return result;
        }

        public void Add(T[] items) {
            if (Limit == 0 || items == null) {
                return;
            }
            lock (Lock) {
                foreach (var item in items) {
                    if (item != null) {
                        if (Set.Add(item)) {
                            Queue.Enqueue(item);
                        }
                    }
                }
                Trim();
            }
        }

        /// <summary>
        /// For example, with Limit 2, adding a, b and c leaves b and c. Adding a again then
        /// succeeds, because a was evicted.
        /// </summary>
        private void Trim() {
            lock (Lock) {
                while (Queue.Count > Limit) {
                    Set.Remove(Queue.Dequeue());
                }
            }
        }
    }
}
