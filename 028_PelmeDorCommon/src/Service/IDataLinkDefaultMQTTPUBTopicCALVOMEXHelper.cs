/*
 * Contract that adds a Group built from a publish topic token. It is void, so the caller receives
 * no result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTPUBTopicCALVOMEXHelper接口定义了添加Group的服务契约，包括：
     * 1. AddGroup(JToken param) - 通过MQTT发布主题，添加Group
     */
    public interface IDataLinkDefaultMQTTPUBTopicCALVOMEXHelper
    {
        void AddGroup(JToken param);
    }
}
