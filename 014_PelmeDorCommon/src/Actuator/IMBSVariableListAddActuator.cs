/*
 * Contract for adding several MBS variables from JSON, returning a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// MBS变量列表添加
    /// </summary>
    public interface IMBSVariableListAddActuator
    {
        JArray AddVariableList(JToken param);
    }
}
