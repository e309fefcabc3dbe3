/*
 * Declares GetChannelGroupList, which takes a string parameter and returns the channel group list
 * as one JSON token.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkChannelGroupARemoter
    {
        #region 方法

        /// <summary>
        /// 硬件渠道组列表
        /// </summary>
        /// <param name="param">描述参数</param>
        /// <returns>渠道组列表</returns>
        JToken GetChannelGroupList(string param);

        #endregion
    }
}
