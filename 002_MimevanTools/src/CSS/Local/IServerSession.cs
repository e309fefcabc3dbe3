/*
 * App object contract that runs an IAppRequest and returns an IAppResponse.
 */
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.CSS.Local
{
    public interface IServerSession : IAppObject
    {
        IAppResponse Run(IAppRequest request);
    }
}
