/*
 * Disposable contract that generates an IApplication.
 */
using System;

namespace Mimevan.Tools.Server
{
    public interface IApplicationFactory : IDisposable
    {
        IApplication GenerateApplication();
    }
}
