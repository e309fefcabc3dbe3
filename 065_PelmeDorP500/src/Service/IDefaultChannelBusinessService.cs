/*
 * UpdateChannelList takes a JArray of default channels and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDefaultChannelBusinessService
    {
        void UpdateChannelList(JArray param);
    }
}
