/*
 * Holds one repository registration (generated id, bean type and data source) and turns it into a
 * new BaseAppRepositoryBean bound to a given parent. The scanner fills the three properties, and
 * the bean later reads them when building instances and choosing sessions.
 */
#pragma warning disable
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.Db.Local
{
    /// <summary>
    /// 对象工厂的简单实现
    /// </summary>
    internal class BaseAppRepositoryBeanFactory : IAppRepositoryBeanFactory
    {
        private string __FactoryId;
        private System.Type __BeanType;
        private string __DataSource;

        public string FactoryId
        {
            set
            {
                __FactoryId = value;
            }
            get
            {
                return __FactoryId;
            }
        }

        public System.Type BeanType
        {
            set
            {
                __BeanType = value;
            }
            get
            {
                return __BeanType;
            }
        }

        public string DataSource
        {
            set
            {
                __DataSource = value;
            }
            get
            {
                return __DataSource;
            }
        }

        public IAppObject GenerateAppObject(IAppReptile param)
        {
            // Each call returns a fresh bean with its own private cache. Shared-manager caches are
            // keyed by FactoryId, so beans from the same factory meet in the same entry.
            return new BaseAppRepositoryBean() { AppParent = param, Factory = this };
        }

        public void Dispose()
        {
            __BeanType = null;
        }

        public override string ToString()
        {
            // Used as the text in the beans' ToString and Free error messages.
            return __BeanType.FullName;
        }
    }
}
