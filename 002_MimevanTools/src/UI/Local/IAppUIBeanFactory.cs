/*
 * Internal UI bean factory contract with a read-only factory id and scope, plus a settable bean
 * Type and singleton flag.
 */
using System;
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.UI.Local
{
    internal interface IAppUIBeanFactory : IAppBeanFactory, IAppFactory
    {
        string FactoryId { get; }

        Type BeanType { get; set; }

        bool IsSingleton { get; set; }

        AppScopeEnum Scope { get; }
    }
}
