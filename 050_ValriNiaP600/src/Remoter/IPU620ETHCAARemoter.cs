/*
 * Declares GetETHList, which takes a JSON token and returns one.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface IPU620ETHCAARemoter
    {
        #region 方法

        JToken GetETHList(JToken param);

        #endregion
    }
}
