/*
 * Keeps a one-to-one key/value mapping under a single lock, so each value belongs to at most one
 * key and lookups work in both directions.
 */
using System.Collections.Generic;

namespace MessageCenter.Util {
    // Synchronized wrapper of a KV dictionary and its reverse.
    internal class SyncKeyValueSet<TKey, TVal> {

        internal int Count {
            get {
                lock(Lock)
                    return forward.Count;
            }
        }

        private readonly Dictionary<TKey, TVal> forward = new Dictionary<TKey, TVal>();
        private readonly Dictionary<TVal, TKey> reverse = new Dictionary<TVal, TKey>();
        private readonly object Lock = new object();

        /// <summary>
        /// Returns false with the default value when the key is absent.
        /// </summary>
        public bool Get(TKey key, out TVal val) {
            lock(Lock) {
                if(forward.ContainsKey(key)) {
                    val = forward[key];
                    return true;
                }

            }
            val = default(TVal);
            return false;
        }

        /// <summary>
        /// Example: with a→1 and b→2, Set(a, 2) unlinks 1 from a, evicts b because it held 2, and
        /// leaves only a→2.
        /// </summary>
        public void Set(TKey key, TVal val) {
            lock(Lock) {
                TVal old;
                if(forward.TryGetValue(key, out old))
                    reverse.Remove(old);

                if(reverse.ContainsKey(val))
                    forward.Remove(reverse[val]);

                forward[key] = val;
                reverse[val] = key;
            }
        }

        public void Clear() {
            lock(Lock) {
                forward.Clear();
                reverse.Clear();
            }
        }
    }
}
