/*
 * Declares DeleteVariable, which takes a string parameter and has no return value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelVariableCALVOMEXReleaser
    {
        void DeleteVariable(string param);
    }
}
