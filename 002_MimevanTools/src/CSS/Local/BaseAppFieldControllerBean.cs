/*
 * Exposes one field of another bean's object as this bean's value. Each read resolves the parent
 * through AppParent by the factory's ParentFactoryId. It takes the parent's current instance in
 * the requested mode (plain, cache or scope) and reads the factory's BeanField from that instance
 * with reflection. No value is held here, so the three Free methods have nothing to release and
 * Dispose only drops the references.
 */
using System;

namespace Mimevan.Tools.CSS.Local {
    /// <summary>
    /// 基础APP字段控制器
    /// </summary>
    internal class BaseAppFieldControllerBean : Mimevan.Tools.App.Local.IAppPoolBean {

        private Mimevan.Tools.App.Local.IAppReptile __AppParent;
        /// <summary>
        /// 上级
        /// </summary>
        public Mimevan.Tools.App.Local.IAppReptile AppParent {
            get { return __AppParent; }
            set { __AppParent = value; }
        }

        private Mimevan.Tools.App.Local.IAppFieldBeanFactory __Factory;
        /// <summary>
        /// 工厂
        /// </summary>
        internal Mimevan.Tools.App.Local.IAppFieldBeanFactory Factory {
            get { return __Factory; }
            set { __Factory = value; }
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <returns>返回值</returns>
        public object GetValue() {
            // If the object found under ParentFactoryId is not an IAppBean, the as cast yields
            // null and this throws NullReferenceException. For an instance field, a null parent
            // value makes FieldInfo.GetValue throw TargetException.
            return __Factory.BeanField.GetValue((__AppParent.GetObjectById(__Factory.ParentFactoryId) as Mimevan.Tools.App.Local.IAppBean).GetValue());
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <typeparam name="T">返回值类型</typeparam>
        /// <returns>返回值</returns>
        public T GetValue<T>() {
            // A null field value returns default(T), for example 0 for int. A non-null value of
            // another type throws InvalidCastException from the unboxing cast, so a boxed int read
            // as long fails.
            Object tmpData = GetValue();
            if (tmpData != null) {
                return (T) tmpData;
            } else {
                return default(T);
            }
        }

        /// <summary>
        /// 从缓存中获取值
        /// </summary>
        /// <returns>返回值</returns>
        public object GetValueFromCache() {
            // Reads the same field, but from the parent instance held in the cache, via
            // IAppCacheBean.
            return __Factory.BeanField.GetValue((__AppParent.GetObjectById(__Factory.ParentFactoryId) as Mimevan.Tools.App.Local.IAppCacheBean).GetValueFromCache());
        }

        /// <summary>
        /// 从缓存中获取值
        /// </summary>
        /// <typeparam name="T">返回值类型</typeparam>
        /// <returns>返回值</returns>
        public T GetValueFromCache<T>() {
            Object tmpData = GetValueFromCache();
            if (tmpData != null) {
                return (T) tmpData;
            } else {
                return default(T);
            }
        }

        /// <summary>
        /// 从范围中获取值
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回值</returns>
        public object GetValueFromScope(String param) {
            // The scope id in param is passed to the parent unchanged, so the field is read from
            // the parent instance for that scope.
            return __Factory.BeanField.GetValue((__AppParent.GetObjectById(__Factory.ParentFactoryId) as Mimevan.Tools.App.Local.IAppScopeBean).GetValueFromScope(param));
        }

        /// <summary>
        /// 从范围中获取值
        /// </summary>
        /// <typeparam name="T">返回值类型</typeparam>
        /// <param name="param">参数</param>
        /// <returns>返回值</returns>
        public T GetValueFromScope<T>(string param) {
            Object tmpData = GetValueFromScope(param);
            if (tmpData != null) {
                return (T) tmpData;
            } else {
                return default(T);
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        /// <param name="param">参数</param>
        public void Free(object param) {
        }

        /// <summary>
        /// 从缓存中释放
        /// </summary>
        /// <param name="param">参数</param>
        public void FreeFromCache(object param) {
        }

        /// <summary>
        /// 从范围中释放
        /// </summary>
        /// <param name="param">参数</param>
        /// <param name="scopeId">范围ID</param>
        public void FreeFromScope(object param, string scopeId) {
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            __Factory = null;
            __AppParent = null;
        }

        /// <summary>
        /// 返回表示当前对象的字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString() {
            return __Factory.ToString();
        }

    }

}
