/*
 * Read-only query contract: it takes no input and returns the unused GSD files as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Actuator
{
    public interface IScanGSDFileListActuator
    {
        #region 数据处理
        /// <summary>
        /// 获取未使用的GSD文件列表
        /// </summary>
        /// <returns></returns>
        JArray GetUnusedFileList();
        #endregion
    }
}
