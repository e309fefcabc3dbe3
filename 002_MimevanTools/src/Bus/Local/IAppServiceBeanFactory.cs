/*
 * Internal bean factory contract with a settable factory id and a read-only bean Type.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Bus.Local
{
    internal interface IAppServiceBeanFactory : IAppBeanFactory, IAppFactory
    {
        string FactoryId { get; set; }

        Type BeanType { get; }
    }
}
