/*
 * Declares Blink, which takes a JSON token and returns no result.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkTDCPBlinkRemoter
    {
        #region 方法

        /// <param name="param">描述参数</param>
        void Blink(JToken param);

        #endregion
    }
}
