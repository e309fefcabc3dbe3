/*
 * Wraps another IAppSession and forwards every call to it unchanged. The one difference is
 * ownership: its Dispose disposes the wrapped session and then drops it.
 */
using System;
using System.Diagnostics;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 类名：本地基础应用
    /// 属性描述：创建并管理本地应用环境
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseAppSessionProxy : IAppSession, IAppChildren<IAppSession>
    {
        /// <summary>
        /// Every method dereferences this without a null check, so the proxy cannot be used after
        /// Dispose has set it to null.
        /// </summary>
        public IAppSession AppParent { get; set; }

        public BaseAppSessionProxy(IAppSession param)
        {
            this.AppParent = param;
        }

        #region 函数结构

        // 添加Bean实例
        public void AddBean(IAppBean bean, string[] nameArray)
        {
            AppParent.AddBean(bean, nameArray);
        }

        // 获取Bean实例
        public IAppBean GetAppBean(string name)
        {
            return AppParent.GetAppBean(name);
        }

        // 获取Bean实例
        public IAppBean GetAppBean(Type param)
        {
            return AppParent.GetAppBean(param);
        }

        // 依赖注入
        public void Inject(object param)
        {
            AppParent.Inject(param);
        }

        // 释放依赖注入
        public void Free(object param)
        {
            AppParent.Free(param);
        }
        
        /// <summary>
        /// 函数描述：
        ///          内存清理
        /// </summary>
        public void Dispose()
        {
            if (AppParent != null)
            {
                // When the wrapped session is a BaseAppSession, disposing it releases only its
                // reptile reference; the reptile itself stays alive.
                AppParent.Dispose();
                AppParent = null;
            }
        }

        #endregion
    }
}
