/*
 * Declares relation deletes: DeleteRelationList takes a string and DeleteRelation takes a JToken;
 * neither returns a value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSiemensPLCVariableGroupRelationService
    {
        void DeleteRelationList(string param);
        void DeleteRelation(JToken param);
    }
}
