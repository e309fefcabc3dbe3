/*
 * Internal config bean factory contract with a settable factory id and scope, plus a read-only
 * bean Type.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Config.Local
{
    internal interface IAppClassConfigBeanFactory : IAppConfigBeanFactory, IAppBeanFactory, IAppFactory
    {
        string FactoryId { get; set; }

        AppScopeEnum Scope { get; set; }

        Type BeanType { get; }
    }
}
