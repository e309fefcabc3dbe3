/*
 * Declares the four variable writes that the "/CALVOMEX" variable controller forwards to, none of
 * them returning a result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface IDataLinkCALVOMEXGlobalVariable3Service
    {
        void AddVariable(JToken param);

        void UpdateVariable(JToken param);

        void UpdateVariableWithDataType(JToken param);

        void DeleteVariableByDataId(string param);
    }
}
