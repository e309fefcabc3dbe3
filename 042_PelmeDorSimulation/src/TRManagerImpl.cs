/*
 * Keeps at most one current transaction instance and closes the previous instance whenever it is
 * replaced or the manager is disposed.
 */
using Mimevan.Tools.Config.Local;
using NLog;
using System;

namespace PelmeDor.Simulation
{
    /// <summary>
    /// 模拟器的事务管理器实现类。
    /// </summary>
    [AppConfig(Name = "TRManager", Type = typeof(ITRManager))]
    public class TRManagerImpl : ITRManager, IDisposable
    {
        /// <summary>
        /// 日志记录器。
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        private ITRInstance __Current;
        /// <summary>
        /// 获取或设置管理的事务实例。
        /// </summary>
        public ITRInstance Current
        {
            get => __Current;
            // Assigning null closes the current instance and leaves no instance current.
            set
            {
                //如果有事务关闭旧事务。
                if(__Current != null) __Current.Close();
                __Current = value;
            }
        }

        /// <summary>
        /// 回收实例占用的资源。
        /// </summary>
        public void Dispose()
        {
            // Disposing closes the current instance and clears it without going through the
            // setter.
            if(__Current != null)
            {
                __Current.Close();
                __Current = null;
            }
        }
    }
}
