/*
 * Collects every object added to it in a list and releases them all together when disposed. Get
 * never hands an object back and Free does nothing, so stored objects stay in the list until Clear
 * or Dispose. Disposal follows the factory's settings. The parent reptile is consulted only for an
 * IAppBeanReleaser fallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// APP列表对象缓存器（每请求的对象列表）
    /// </summary>
    internal class BaseAppListCache : IAppCache, IAppChildren<IAppReptile>
    {
        private IAppReptile __AppParent;
        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }

        private IAppClassBeanFactory __Factory;
        internal IAppClassBeanFactory Factory { get => __Factory; set => __Factory = value; }

        private List<object> __BeanList = new List<object>();
        internal List<object> BeanList { get => __BeanList; set => __BeanList = value; }

        public int Count => __BeanList.Count;

        public void Add(object param)
        {
            __BeanList.Add(param);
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
            __BeanList.Clear();
        }

        public IEnumerator<object> GetEnumerator()
        {
            return __BeanList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return __BeanList.GetEnumerator();
        }

        public void Dispose()
        {
            if (__BeanList != null)
            {
                // Without a factory, the list is dropped and its objects are not released.
                if (__Factory != null)
                {
                    if (__BeanList.Count > 0)
                    {
                        // Objects are released only when the factory is marked disposable.
                        // Otherwise the list is just cleared.
                        if (__Factory.IsDisposable)
                        {
                            if (__Factory.DisposeMethod != null)
                            {
                                foreach (object obj in __BeanList)
                                {
                                    // DisposeMethod is invoked with no arguments, so it must be a
                                    // parameterless method.
                                    __Factory.DisposeMethod.Invoke(obj, null);
                                }
                            }
                            else
                            {
                                // The releaser is looked up once, by the interface's full name, so
                                // AppParent must be set here. It is used only for objects that do
                                // not implement IDisposable. If no releaser is found, those
                                // objects are dropped without being released.
                                IAppBeanReleaser appBeanReleaser = __AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser;
                                foreach (object obj in __BeanList)
                                {
                                    System.IDisposable disposable = obj as System.IDisposable;
                                    if (disposable != null)
                                    {
                                        disposable.Dispose();
                                    }
                                    else
                                    {
                                        if (appBeanReleaser != null)
                                        {
                                            appBeanReleaser.Free(obj);
                                        }
                                    }
                                }
                            }
                        }
                        __BeanList.Clear();
                    }
                    __Factory = null;
                }
                __BeanList = null;
            }
        }
    }
}
