/*
 * Declares the one group update that the observer controller forwards unchanged.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// Backs "/CALVOMEX/Observer/UpdateGroup".
    /// </summary>
    public interface IPresentationGlobalGroupObserverService
    {
        void UpdateGroup(JToken param);
    }
}
