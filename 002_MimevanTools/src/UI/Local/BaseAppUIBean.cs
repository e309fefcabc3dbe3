/*
 * Builds a new UI bean instance on every request, with no caching at any level;
 * BaseAppUIBeanFactory returns it for non-singleton beans. The three GetValue paths differ only in
 * which injector fills the new instance. Each creates the object by reflection, injects it and
 * then calls Initialization if it implements IAppInitializable. Since nothing is held, the Free
 * methods do nothing and Dispose only drops the references.
 */
#pragma warning disable
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.UI.Local
{
    internal class BaseAppUIBean : IAppPoolBean
    {

        private IAppReptile __AppParent;
        private IAppUIBeanFactory __Factory;
        /// <summary>
        /// 父节点
        /// </summary>
        public IAppReptile AppParent
        {
            set
            {
                __AppParent = value;
            }
            get
            {
                return __AppParent;
            }
        }
        /// <summary>
        /// 工厂信息
        /// </summary>
        internal IAppUIBeanFactory Factory
        {
            set
            {
                __Factory = value;
            }
            get { return __Factory; }
        }

        public object GetValue()
        {
            // No cache, so two calls return two distinct objects.
            return Create();
        }

        public T GetValue<T>()
        {
            object result = GetValue();
            if (result != null)
            {
                // A non-null instance that is not a T throws InvalidCastException, and a null
                // instance gives default(T).
                return (T)result;
            }
            return default(T);
        }

        public object GetValueFromCache()
        {
            // Nothing is stored; only the injector used differs from GetValue.
            return CreateFromCache();
        }

        public T GetValueFromCache<T>()
        {
            object result = GetValueFromCache();
            if (result != null)
            {
                return (T)result;
            }
            return default(T);
        }

        public object GetValueFromScope(string param)
        {
            // The scope id only reaches the injector, and no per-scope copy is kept.
            return CreateFromScope(param);
        }

        public T GetValueFromScope<T>(string param)
        {
            object result = GetValueFromScope(param);
            if (result != null)
            {
                return (T)result;
            }
            return default(T);
        }

        /// <summary>
        /// Nothing to release, because instances are never held by this object.
        /// </summary>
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
            __Factory = null;
            __AppParent = null;
        }

        public override string ToString()
        {
            return __Factory.ToString();
        }
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        private object Create()
        {
            // Without a bean type, null is returned and the generic getters give default(T).
            if (__Factory.BeanType != null)
            {
                // Activator.CreateInstance needs a public parameterless constructor on the bean
                // type.
                object result = System.Activator.CreateInstance(__Factory.BeanType);
                // The injector is optional: without one the instance is returned uninjected but
                // still initialized.
                IAppBeanInjector _BeanInjector = __AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                if (_BeanInjector != null)
                {
                    _BeanInjector.Inject(result);
                }

                // Runs after injection, so injected members are already set when Initialization is
                // called.
                if (result is IAppInitializable)
                {
                    IAppInitializable _Initializable = result as IAppInitializable;
                    _Initializable.Initialization();
                }
                return result;
            }
            return null;
        }

        private object CreateFromCache()
        {
            if (__Factory.BeanType != null)
            {
                object result = System.Activator.CreateInstance(__Factory.BeanType);
                // The cache-path injector supplies dependencies from the cache manager, although
                // the instance itself is not cached.
                IAppCacheBeanInjector _BeanInjector = __AppParent.GetObjectByName(typeof(IAppCacheBeanInjector).FullName) as IAppCacheBeanInjector;
                if (_BeanInjector != null)
                {
                    _BeanInjector.InjectFromCache(result);
                }
                
                if (result is IAppInitializable)
                {
                    IAppInitializable _Initializable = result as IAppInitializable;
                    _Initializable.Initialization();
                }
                return result;
            }
            return null;
        }

        private object CreateFromScope(string scopeId)
        {
            if (__Factory.BeanType != null)
            {
                object result = System.Activator.CreateInstance(__Factory.BeanType);
                // The scope-path injector resolves dependencies in the given scope; the instance
                // itself is not stored there.
                IAppScopeBeanInjector _BeanInjector = __AppParent.GetObjectByName(typeof(IAppScopeBeanInjector).FullName) as IAppScopeBeanInjector;
                if (_BeanInjector != null)
                {
                    _BeanInjector.InjectFromScope(result, scopeId);
                }
               
                if (result is IAppInitializable)
                {
                    IAppInitializable _Initializable = result as IAppInitializable;
                    _Initializable.Initialization();
                }
                return result;
            }
            return null;
        }
    }
}
