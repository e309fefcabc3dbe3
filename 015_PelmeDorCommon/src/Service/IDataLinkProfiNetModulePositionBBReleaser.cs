using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetModulePositionBBReleaserImpl.
    /// </summary>
    public interface IDataLinkProfiNetModulePositionBBReleaser
    {
        void FreePosition(string param);
    }
}
