/*
 * Holds at most one object for a configuration bean. Add fills the empty slot and throws if it is
 * already filled, Get returns the object or null, Free does nothing, and Clear empties the slot
 * without releasing the object. Dispose releases it through IDisposable if the object implements
 * it. Otherwise it uses an IAppBeanReleaser looked up from AppParent by that interface's full
 * name. Enumerating yields the held object once, or nothing when the slot is empty.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 单一的缓存单元
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseAppClassConfigCache : IAppCache, IEnumerable<Object>
    {
        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }

        internal Object BeanObject { get => __BeanObject; set => __BeanObject = value; }

        public Int32 Count
        {
            get => __BeanObject == null ? 0 : 1;
        }

        public void Add(Object param)
        {
            // Adding null to an empty slot leaves it empty, so Count stays 0 and a later Add still
            // succeeds.
            if (__BeanObject != null)
            {
                throw new Exception("单例对象已存在");
            }
            __BeanObject = param;
        }

        public Object Get()
        {
            return __BeanObject;
        }

        public void Free(Object param)
        {
        }

        public void Clear()
        {
            __BeanObject = null;
        }

        public IEnumerator<Object> GetEnumerator()
        {
            // The enumerator yields one item when the slot holds an object, and none otherwise.
            return new AppClassConfigCacheEnumerator(__BeanObject);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppClassConfigCacheEnumerator(__BeanObject);
        }

        public void Dispose()
        {
            if (__BeanObject != null)
            {
                var dispose = __BeanObject as IDisposable;
                if (dispose != null)
                {
                    dispose.Dispose();
                }
                else
                {
                    // This branch needs AppParent to be set. When no releaser is registered, the
                    // object is simply dropped.
                    var releaser = __AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser;
                    if (releaser != null)
                    {
                        releaser.Free(__BeanObject);
                    }
                }
                __BeanObject = null;
            }
        }

        #region 可迭代器内置实现

        [DebuggerStepThrough]
        internal class AppClassConfigCacheEnumerator : IEnumerator<Object>, IEnumerator, IDisposable
        {
            /// <summary>
            /// Holds -1 before the first MoveNext, 0 while positioned on the item and 1 once past
            /// the end.
            /// </summary>
            private Int32 curIndex = -1;
            private Object __Current;

            public Object Current { 
                get {
                    if (0 == curIndex)
                    {
                        return __Current;
                    }
                    return null;
                }
            }

            public Boolean MoveNext()
            {
                // Yields the item only on the first call after construction or Reset. The object
                // is captured when the enumerator is created, so a later Add or Clear on the cache
                // does not change what it yields.
                if (-1 == curIndex && __Current != null)
                {
                    curIndex = 0;
                    return true;
                }
                curIndex = 1;
                return false;
            }

            public void Reset()
            {
                curIndex = -1;
            }

            public void Dispose()
            {
                __Current = 0;
            }

            public AppClassConfigCacheEnumerator(Object param)
            {
                __Current = param;
            }
        }

        #endregion

        private IAppReptile __AppParent;

        private Object __BeanObject;
    }
}
