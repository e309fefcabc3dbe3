/*
 * Provides a cache that never holds anything. Count is zero, Add discards its argument, Get
 * returns null, and enumeration ends at once.
 */
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// APP空对象缓存器（无实例对象）
    /// </summary>
    internal class BaseAppEmptyCache : IAppCache
    {
        public int Count => 0;

        public void Add(object param)
        {
        }

        public object Get()
        {
            return null;
        }

        public void Free(object param)
        {
        }

        public void Clear()
        {
        }

        public IEnumerator<object> GetEnumerator()
        {
            return new AppEmptyCacheEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppEmptyCacheEnumerator();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// APP空对象缓存器的对象迭代器
        /// </summary>
        internal class AppEmptyCacheEnumerator : IEnumerator<object>
        {
            public object Current => null;

            /// <summary>
            /// Returning false on the first call makes every enumeration of this cache empty.
            /// </summary>
            public bool MoveNext()
            {
                return false;
            }

            public void Reset()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
