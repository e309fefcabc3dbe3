/*
 * Exposes one field of another bean as a bean. Each Get route looks up the owning bean by the
 * factory's ParentFactoryId, gets its instance through the same route (plain, cache or scope), and
 * reads the field from that instance by reflection. Nothing is stored here, so every call reads
 * the field's current value. The Free methods do nothing because the owning bean holds the
 * instance.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    [System.Diagnostics.DebuggerStepThrough]
    internal class BaseAppFieldBean : IAppPoolBean, IAppScopeBean, IAppCacheBean, IAppBean, IAppObject, IAppChildren<IAppReptile>, IDisposable
    {
        private IAppReptile __AppParent;
        private IAppFieldBeanFactory __Factory;

        public IAppReptile AppParent { get => __AppParent; set => __AppParent = value; }
        internal IAppFieldBeanFactory Factory { get => __Factory; set => __Factory = value; }

        public object GetValue()
        {
            // The owning bean must be registered under ParentFactoryId and implement IAppBean;
            // otherwise the cast yields null and the call throws.
            IAppBean beanObject = AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppBean;
            return __Factory.BeanField.GetValue(beanObject.GetValue());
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
            return __Factory.BeanField.GetValue(beanObject.GetValueFromCache());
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
            // The same scope id is forwarded, so the field is read from the owner's instance for
            // that scope.
            return __Factory.BeanField.GetValue(beanObject.GetValueFromScope(param));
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
