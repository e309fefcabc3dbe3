/*
 * Describes a bean that exposes one property: BeanProperty is the PropertyInfo whose getter is
 * called, and ParentFactoryId names the bean whose instance supplies the target object. Every
 * GenerateAppObject call yields a new BaseAppPropertyControllerBean bound to the given parent and
 * to this factory. That bean reads these settings from here on each access.
 */
using System;
using System.Reflection;

namespace Mimevan.Tools.CSS.Local {
    /// <summary>
    /// 基础APP属性控制器工厂
    /// </summary>
    internal class BaseAppPropertyControllerBeanFactory : Mimevan.Tools.App.Local.IAppPropertyBeanFactory {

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

        private PropertyInfo __BeanProperty;
        /// <summary>
        /// 属性
        /// </summary>
        public PropertyInfo BeanProperty {
            get { return __BeanProperty; }
            set { __BeanProperty = value; }
        }

        /// <summary>
        /// 生成资源对象
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>资源对象</returns>
        public Mimevan.Tools.App.Local.IAppObject GenerateAppObject(Mimevan.Tools.App.Local.IAppReptile param) {
            return new BaseAppPropertyControllerBean() {
                AppParent = param,
                Factory = this
            };
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            __BeanProperty = null;
            __AppParent = null;
        }

        /// <summary>
        /// 返回表示当前对象的字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override String ToString() {
            // Example: parent text "Ns.User" and property "Name" give "Ns.User.Name". Dispose
            // clears AppParent and BeanProperty, so this works only before Dispose.
            return __AppParent.GetFactoryById(__ParentFactoryId).ToString() + "." + __BeanProperty.Name;
        }

    }

}
