/*
 * Holds one lazily created instance of the factory's bean type and returns that same instance on
 * every access path, because the cache and scope getters ignore their arguments and defer to
 * GetValue. Create calls the type's parameterless constructor. If the parent container has an
 * injector, that injector fills the new instance, and then the instance's initialization hook
 * runs. The three Free methods do nothing. The instance is let go only in Dispose, which either
 * disposes it or hands it to a releaser found in the parent container.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 类全局配置Bean
    /// </summary>
    class BaseAppClassGlobalConfigBean : IAppPoolBean
    {
        private IAppReptile __AppParent;
        /// <summary>
        /// 父级容器
        /// </summary>
        public IAppReptile AppParent
        {
            get => __AppParent;
            set => __AppParent = value;
        }
        private IAppClassConfigBeanFactory __Factory;
        /// <summary>
        /// 工厂
        /// </summary>
        internal IAppClassConfigBeanFactory Factory
        {
            get => __Factory;
            set => __Factory = value;
        }
        /// <summary>
        /// Null until the first successful GetValue. A null result from Create is not kept, so
        /// every later GetValue calls Create again.
        /// </summary>
        private object BeanObject;
        /// <summary>
        /// 获取Bean对象
        /// </summary>
        /// <returns>Bean对象</returns>
        public object GetValue()
        {
            if (BeanObject == null)
                BeanObject = Create();
            return BeanObject;
        }
        /// <summary>
        /// 获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <returns>Bean对象</returns>
        public T GetValue<T>()
        {
            object value = GetValue();
            if (value != null)
            {
                // A value of an incompatible type throws InvalidCastException here, and a null
                // value becomes default(T), for example 0 for int.
                return (T)value;
            }
            return default(T);
        }
        /// <summary>
        /// 从缓存获取Bean对象
        /// </summary>
        /// <returns>Bean对象</returns>
        public object GetValueFromCache()
        {
            // A global bean keeps no separate cache copy, so this returns the same instance as
            // GetValue.
            return GetValue();
        }
        /// <summary>
        /// 从缓存获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <returns>Bean对象</returns>
        public T GetValueFromCache<T>()
        {
            object value = GetValue();
            if (value != null)
            {
                return (T)value;
            }
            return default(T);
        }
        /// <summary>
        /// 从作用域获取Bean对象
        /// </summary>
        /// <param name="param">作用域ID</param>
        /// <returns>Bean对象</returns>
        public object GetValueFromScope(string param)
        {
            // The scope id is ignored, so every scope receives the one shared instance.
            return GetValue();
        }
        /// <summary>
        /// 从作用域获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <param name="param">作用域ID</param>
        /// <returns>Bean对象</returns>
        public T GetValueFromScope<T>(string param)
        {
            object value = GetValue();
            if (value != null)
            {
                return (T)value;
            }
            return default(T);
        }
        /// <summary>
        /// 释放Bean对象
        /// </summary>
        /// <param name="param">Bean对象</param>
        public void Free(object param)
        {
        }
        /// <summary>
        /// 从缓存释放Bean对象
        /// </summary>
        /// <param name="param">Bean对象</param>
        public void FreeFromCache(object param)
        {
        }
        /// <summary>
        /// 从作用域释放Bean对象
        /// </summary>
        /// <param name="param">Bean对象</param>
        /// <param name="scopeId">作用域ID</param>
        public void FreeFromScope(object param, string scopeId)
        {
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            if (BeanObject != null)
            {
                // An IDisposable instance is disposed directly and is never passed to the
                // releaser. Any other instance goes to the releaser, but only if the parent
                // container has one.
                if (BeanObject is IDisposable d)
                    d.Dispose();
                else
                {
                    IAppBeanReleaser c = AppParent.GetObjectByName(typeof(IAppBeanReleaser).FullName) as IAppBeanReleaser;
                    c?.Free(BeanObject);
                }
                // Clearing the field makes a repeated Dispose skip the release step.
                BeanObject = null;
            }
            // Dropping the factory and parent unlinks this bean from the container; ToString and
            // Create both dereference the factory.
            this.__Factory = null;
            this.__AppParent = null;
        }
        /// <summary>
        /// 字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            return __Factory.ToString();
        }
        /// <summary>
        /// 创建
        /// </summary>
        /// <returns>实例</returns>
        private object Create()
        {
            // With no BeanType set, nothing is constructed and null is returned. GetValue does not
            // store that null, so its next call tries again.
            if (__Factory.BeanType != null)
            {
                // Activator.CreateInstance needs a parameterless constructor on BeanType; if it
                // throws, nothing is stored in BeanObject.
                object obj = Activator.CreateInstance(__Factory.BeanType);
                // The injector is looked up by its interface's full type name. If nothing is
                // registered under that name, or the object is not an IAppBeanInjector, injection
                // is skipped.
                IAppBeanInjector c = AppParent.GetObjectByName(typeof(IAppBeanInjector).FullName) as IAppBeanInjector;
                c?.Inject(obj);
                // Initialization runs after injection, so the instance can use its injected
                // members inside Initialization.
                IAppInitializable i = obj as IAppInitializable;
                i?.Initialization();
                return obj;
            }
            return null;
        }
    }
}
