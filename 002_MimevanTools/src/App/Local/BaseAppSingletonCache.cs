/*
 * Holds at most one object created through an IAppClassBeanFactory and releases it according to
 * that factory's settings. Add refuses a second object and Get returns the held one. Free does
 * nothing, since the object is kept until Clear or Dispose. Clear forgets the object without
 * releasing it. Dispose releases it using, in order of preference, the factory's dispose method,
 * its IDisposable implementation, or an IAppBeanReleaser found on the parent reptile.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// APP单例对象缓存器（有唯一实例对象）
    /// </summary>
    internal class BaseAppSingletonCache : IAppCache, IAppChildren<IAppReptile>
    {
        private IAppReptile __AppParent;
        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }

        private IAppClassBeanFactory __Factory;
        internal IAppClassBeanFactory Factory { get => __Factory; set => __Factory = value; }

        private object __BeanObject;
        internal object BeanObject { get => __BeanObject; set => __BeanObject = value; }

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
        /// Throws when an object is already held, so the single object is never silently replaced.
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

        public void Free(object param)
        {
        }

        public void Clear()
        {
            __BeanObject = null;
        }

        public IEnumerator<object> GetEnumerator()
        {
            return new AppSingtonCacheEnumerator(__BeanObject);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new AppSingtonCacheEnumerator(__BeanObject);
        }

        public void Dispose()
        {
            if (__BeanObject != null)
            {
                if (__Factory != null)
                {
                    // Nothing is released unless the factory is marked disposable, but the
                    // references are cleared either way.
                    if (__Factory.IsDisposable)
                    {
                        if (__Factory.DisposeMethod != null)
                        {
                            // The dispose method is invoked on the held object with no arguments.
                            __Factory.DisposeMethod.Invoke(__BeanObject, null);
                        }
                        else
                        {
                            System.IDisposable disposable = __BeanObject as System.IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                            else
                            {
                                // The parent is consulted only when neither a dispose method nor
                                // IDisposable applies, so AppParent only needs to be set for such
                                // types. If no releaser is registered, the object is simply
                                // dropped.
                                IAppBeanReleaser appBeanReleaser = __AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser;
                                if (appBeanReleaser != null)
                                {
                                    appBeanReleaser.Free(__BeanObject);
                                }
                            }
                        }
                    }
                    __Factory = null;
                }
                __BeanObject = null;
            }
        }

        /// <summary>
        /// APP单例对象缓存器的对象迭代器
        /// </summary>
        internal class AppSingtonCacheEnumerator : IEnumerator<object>, IDisposable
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

            /// <summary>
            /// MoveNext succeeds once from the start position, whatever object was given, and then
            /// fails until Reset.
            /// </summary>
            public bool MoveNext()
            {
                if (curIndex == -1)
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

            public void Reset()
            {
                curIndex = -1;
            }

            public void Dispose()
            {
                __Current = 0;
            }

            public AppSingtonCacheEnumerator(object param)
            {
                __Current = param;
            }
        }
    }
}
