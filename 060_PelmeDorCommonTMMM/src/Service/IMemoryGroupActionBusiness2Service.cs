/*
 * Declares the allocate and free group operations used by the /TMMM controller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryGroupActionBusiness2Service
    {
        string AllocGroup(JToken param);

        void FreeGroup(string param);        
    }
}
