/*
 * Serves one lazily created UI bean. The first GetValue builds the instance from Factory.BeanType,
 * injects dependencies through the injector registered on AppParent, runs the instance's
 * initialization hook and keeps it. Later calls on any of the GetValue variants return that same
 * object. The Free methods do nothing, and only Dispose drops the instance.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.UI.Local
{
    /// <summary>
    /// 
    /// Create 2022-06-16
    /// Update 2022-06-16
    /// </summary>
    internal class BaseAppSingletonGlobalUIBean : IAppPoolBean
    {
        /// <summary>
        /// AppParent
        /// Create 2022-06-16
        /// Update 2022-06-16
        /// </summary>
        public IAppReptile AppParent { get; set; } = null;

        /// <summary>
        /// 工厂对象
        /// Create 2022-06-16
        /// Update 2022-06-16
        /// </summary>
        internal IAppUIBeanFactory Factory { get; set; } = null;

        /// <summary>
        /// Bean对象
        /// Create 2022-06-16
        /// UPdate 2022-06-16
        /// </summary>
        private object BeanObject = null;
        

        public object GetValue()
        {
            // A null result from Create is not cached, so creation is tried again on each call for
            // as long as BeanType is null.
            if (BeanObject == null)
            {
                BeanObject = this.Create();
            }
            return BeanObject;
        }

        public T GetValue<T>()
        {
            Object bean = GetValue();
            if (bean != null)
            {
                // A direct cast: a held object of the wrong type throws InvalidCastException, and
                // a null object yields default(T).
                return (T)bean;
            }
            return default;
        }

        public object GetValueFromCache()
        {
            return GetValue();
        }

        public T GetValueFromCache<T>()
        {
            Object bean = GetValue();
            if (bean != null)
            {
                return (T)bean;
            }
            return default;
        }

        public object GetValueFromScope(string param)
        {
            // The scope id is ignored, so every scope receives the same instance.
            return GetValue();
        }

        public T GetValueFromScope<T>(string param)
        {
            Object bean = GetValue();
            if (bean != null)
            {
                return (T)bean;
            }
            return default;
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

        public void Dispose()
        {
            // AppParent is cleared as well. Create reads AppParent, so a GetValue call after
            // Dispose throws NullReferenceException instead of building a new instance.
            BeanObject = null;
            AppParent = null;
        }

        public override string ToString()
        {
            return Factory.ToString();
        }

        private object Create()
        {
            if (Factory.BeanType != null)
            {
                // Activator.CreateInstance needs a public parameterless constructor. Injection
                // runs before Initialization so that the hook can use the injected members.
                object result = Activator.CreateInstance(Factory.BeanType);
                // The injector is looked up by the full name of IAppBeanInjector. If none is
                // registered under that name, injection is skipped and the instance is still
                // initialized.
                IAppBeanInjector injector = AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                if (injector != null)
                {
                    injector.Inject(result);
                }
                IAppInitializable init = result as IAppInitializable;
                if (init != null)
                {
                    init.Initialization();
                }
                return result;
            }
            return null;
        }
    }
}
