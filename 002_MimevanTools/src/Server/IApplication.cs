/*
 * Disposable application contract with app and cache sessions. CreateScope returns a string and
 * outputs a session; GetScopeSession and DeleteScope each take a string.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Server
{
    public interface IApplication : IDisposable
    {
        IAppSession AppSession { get; }

        IAppSession CacheSession { get; }

        IAppSession GetScopeSession(string param);

        string CreateScope(out IAppSession param);

        void DeleteScope(string param);
    }
}
