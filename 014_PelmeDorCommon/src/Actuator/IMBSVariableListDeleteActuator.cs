/*
 * Contract for deleting a batch of MBS variables passed as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// MBS变量列表删除
    /// </summary>
    public interface IMBSVariableListDeleteActuator
    {
        void DeleteVariableList(JArray param);
    }
}
