/*
 * Declares one operation that adds a list of positions from a JSON token.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IDataLinkCPUAPositionHelper
    {
        void AddPositionList(JToken param);
    }
}
