/*
 * Internal factory contract that exposes a parent factory id, a request MethodInfo and a parameter
 * Type.
 */
using Mimevan.Tools.App.Local;
using System;
using System.Reflection;

namespace Mimevan.Tools.CSS.Local
{
    internal interface IAppEndPointFactory : IAppFactory
    {
        string ParentFactoryId { get; }

        MethodInfo RequestMethod { get; }

        Type ParameterType { get; }
    }
}
