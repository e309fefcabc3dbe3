using System;

namespace Mimevan.Tools.Db.Local
{
    /// <summary>
    /// A session on a database that repositories run their SQL through.
    /// </summary>
    public interface ISqlSession : IDisposable
    {
    }
}
