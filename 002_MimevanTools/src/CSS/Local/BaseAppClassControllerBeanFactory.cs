/*
 * Factory that describes one controller class by its Type and a FactoryId. Each GenerateAppObject
 * call builds a new BaseAppClassControllerBean bound to the given parent and back to this factory.
 * ToString returns the controller type's full name. When an endpoint, field or property factory
 * has a parent factory of this kind, that name is the text it places before its member name.
 */
using System;

namespace Mimevan.Tools.CSS.Local {
    /// <summary>
    /// 基础APP类控制器工厂
    /// </summary>
    internal class BaseAppClassControllerBeanFactory : IAppClassControllerBeanFactory {

        private String __FactoryId;
        /// <summary>
        /// 工厂ID
        /// </summary>
        public String FactoryId {
            get { return __FactoryId; }
            set { __FactoryId = value; }
        }

        private Type __ControllerType;
        /// <summary>
        /// 生成的控制器类型
        /// </summary>
        public System.Type ControllerType {
            get { return __ControllerType; }
            set { __ControllerType = value; }
        }

        /// <summary>
        /// 生成控制器对象
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>控制器对象</returns>
        public Mimevan.Tools.App.Local.IAppObject GenerateAppObject(Mimevan.Tools.App.Local.IAppReptile param) {
            return new BaseAppClassControllerBean() {
                AppParent = param,
                Factory = this
            };
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            // ToString reads ControllerType, which this clears, so ToString must not be called
            // after Dispose.
            __ControllerType = null;
        }

        /// <summary>
        /// 返回表示当前对象的字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString() {
            return __ControllerType.FullName;
        }

    }

}
