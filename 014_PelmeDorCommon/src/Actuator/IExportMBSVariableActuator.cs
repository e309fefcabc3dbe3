/*
 * Contract for exporting an MBS variable list described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 导出MBS变量
    /// </summary>
    public interface IExportMBSVariableActuator
    {
        void ExportVariableList(JToken param);
    }
}
