/*
 * Describes one request endpoint: the MethodInfo to invoke, the parameter type it takes (null for
 * none), and ParentFactoryId, the id of the object that provides the instance. GenerateAppObject
 * returns a new BaseAppEndPoint on each call. That endpoint reads these settings back through its
 * Factory reference at run time, so changing them here affects endpoints already created.
 */
using System;
using System.Reflection;

namespace Mimevan.Tools.CSS.Local {
    /// <summary>
    /// 基础APP端点工厂
    /// </summary>
    internal class BaseAppEndPointFactory : IAppEndPointFactory {

        private Mimevan.Tools.App.Local.IAppFactoryReptile __AppParent;
        /// <summary>
        /// 父级
        /// </summary>
        public Mimevan.Tools.App.Local.IAppFactoryReptile AppParent {
            get { return __AppParent; }
            set { __AppParent = value; }
        }

        private string __ParentFactoryId;
        /// <summary>
        /// 父级工厂ID
        /// </summary>
        public string ParentFactoryId {
            get { return __ParentFactoryId; }
            set { __ParentFactoryId = value; }
        }

        private MethodInfo __RequestMethod;
        /// <summary>
        /// 请求方法
        /// </summary>
        public MethodInfo RequestMethod {
            get { return __RequestMethod; }
            set { __RequestMethod = value; }
        }

        private Type __ParameterType;
        /// <summary>
        /// 请求参数类型
        /// </summary>
        public Type ParameterType {
            get { return __ParameterType; }
            set { __ParameterType = value; }
        }

        /// <summary>
        /// 生成资源对象
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>资源对象</returns>
        public Mimevan.Tools.App.Local.IAppObject GenerateAppObject(Mimevan.Tools.App.Local.IAppReptile param) {
            return new BaseAppEndPoint() {
                AppParent = param,
                Factory = this
            };
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            __ParameterType = null;
            __RequestMethod = null;
            __AppParent = null;
        }

        /// <summary>
        /// 返回表示当前对象的字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override String ToString() {
            // Combines the parent factory's text with the method name. Example: a parent rendering
            // as "Ns.HomeController" and method Index give "Ns.HomeController.Index". Needs
            // AppParent, ParentFactoryId and RequestMethod set, so it cannot run after Dispose.
            return __AppParent.GetFactoryById(__ParentFactoryId).ToString() + "." + __RequestMethod.Name;
        }

    }

}
