/*
 * Implements a first-in, first-out queue of objects stored in a circular array. In that array,
 * first indexes the oldest element, end indexes the slot the next Enqueue writes, and count tells
 * an empty array from a full one when first equals end. Enqueue grows the array through
 * EnsureCapacity and SetCapacity, which also unwrap the elements so they start at index zero.
 * Dequeue, Peek, Contains, CopyTo and the nested Enumerator all walk from first, wrapping modulo
 * the array length. Enqueue, Dequeue, Clear and any resize bump version, which the Enumerator
 * captures when created and compares in MoveNext.
 */
namespace System.Collections {
    using System;
    public class Queue : System.Object, System.Collections.ICollection, System.Collections.IEnumerable, System.ICloneable {
        private const System.Single defaultGrowFactor = 2f;
        private const System.Int32 defaultCapacity = 4;
        private System.Object[] items;
        private System.Int32 first;
        private System.Int32 end;
        /// <summary>
        /// Needed alongside first and end, because first == end holds both when the queue is empty
        /// and when every slot is filled.
        /// </summary>
        private System.Int32 count;
        /// <summary>
        /// Multiplier applied to the current array length when Enqueue needs room: a length of 4
        /// with factor 2 grows to 8.
        /// </summary>
        private System.Single growFactor;
        private System.Int32 version;
        /// <summary>
        /// Handed out by SyncRoot for callers to lock on; the queue itself takes no lock, matching
        /// IsSynchronized returning false.
        /// </summary>
        private System.Object syncRoot = new System.Object();
        public Queue() : this(defaultCapacity, defaultGrowFactor) {
        }
        public Queue(System.Int32 capacity) : this(capacity, defaultGrowFactor) {
        }
        public Queue(System.Int32 capacity, System.Single growFactor) {
            if (capacity < 0) {
                throw new System.ArgumentOutOfRangeException();
            }
            // A capacity of zero is accepted; EnsureCapacity treats a zero-length array by jumping
            // to defaultCapacity.
            items = new System.Object[capacity];
            first = 0;
            end = 0;
            count = 0;
            this.growFactor = growFactor;
        }
        public Queue(System.Collections.ICollection collection) {
            if (collection == null) {
                throw new System.ArgumentNullException();
            }
            first = 0;
            version = 0;
            count = 0;
            System.Int32 capacity = GetCollectionCount(collection);
            // The array gets at least defaultCapacity slots, so a 2-element collection still
            // starts with 4 slots.
            capacity = System.Math.Max(defaultCapacity, capacity);
            items = new System.Object[capacity];
            System.Collections.IEnumerator enumerator = collection.GetEnumerator();
            while (enumerator.MoveNext()) {
                items[end] = enumerator.Current;
                count++;
                // end stays one past the last written slot and wraps to 0 when the array fills
                // exactly, e.g. 4 elements into 4 slots leave end 0, equal to first, as a full
                // queue.
                end = count % items.Length;
            }
        }
        /// <summary>
        /// Used by Clone: the slot array is copied so later enqueues on either queue do not disturb
        /// the other, while the stored objects are the same references; the clone's version
        /// restarts at 0.
        /// </summary>
        private Queue(System.Collections.Queue other) {
            items = new System.Object[other.items.Length];
            other.items.CopyTo(items, 0);
            first = other.first;
            end = other.end;
            count = other.count;
            growFactor = other.growFactor;
            version = 0;
        }
        public void Enqueue(System.Object item) {
            EnsureCapacity(count + 1);
            items[end] = item;
            // Advances the write slot with wraparound: with length 4 and end 3, end becomes 0.
            end = (end + 1) % items.Length;
            count++;
            version++;
        }
        public System.Object Dequeue() {
            if (count == 0) {
                throw new System.InvalidOperationException();
            }
            System.Object item = items[first];
            // Clears the vacated slot so the array no longer keeps the dequeued object reachable.
            items[first] = null;
            first = (first + 1) % items.Length;
            count--;
            version++;
            return item;
        }
        public System.Object Peek() {
            if (count == 0) {
                throw new System.InvalidOperationException();
            }
            return items[first];
        }
        public System.Boolean Contains(System.Object item) {
            // Visits exactly count slots starting at first and wrapping; the static Object.Equals
            // lets a null item match a null slot.
            System.Int32 position = first;
            for (System.Int32 i = 0; i < count; i++) {
                System.Object current = items[position];
                if (System.Object.Equals(item, current)) {
                    return true;
                }
                position = (position + 1) % items.Length;
            }
            return false;
        }
        public void Clear() {
            System.Array.Clear(items, 0, items.Length);
            first = 0;
            end = 0;
            count = 0;
            version++;
        }
        public void TrimToSize() {
            if (count < items.Length) {
                // With count 0 this leaves a zero-length array; the next Enqueue then grows it to
                // defaultCapacity.
                SetCapacity(count);
            }
        }
        public System.Object[] ToArray() {
            System.Object[] result = new System.Object[count];
            ((System.Collections.ICollection)this).CopyTo(result, 0);
            return result;
        }
        public void CopyTo(System.Array array, System.Int32 index) {
            if (array == null) {
                throw new System.ArgumentNullException();
            }
            // index equal to array.Length is allowed, so an empty queue can be copied to the very
            // end of an array.
            if (index < 0 || index > array.Length) {
                throw new System.ArgumentOutOfRangeException();
            }
            if (array.Length - index < count) {
                throw new System.ArgumentException();
            }
            if (count == 0) {
                return;
            }
            // first < end means the occupied slots are one contiguous run; otherwise they wrap
            // past the array end, or the array is full with first == end.
            if (first < end) {
                System.Array.Copy(items, first, array, index, count);
                return;
            }
            // Example: length 8, first 6, end 2, count 4 copies slots 6 and 7, then slots 0 and 1
            // after them.
            System.Int32 headLength = items.Length - first;
            System.Array.Copy(items, first, array, index, headLength);
            // end of 0 means the head run reached the array end exactly and nothing wrapped to the
            // front.
            if (end != 0) {
                System.Array.Copy(items, 0, array, index + headLength, end);
            }
        }
        public System.Int32 Count {
            get { return count; }
        }
        public System.Boolean IsSynchronized {
            get { return false; }
        }
        public System.Object SyncRoot {
            get { return syncRoot; }
        }
        public System.Collections.IEnumerator GetEnumerator() {
            return new Enumerator(this);
        }
        public System.Object Clone() { return new Queue(this); }
        /// <summary>
        /// Uses ICollection.Count when available; otherwise enumerates once to count the elements.
        /// </summary>
        private static System.Int32 GetCollectionCount(System.Collections.IEnumerable collection) {
            System.Int32 result = 0;
            System.Collections.ICollection sized = collection as System.Collections.ICollection;
            if (sized != null) {
                result = sized.Count;
            } else {
                System.Collections.IEnumerator enumerator = collection.GetEnumerator();
                while (enumerator.MoveNext()) {
                    result++;
                }
            }
            return result;
        }
        private void EnsureCapacity(System.Int32 capacity) {
            if (items.Length < capacity) {
                // An empty array jumps to defaultCapacity, otherwise the length is multiplied by
                // growFactor and truncated; the Max below guarantees at least the requested size.
                System.Int32 newCapacity = items.Length == 0 ? defaultCapacity : (System.Int32)(items.Length * growFactor);
                newCapacity = System.Math.Max(newCapacity, capacity);
                SetCapacity(newCapacity);
            }
        }
        private void SetCapacity(System.Int32 capacity) {
            System.Object[] newItems = new System.Object[capacity];
            if (count > 0) {
                if (first < end) {
                    System.Array.Copy(items, first, newItems, 0, count);
                } else {
                    // Unwraps the two runs so the oldest element lands at index 0 in the new
                    // array.
                    System.Array.Copy(items, first, newItems, 0, items.Length - first);
                    System.Array.Copy(items, 0, newItems, items.Length - first, end);
                }
            }
            items = newItems;
            first = 0;
            // The zero check avoids modulo by zero after TrimToSize on an empty queue; a full new
            // array gets end 0.
            end = capacity == 0 ? 0 : count % capacity;
            // A resize moves every element, so enumerators created before it must fail on their
            // next MoveNext.
            version++;
        }
        /// <summary>
        /// Keeps a reference to the queue and reads its live first, end, count and items; position
        /// is -1 before the first MoveNext.
        /// </summary>
        public struct Enumerator : System.Collections.IEnumerator {
            private System.Int32 position;
            private Queue queue;
            private System.Int32 initialVersion;
            internal Enumerator(Queue queue) {
                this.queue = queue;
                position = -1;
                initialVersion = this.queue.version;
            }
            public System.Object Current {
                get {
                    // Throws before the first MoveNext or on an empty queue, then rejects
                    // positions in the gap: [end, first) for a wrapped layout, or anything at or
                    // past end for a contiguous one.
                    if (position == -1 || queue.count == 0) {
                        throw new System.InvalidOperationException();
                    }
                    if (queue.first >= queue.end) {
                        if (position < queue.first && position >= queue.end) {
                            throw new System.InvalidOperationException();
                        }
                    } else if (position >= queue.end) {
                        throw new System.InvalidOperationException();
                    }
                    return queue.items[position];
                }
            }
            public System.Boolean MoveNext() {
                if (initialVersion != queue.version) {
                    throw new System.InvalidOperationException();
                }
                if (position == -1) {
                    position = queue.first;
                    // The first call lands on the oldest element and reports whether there is one.
                    return queue.Count > 0;
                }
                if (queue.count == 0) {
                    return false;
                }
                position = (position + 1) % queue.items.Length;
                if (queue.first >= queue.end) {
                    // Example: length 4, first 2, end 1, count 3 yields positions 2, 3, 0; the
                    // next step to 1 fails both range tests. In a full queue the step back onto
                    // first ends the walk.
                    return position != queue.first && (position >= queue.first || position < queue.end);
                }
                return position < queue.end;
            }
            public void Reset() {
                // Returns to the before-first state, so the next MoveNext restarts at queue.first.
                position = -1;
            }
        }
    }
}
