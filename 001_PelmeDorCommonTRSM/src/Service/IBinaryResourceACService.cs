/*
 * Declares one lookup that turns a string argument into a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    public interface IBinaryResourceACService
    {
        JArray GetResource(string param);
    }
}
