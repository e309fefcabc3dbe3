/*
 * Internal controller factory contract that exposes a settable factory id and a controller Type.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.CSS.Local
{
    internal interface IAppClassControllerBeanFactory : IAppControllerFactory, IAppBeanFactory, IAppFactory
    {
        string FactoryId { get; set; }

        Type ControllerType { get; }
    }
}
