/*
 * Exposes one property of another bean as a bean. Each Get route finds the owning bean by the
 * factory's ParentFactoryId, gets its instance through the matching route (plain, cache or scope),
 * and reads the property by reflection. No value is kept, so the getter runs on every call. The
 * Free methods do nothing because the instance belongs to the owning bean.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough]
    internal class BaseAppPropertyBean : IAppPoolBean, IAppScopeBean, IAppCacheBean, IAppBean, IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        private IAppReptile __AppParent;
        private IAppPropertyBeanFactory __Factory;

        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }
        internal IAppPropertyBeanFactory Factory { get => __Factory; set => __Factory = value; }

        public object GetValue()
        {
            IAppBean beanObject = __AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppBean;
            // The null index argument limits this to properties that take no index parameters.
            return __Factory.BeanProperty.GetValue(beanObject.GetValue(), null);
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
            IAppCacheBean beanObject = __AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppCacheBean;
            // The owner must implement IAppCacheBean for this route; otherwise the as-cast yields
            // null and the call fails.
            return __Factory.BeanProperty.GetValue(beanObject.GetValueFromCache(), null);
        }

        public T GetValueFromCache<T>()
        {
            object beanObject = GetValueFromCache();
            if (beanObject != null)
            {
                return (T)beanObject;
            }
            return default(T);
        }

        public object GetValueFromScope(string param)
        {
            IAppScopeBean beanObject = __AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppScopeBean;
            // The scope id is forwarded, so the property is read from the owner's instance for
            // that scope.
            return __Factory.BeanProperty.GetValue(beanObject.GetValueFromScope(param), null);
        }

        public T GetValueFromScope<T>(string param)
        {
            object beanObject = GetValueFromScope(param);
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
        /// There is no cache or instance to release, so only the references are dropped.
        /// </summary>
        public void Dispose()
        {
            __Factory = null;
            __AppParent = null;
        }

        public override string ToString()
        {
            return __Factory.ToString();
        }
    }
}
