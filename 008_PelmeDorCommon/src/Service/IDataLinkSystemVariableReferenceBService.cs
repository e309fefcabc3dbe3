/*
 * Declares one void DeleteReferenceList whose argument is a single plain string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkSystemVariableReferenceBService
    {
        void DeleteReferenceList(string param);
    }
}
