/*
 * Holds at most one object and hands the same one out on every Get. Add refuses a second object,
 * and Clear forgets the object without releasing it. Dispose calls IDisposable.Dispose on the
 * object when it implements that interface. Unlike the singleton cache, it has no factory or
 * parent, so there is no dispose-method or releaser fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// APP会话对象缓存器（有唯一实例对象）
    /// </summary>
    internal class BaseAppSessionCache : IAppCache
    {
        private object __BeanObject;
        public object BeanObject { get => __BeanObject; set => __BeanObject = value; }

        public int Count
        {
            get
            {
                if (__BeanObject != null)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Throws if an object is already held. Call Clear first to replace it.
        /// </summary>
        public void Add(object param)
        {
            if (__BeanObject != null)
            {
                throw new System.Exception("单例对象已存在");
            }
            __BeanObject = param;
        }

        public object Get()
        {
            return __BeanObject;
        }

        /// <summary>
        /// Free does nothing, because the single object stays held until Clear or Dispose.
        /// </summary>
        public void Free(object param)
        {
        }

        public void Clear()
        {
            __BeanObject = null;
        }

        public IEnumerator<object> GetEnumerator()
        {
            // The enumerator yields exactly one item when an object is held, and none otherwise.
            return new AppSessionCacheEnumerator(__BeanObject);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppSessionCacheEnumerator(__BeanObject);
        }

        public void Dispose()
        {
            if (__BeanObject != null)
            {
                (__BeanObject as System.IDisposable)?.Dispose();
                __BeanObject = null;
            }
        }

        /// <summary>
        /// APP会话对象缓存器的对象迭代器
        /// </summary>
        internal class AppSessionCacheEnumerator : IEnumerator<object>, IDisposable
        {
            /// <summary>
            /// Cursor state: -1 means before the first item, 0 means on the held object, and 1
            /// means past the end. Current is null except at 0.
            /// </summary>
            private int curIndex = -1;

            private object __Current;

            public object Current
            {
                get
                {
                    if (curIndex == 0)
                    {
                        return __Current;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            public bool MoveNext()
            {
                if (curIndex == -1 && __Current != null)
                {
                    curIndex = 0;
                    return true;
                }
                else
                {
                    curIndex = 1;
                    return false;
                }
            }

            /// <summary>
            /// Reset returns the cursor to the before-first state, so the same enumerator can yield
            /// the object again.
            /// </summary>
            public void Reset()
            {
                curIndex = -1;
            }

            public void Dispose()
            {
                __Current = 0;
            }

            public AppSessionCacheEnumerator(object param)
            {
                __Current = param;
            }
        }
    }
}
