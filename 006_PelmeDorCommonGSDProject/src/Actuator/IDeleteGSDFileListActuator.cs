/*
 * Contract that takes a JSON array of GSD files to delete and returns a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Actuator
{
    public interface IDeleteGSDFileListActuator
    {
        #region 数据处理

        JArray DeleteFileList(JArray param);
        #endregion
    }
}
