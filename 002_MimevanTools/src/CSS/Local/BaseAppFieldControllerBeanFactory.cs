/*
 * Describes a bean that exposes one field: BeanField is the FieldInfo to read, and ParentFactoryId
 * names the bean whose instance holds it. GenerateAppObject builds a new
 * BaseAppFieldControllerBean on each call, pointing back at this factory. That bean reads
 * BeanField and ParentFactoryId from here on every access.
 */
using System;
using System.Reflection;

namespace Mimevan.Tools.CSS.Local {
    /// <summary>
    /// 基础APP字段控制器工厂
    /// </summary>
    internal class BaseAppFieldControllerBeanFactory : Mimevan.Tools.App.Local.IAppFieldBeanFactory {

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

        private FieldInfo __BeanField;
        /// <summary>
        /// 字段
        /// </summary>
        public FieldInfo BeanField {
            get { return __BeanField; }
            set { __BeanField = value; }
        }

        /// <summary>
        /// 生成资源对象
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>资源对象</returns>
        public Mimevan.Tools.App.Local.IAppObject GenerateAppObject(Mimevan.Tools.App.Local.IAppReptile param) {
            return new BaseAppFieldControllerBean() {
                AppParent = param,
                Factory = this
            };
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            __BeanField = null;
            __AppParent = null;
        }

        /// <summary>
        /// 返回表示当前对象的字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override String ToString() {
            // Example: parent factory text "Ns.Config" and field "Timeout" give
            // "Ns.Config.Timeout". It uses AppParent and BeanField, which Dispose clears, so call
            // it only before Dispose.
            return __AppParent.GetFactoryById(__ParentFactoryId).ToString() + "." + __BeanField.Name;
        }

    }

}
