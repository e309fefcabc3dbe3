/*
 * Declares a GetReferenceCount that returns an int for a single string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSystemVariableReferenceBService
    {
        int GetReferenceCount(string param);
    }
}
