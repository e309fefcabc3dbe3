/*
 * Declares group allocation returning a string, and group release by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryGroupAction2Service
    {
        string AllocGroup(JToken param);

        void FreeGroup(string param);
    }
}
