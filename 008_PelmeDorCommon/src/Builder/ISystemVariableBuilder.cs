/*
 * Declares a builder contract that returns a JArray variable list for one string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface ISystemVariableBuilder
    {
        JArray GetVariableList(string param);
    }
}
