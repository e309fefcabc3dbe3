/*
 * Declares one export operation for a variable list, driven by a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IExportMBSVariableService
    {
        void ExportVariableList(JToken param);
    }
}
