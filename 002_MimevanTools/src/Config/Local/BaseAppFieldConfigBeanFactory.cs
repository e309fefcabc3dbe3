/*
 * Describes one field of a bean produced by another factory, named by ParentFactoryId, and
 * generates a BaseAppFieldConfigBean for each container that asks. A generated bean keeps a
 * reference to this factory and reads BeanField and ParentFactoryId from it on every access.
 */
using System.Reflection;
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 域配置Bean工厂
    /// </summary>
    class BaseAppFieldConfigBeanFactory : IAppFieldBeanFactory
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
        private FieldInfo __BeanField;
        /// <summary>
        /// Bean域
        /// </summary>
        public FieldInfo BeanField
        {
            get => __BeanField;
            set => __BeanField = value;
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
            return new BaseAppFieldConfigBean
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
            // Clears the field and the factory container; ParentFactoryId keeps its value.
            this.__BeanField = null;
            this.__AppParent = null;
        }
        /// <summary>
        /// 字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            // The name is the parent factory's text, a dot, then the field name. For example, a
            // parent factory printing "My.Service" and a field named "count" give
            // "My.Service.count".
            return __AppParent.GetFactoryById(__ParentFactoryId).ToString() + "." + __BeanField.Name;
        }
    }
}
