using System;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// A client that sends requests to the server session's controllers.
    /// </summary>
    public interface IServerClient : IDisposable
    {
    }
}
