/*
 * Declares the one lookup that turns an upgrade package path into a JSON description of the
 * package.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Actuator
{
    public interface IUpgradeFirmwareFileService
    {
        /// <summary>
        /// 获取升级文件信息
        /// </summary>
        /// <param name="param">升级文件路径</param>
        JToken GetFileInfo(string param);
    }
}
