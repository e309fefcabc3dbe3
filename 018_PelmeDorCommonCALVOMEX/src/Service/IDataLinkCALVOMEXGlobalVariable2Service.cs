/*
 * Declares variable add and update, which return an integer id, and delete, which returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface IDataLinkCALVOMEXGlobalVariable2Service
    {
        int AddVariable(JToken param);

        int UpdateVariable(JToken param);

        void DeleteVariable(JToken param);
    }
}
