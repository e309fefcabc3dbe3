/*
 * Declares GetFile, string in and JSON token out; the PU730 upgrade controller sends every GetFile
 * request to this contract.
 */
namespace ValriNia.P600.Actuator
{
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    public interface IDataLinkPU730UpgradeFileAActuator
    {
        #region 方法

        /// <summary>
        /// 获取固件文件
        /// </summary>
        /// <param name="param">描述参数</param>
        /// <returns></returns>
        JToken GetFile(string param);

        #endregion
    }
}
