/*
 * Internal, disposable bean factory contract. It exposes a settable id, a read-only bean Type,
 * singleton and pool flags and a scope, plus initialization and dispose methods as MethodInfo,
 * each paired with an Is flag.
 */
using System;
using System.Reflection;

namespace Mimevan.Tools.App.Local
{
    internal interface IAppClassBeanFactory : IAppBeanFactory, IAppFactory, IDisposable
    {
        string FactoryId { get; set; }

        Type BeanType { get; }

        bool IsSingleton { get; }

        AppScopeEnum Scope { get; }

        bool IsInitializable { get; }

        MethodInfo InitializationMethod { get; }

        bool IsDisposable { get; }

        MethodInfo DisposeMethod { get; }

        bool IsPool { get; }
    }
}
