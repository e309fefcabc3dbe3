using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// ModBus存储区域构建器
    /// </summary>
    public interface IModBusStorageAreaBuilder
    {
        #region Method

        /// <summary>
        /// 获取存储区域列表
        /// </summary>
        JArray GetAreaList(string param);

        #endregion //Method
    }
}
