/*
 * Builds the per-container bean for a class-based configuration entry and picks its kind from
 * Scope. Global gives a bean that holds one lazily created instance. Session gives a bean that
 * stores instances in caches and scopes. The factory keeps only the id, scope and type. The beans
 * it generates read these back through their Factory reference every time they create an instance
 * or build their text.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Config.Local
{
    /// <summary>
    /// 类配置Bean工厂
    /// </summary>
    class BaseAppClassConfigBeanFactory : IAppClassConfigBeanFactory
    {
        private string __FactoryId;
        /// <summary>
        /// 工厂ID
        /// </summary>
        public string FactoryId
        {
            get => __FactoryId;
            set => __FactoryId = value;
        }
        private AppScopeEnum __Scope;
        /// <summary>
        /// 作用范围
        /// </summary>
        public AppScopeEnum Scope
        {
            get => __Scope;
            set => __Scope = value;
        }
        private Type __BeanType;
        /// <summary>
        /// Bean类型
        /// </summary>
        public Type BeanType
        {
            get => __BeanType;
            set => __BeanType = value;
        }
        /// <summary>
        /// 生成容器元件
        /// </summary>
        /// <param name="param">父级容器</param>
        /// <returns>容器元件</returns>
        public IAppObject GenerateAppObject(IAppReptile param)
        {
            // The bean gets a reference to this factory, not copies of its values, so a later
            // change to BeanType or FactoryId is seen by beans already generated.
            if (__Scope == AppScopeEnum.Global)
                return new BaseAppClassGlobalConfigBean
                {
                    AppParent = param,
                    Factory = this
                };
            else if (__Scope == AppScopeEnum.Session)
                return new BaseAppClassSessionConfigBean
                {
                    AppParent = param,
                    Factory = this
                };
            // Any Scope value other than Global or Session produces no object, and the caller
            // receives null.
            return null;
        }
        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Only the type is cleared; FactoryId and Scope keep their values.
            this.__BeanType = null;
        }
        /// <summary>
        /// 字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            // Beans generated by this factory return this same full type name from their own
            // ToString.
            return __BeanType.FullName;
        }
    }
}
