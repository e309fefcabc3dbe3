/*
 * Produces BaseServerSessionBean instances, each bound to the given parent and to this factory.
 * FactoryId is the key under which those beans store and find their session caches in cache
 * managers, so beans from factories with different ids use separate caches. Dispose does nothing.
 */
using System;

namespace Mimevan.Tools.CSS.Local {
    public class BaseServerSessionBeanFactory : IServerSessionBeanFactory {

        private String __FactoryId;
        /// <summary>
        /// 工厂ID
        /// </summary>
        public String FactoryId {
            get { return __FactoryId; }
            set { __FactoryId = value; }
        }

        /// <summary>
        /// 生成资源对象
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>资源对象</returns>
        public Mimevan.Tools.App.Local.IAppObject GenerateAppObject(Mimevan.Tools.App.Local.IAppReptile param) {
            return new BaseServerSessionBean() {
                AppParent = param,
                Factory = this
            };
        }

        public void Dispose() {
        }

    }

}
