/*
 * Describes one property of a bean produced by another factory, named by ParentFactoryId, and
 * generates a BaseAppPropertyConfigBean for each container that asks. A generated bean keeps a
 * reference to this factory and reads BeanProperty and ParentFactoryId from it on every access.
 */
using System.Reflection;
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 属性配置Bean工厂
    /// </summary>
    class BaseAppPropertyConfigBeanFactory : IAppPropertyBeanFactory
    {
        private IAppFactoryReptile __AppParent;
        /// <summary>
        /// 父级容器
        /// </summary>
        public IAppFactoryReptile AppParent
        {
            get => __AppParent;
            set => __AppParent = value;
        }
        private string __ParentFactoryId;
        /// <summary>
        /// 父级容器ID
        /// </summary>
        public string ParentFactoryId
        {
            get => __ParentFactoryId;
            set => __ParentFactoryId = value;
        }
        private PropertyInfo __BeanProperty;
        /// <summary>
        /// Bean属性
        /// </summary>
        public PropertyInfo BeanProperty
        {
            get => __BeanProperty;
            set => __BeanProperty = value;
        }
        /// <summary>
        /// 生成容器元件
        /// </summary>
        /// <param name="param">父级容器</param>
        /// <returns>容器元件</returns>
        public IAppObject GenerateAppObject(IAppReptile param)
        {
            // Each call returns a new bean bound to the given container; beans from separate calls
            // are not shared.
            return new BaseAppPropertyConfigBean
            {
                AppParent = param,
                Factory = this
            };
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Clears the property and the factory container; ParentFactoryId keeps its value.
            this.__BeanProperty = null;
            this.__AppParent = null;
        }
        /// <summary>
        /// 字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            // The name is the parent factory's text, a dot, then the property name. For example, a
            // parent factory printing "My.Service" and a property named "Name" give
            // "My.Service.Name".
            return __AppParent.GetFactoryById(__ParentFactoryId).ToString() + "." + __BeanProperty.Name;
        }
    }
}
