/*
 * Holds one UI bean registration and, on each GenerateAppObject call, picks the bean class by
 * lifetime. A non-singleton gives BaseAppUIBean, which builds a new instance per request. A
 * singleton with Global scope gives BaseAppSingletonGlobalUIBean, and one with Session scope gives
 * BaseAppSingletonSessionUIBean. Every returned bean gets the given parent and this factory.
 */
#pragma warning disable
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.UI.Local
{
    /// <summary>
    /// 对象工厂的简单实现
    /// </summary>
    internal class BaseAppUIBeanFactory : IAppUIBeanFactory
    {
        private string __FactoryId;
        private System.Type __BeanType;
        private bool __IsSingleton;
        private AppScopeEnum __Scope;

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

        public bool IsSingleton
        {
            set
            {
                __IsSingleton = value;
            }
            get
            {
                return __IsSingleton;
            }
        }

        public AppScopeEnum Scope
        {
            set
            {
                __Scope = value;
            }
            get
            {
                return __Scope;
            }
        }

        public IAppObject GenerateAppObject(IAppReptile param)
        {
            // Scope is read only for singletons; a non-singleton gets a new-instance bean whatever
            // its scope value.
            if (__IsSingleton)
            {
                if (__Scope == AppScopeEnum.Global)
                {
                    return new BaseAppSingletonGlobalUIBean() { AppParent = param, Factory = this };
                }
                else if (__Scope == AppScopeEnum.Session)
                {
                    return new BaseAppSingletonSessionUIBean() { AppParent = param, Factory = this };
                }
                else
                {
                    // Any other scope value on a singleton yields null, so no bean object is
                    // produced for that registration.
                    return null;
                }
            }
            else
            {
                return new BaseAppUIBean() { AppParent = param, Factory = this };
            }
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
