/*
 * Holds a single instance per bean object, created on the first request. Every Get route returns
 * that same instance, so the cache and scope routes ignore managers and scope ids. The Free
 * methods do nothing, and the instance lives until Dispose, which runs the factory's dispose step
 * if IsDisposable is set.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough]
    internal class BaseAppSingletonGlobalClassBean : IAppPoolBean, IAppScopeBean, IAppCacheBean, IAppBean, IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        private IAppReptile __AppParent;
        private IAppClassBeanFactory __Factory;
        /// <summary>
        /// The one instance; it is null until the first GetValue and reset to null by Dispose.
        /// </summary>
        private object BeanObject;

        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }
        internal IAppClassBeanFactory Factory { get => __Factory; set => __Factory = value; }

        public object GetValue()
        {
            // If Create returns null because BeanType is null, nothing is stored and each later
            // call tries Create again.
            if (BeanObject == null)
            {
                BeanObject = Create();
            }
            return BeanObject;
        }

        public T GetValue<T>()
        {
            object beanObject = GetValue();
            if (beanObject != null)
            {
                return (T)beanObject;
            }
            return default(T);
        }

        public object GetValueFromCache()
        {
            // Uses no cache manager; the cache route returns the same instance as GetValue.
            return GetValue();
        }

        public T GetValueFromCache<T>()
        {
            object beanObject = GetValue();
            if (beanObject != null)
            {
                return (T)beanObject;
            }
            return default(T);
        }

        public object GetValueFromScope(string param)
        {
            // The scope id is ignored, so every scope receives the same instance.
            return GetValue();
        }

        public T GetValueFromScope<T>(string param)
        {
            object beanObject = GetValue();
            if (beanObject != null)
            {
                return (T)beanObject;
            }
            return default(T);
        }

        public void Free(object param)
        {

        }

        public void FreeFromCache(object param)
        {

        }

        public void FreeFromScope(object param, string scopeId)
        {

        }

        /// <summary>
        /// Disposal tries an explicit DisposeMethod first, then IDisposable.Dispose, then the
        /// parent's IAppBeanReleaser if one is registered. The factory is cleared only after that
        /// step because it supplies the dispose settings. When no instance was ever created, the
        /// factory reference is kept and only AppParent is cleared.
        /// </summary>
        public void Dispose()
        {
            if (BeanObject != null)
            {
                if (__Factory != null)
                {
                    if (__Factory.IsDisposable)
                    {
                        if (__Factory.DisposeMethod != null)
                        {
                            __Factory.DisposeMethod.Invoke(BeanObject, null);
                        }
                        else
                        {
                            IDisposable beanDispose = BeanObject as IDisposable;
                            if (beanDispose != null)
                            {
                                beanDispose.Dispose();
                            }
                            else
                            {
                                IAppBeanReleaser beanReleaser = __AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser;
                                if (beanReleaser != null)
                                {
                                    beanReleaser.Free(BeanObject);
                                }
                            }
                        }
                    }
                    __Factory = null;
                }
                BeanObject = null;
            }
            __AppParent = null;
        }

        public override string ToString()
        {
            return __Factory.ToString();
        }

        /// <summary>
        /// Built the same way as in the class bean: parameterless constructor, IAppBeanInjector
        /// injection if present, then the factory's init step when IsInitializable is set. It
        /// returns null when BeanType is null.
        /// </summary>
        private object Create()
        {
            if (__Factory.BeanType != null)
            {
                object beanObject = Activator.CreateInstance(__Factory.BeanType);
                IAppBeanInjector beanInjector = __AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                if (beanInjector != null)
                {
                    beanInjector.Inject(beanObject);
                }
                if (__Factory.IsInitializable)
                {
                    if (__Factory.InitializationMethod != null)
                    {
                        __Factory.InitializationMethod.Invoke(beanObject, null);
                    }
                    else
                    {
                        // Without an InitializationMethod, the instance is expected to implement
                        // IAppInitializable, because the cast result is used without a null check.
                        IAppInitializable initializable = beanObject as IAppInitializable;
                        initializable.Initialization();
                    }
                }
                return beanObject;
            }
            return null;
        }
    }
}
