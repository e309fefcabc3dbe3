/*
 * Describes a bean backed by one field of another factory's bean. It keeps the parent factory id,
 * the FieldInfo and a reptile used to look that factory up. GenerateAppObject wraps it in a
 * BaseAppFieldBean tied to the given container and to this factory. ToString joins the parent
 * factory's description and the field name.
 */
using System.Diagnostics;
using System.Reflection;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// 基础应用程序字段Bean工厂
    /// </summary>
    [DebuggerStepThrough]
    internal class BaseAppFieldBeanFactory : IAppFieldBeanFactory
    {
        /// <summary>
        /// <para>应用程序父级容器</para>
        /// <para>父级容器反射接口</para>
        /// </summary>
        private IAppFactoryReptile __AppParent;

        /// <summary>
        /// 应用程序父级容器
        /// </summary>
        public IAppFactoryReptile AppParent
        {
            get
            {
                return __AppParent;
            }
            set
            {
                __AppParent = value;
            }
        }

        /// <summary>
        /// <para>父级Bean编号</para>
        /// <para>全局唯一</para>
        /// </summary>
        private string __ParentFactoryId;

        /// <summary>
        /// <para>父级Bean编号</para>
        /// <para>全局唯一</para>
        /// </summary>
        public string ParentFactoryId
        {
            // ParentFactoryId is the key ToString passes to AppParent.GetFactoryById to find the
            // owning factory.
            get
            {
                return __ParentFactoryId;
            }
            set
            {
                __ParentFactoryId = value;
            }
        }

        /// <summary>
        /// 字段信息
        /// </summary>
        private FieldInfo __BeanField;

        /// <summary>
        /// 字段信息
        /// </summary>
        public FieldInfo BeanField
        {
            get
            {
                return __BeanField;
            }
            set
            {
                __BeanField = value;
            }
        }

        /// <summary>
        /// 生成应用程序Bean
        /// </summary>
        /// <param name="param">父级容器</param>
        /// <returns>应用程序Bean</returns>
        public IAppObject GenerateAppObject(IAppReptile param)
        {
            return new BaseAppFieldBean()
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
            // Clears the field and the parent reference; ParentFactoryId keeps its value.
            BeanField = null;
            AppParent = null;
        }

        /// <summary>
        /// 获取Bean描述
        /// </summary>
        /// <returns>完整类名</returns>
        public override string ToString()
        {
            // Example: a parent factory whose ToString gives Demo.Service and a field named repo
            // yields Demo.Service.repo. AppParent, ParentFactoryId and BeanField must all be set,
            // which no longer holds after Dispose.
            return AppParent.GetFactoryById(ParentFactoryId).ToString() + "." + BeanField.Name;
        }
    }
}
