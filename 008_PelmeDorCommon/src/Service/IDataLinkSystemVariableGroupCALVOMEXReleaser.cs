/*
 * Declares one void DeleteGroupByDataId that takes its key as a plain string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableGroupCALVOMEXReleaser
    {
        void DeleteGroupByDataId(string param);
    }
}
