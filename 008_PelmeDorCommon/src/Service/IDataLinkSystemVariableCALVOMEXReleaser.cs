/*
 * Declares one void DeleteVariableByDataId that takes a plain string rather than a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableCALVOMEXReleaser
    {
        void DeleteVariableByDataId(string param);
    }
}
