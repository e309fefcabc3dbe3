/*
 * Disposable client contract. CreateRequest, Success and Error each return an IEventServerClient,
 * so they can chain before the void Request call.
 */
using System;

namespace Mimevan.Tools.CSS.Local
{
    public interface IEventServerClient : IServerClient, IDisposable
    {
        IEventServerClient CreateRequest(string uri, object param);

        IEventServerClient Success(Action<object> action);

        IEventServerClient Error(Action<Exception> action);

        void Request();
    }
}
