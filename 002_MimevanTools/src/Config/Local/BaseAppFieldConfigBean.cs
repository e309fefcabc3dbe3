/*
 * Exposes the value of one field on another bean, found in the parent container by
 * ParentFactoryId. Each getter first fetches the owning object through the same access path it was
 * called on (plain, cache, or scope with the given id) and then reads the field by reflection. The
 * value is therefore read fresh on every call, and nothing is stored here. The Free methods do
 * nothing, and Dispose only drops references.
 */
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 域配置Bean
    /// </summary>
    class BaseAppFieldConfigBean : IAppPoolBean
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
        private IAppFieldBeanFactory __Factory;
        /// <summary>
        /// 工厂
        /// </summary>
        internal IAppFieldBeanFactory Factory
        {
            get => __Factory;
            set => __Factory = value;
        }
        /// <summary>
        /// 获取Bean对象
        /// </summary>
        /// <returns>Bean对象</returns>
        public object GetValue()
        {
            // The object stored under ParentFactoryId must implement IAppBean. If it is not found
            // or is of another kind, the "as" yields null and the call throws
            // NullReferenceException. For a static field, FieldInfo.GetValue ignores the owner
            // object.
            return this.__Factory.BeanField.GetValue((AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppBean).GetValue());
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
                // An incompatible field type throws InvalidCastException, and a null field value
                // becomes default(T).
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
            // The owner comes from its own cache store, which for a session owner can be a
            // different instance from the one GetValue returns. The field is read from that cached
            // instance.
            return this.__Factory.BeanField.GetValue((AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppCacheBean).GetValueFromCache());
        }
        /// <summary>
        /// 从缓存获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <returns>Bean对象</returns>
        public T GetValueFromCache<T>()
        {
            object value = GetValueFromCache();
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
            // The scope id is passed on unchanged, so the field is read from the owner instance
            // that belongs to that scope.
            return this.__Factory.BeanField.GetValue((AppParent.GetObjectById(__Factory.ParentFactoryId) as IAppScopeBean).GetValueFromScope(param));
        }
        /// <summary>
        /// 从作用域获取Bean对象
        /// </summary>
        /// <typeparam name="T">Bean对象类型</typeparam>
        /// <param name="param">作用域ID</param>
        /// <returns>Bean对象</returns>
        public T GetValueFromScope<T>(string param)
        {
            object value = GetValueFromScope(param);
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
            // Only references are dropped; the owning bean and its field value are left untouched.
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
    }
}
