/*
 * Declares UpdateChannelGroupList, which takes a JSON token and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkChannelGroupBRemoter
    {
        #region 方法

        void UpdateChannelGroupList(JToken param);

        #endregion
    }
}
