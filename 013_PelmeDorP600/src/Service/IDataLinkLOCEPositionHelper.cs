/*
 * Extends IDataLinkLOCDPositionHelper, so implementers supply its void method as well as this
 * token-to-token method.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCEPositionHelper : IDataLinkLOCDPositionHelper
    {
        JToken GetFreePosition(JToken param);
    }
}
