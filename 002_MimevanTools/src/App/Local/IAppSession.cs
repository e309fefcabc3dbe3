/*
 * Disposable session contract. It registers beans under name arrays, finds them by name or Type,
 * and injects into or frees objects.
 */
using System;

namespace Mimevan.Tools.App.Local
{
    public interface IAppSession : IDisposable
    {
        void AddBean(IAppBean bean, string[] nameArray);

        IAppBean GetAppBean(string name);

        IAppBean GetAppBean(Type param);

        void Inject(object param);

        void Free(object param);
    }
}
