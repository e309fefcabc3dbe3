using System;

namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// An object held by a reptile under an id; it is disposed with the reptile.
    /// </summary>
    public interface IAppObject : IDisposable
    {
    }
}
