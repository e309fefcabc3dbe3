/*
 * Declares GetFile, the only operation here, which maps a string parameter to a JSON token result.
 */
namespace ValriNia.P600.Actuator
{
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCI610UpgradeFileAActuator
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
