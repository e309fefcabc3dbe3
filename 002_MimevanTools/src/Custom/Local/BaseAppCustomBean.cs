using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Custom.Local
{
    /// <summary>
    /// 自定义Bean容器
    /// </summary>
    public class BaseAppCustomBean : IAppPoolBean, IAppScopeBean, IAppCacheBean, IAppBean, IAppObject, IDisposable
    {
        /// <summary>
        /// 值
        /// </summary>
        public object BeanObject;

        /// <summary>
        /// 获取值
        /// </summary>
        /// <returns></returns>
        public object GetValue()
        {
            return BeanObject;
        }

        /// <summary>
        /// 获取值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetValue<T>()
        {
            if (BeanObject != null)
            {
                // The cast throws InvalidCastException if the stored object is not a T; a null
                // value returns default(T) instead.
                return (T)BeanObject;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// 从缓存中获取值
        /// </summary>
        /// <returns></returns>
        public object GetValueFromCache()
        {
            // This container ignores cache and scope: every lookup returns the same stored object,
            // whatever scope id is passed.
            return GetValue();
        }

        /// <summary>
        /// 从缓存中获取值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetValueFromCache<T>()
        {
            object obj = GetValue();
            if (obj != null)
            {
                return (T)obj;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// 从作用域中获取值
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public object GetValueFromScope(string param)
        {
            // The scope id is not used; all scopes share the one object.
            return GetValue();
        }

        /// <summary>
        /// 从作用域中获取值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="param"></param>
        /// <returns></returns>
        public T GetValueFromScope<T>(string param)
        {
            object obj = GetValue();
            if (obj != null)
            {
                return (T)obj;
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// 释放
        /// </summary>
        /// <param name="param"></param>
        public void Free(object param)
        {
        }

        /// <summary>
        /// 从缓存中释放
        /// </summary>
        public void FreeFromCache(object param)
        {
        }

        /// <summary>
        /// 从指定的作用域中释放
        /// </summary>
        /// <param name="param"></param>
        /// <param name="scopeId"></param>
        public void FreeFromScope(object param, string scopeId)
        {
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Only drops the reference; the held object itself is not disposed.
            BeanObject = null;
        }

        public BaseAppCustomBean() { }
        public BaseAppCustomBean(object param)
        {
            // The object is supplied ready-made; no factory or injection is involved.
            BeanObject = param;
        }
    }
}
