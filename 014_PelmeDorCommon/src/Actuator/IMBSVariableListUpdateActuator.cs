/*
 * Contract for updating a batch of MBS variables passed as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// MBS变量列表修改
    /// </summary>
    public interface IMBSVariableListUpdateActuator
    {
        void UpdateVariableList(JArray param);
    }
}
