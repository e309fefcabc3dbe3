/*
 * Minimal factory for session beans. It holds only a FactoryId and creates a BaseAppSessionBean
 * bound to the given container and to itself. Dispose has nothing to release.
 */
using System.Diagnostics;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 基础应用程序会话Bean工厂
    /// </summary>
    [DebuggerStepThrough]
    public class BaseAppSessionBeanFactory : IAppSessionBeanFactory
    {
        /// <summary>
        /// <para>Bean编号</para>
        /// <para>全局唯一</para>
        /// </summary>
        private string __FactoryId;

        /// <summary>
        /// <para>Bean编号</para>
        /// <para>全局唯一</para>
        /// </summary>
        public string FactoryId
        {
            get
            {
                return __FactoryId;
            }
            set
            {
                __FactoryId = value;
            }
        }

        /// <summary>
        /// 生成应用程序Bean
        /// </summary>
        /// <param name="param">父级容器</param>
        /// <returns>应用程序Bean</returns>
        public IAppObject GenerateAppObject(IAppReptile param)
        {
            // A new bean object is made on every call; the factory keeps no reference to the beans
            // it returns.
            return new BaseAppSessionBean()
            {
                AppParent = param,
                Factory = this
            };
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {

        }
    }
}
