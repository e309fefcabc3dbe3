/*
 * Internal contract that turns an IAppRequest into an IAppResponse, either directly, from the
 * cache, or within a scope id.
 */
using Mimevan.Tools.App.Local;

namespace Mimevan.Tools.CSS.Local
{
    internal interface IAppEndPoint : IAppObject
    {
        IAppResponse Run(IAppRequest param);

        IAppResponse RunFromCache(IAppRequest param);

        IAppResponse RunFromScope(IAppRequest param, string scopeId);
    }
}
