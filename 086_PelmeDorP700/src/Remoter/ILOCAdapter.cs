/*
 * Declares producing one LOC token from a remote LOC token and a hardware LOC token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface ILOCAdapter
    {
        JToken GetLOC(JToken remoteLOCJToken, JToken hardwareLOCJToken);
    }
}
