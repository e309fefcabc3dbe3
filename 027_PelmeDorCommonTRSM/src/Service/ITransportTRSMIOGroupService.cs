/*
 * Mirrors the data-link group contract: JToken for add and update, string for delete and lookup.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
    public interface ITransportTRSMIOGroupService {

        void AddGroup(JToken param);

        void UpdateGroup(JToken param);

        void DeleteGroup(string param);

        void DeleteGroupList();

        JToken GetGroup(string param);
    }
}
