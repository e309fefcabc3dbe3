using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetModulePositionAReleaserImpl.
    /// </summary>
    public interface IDataLinkProfiNetModulePositionAReleaser
    {
        void DeletePositionList(string param);
    }
}
