/*
 * Contract for importing MBS variables, returning the imported entries as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 导入MBS变量
    /// </summary>
    public interface IImportMBSVariableActuator
    {
        JArray ImportVariableList(JToken param);
    }
}
