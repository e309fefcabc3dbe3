/*
 * Contract that allocates memory for a publish topic token and returns the outcome to its caller
 * as a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTPUBTopicMemoryHelper接口定义了分配内存的服务契约，包括：
     * 
     * 1. AllocMemory(JToken param) - 通过topic节点分配内存
     */
    public interface IDataLinkDefaultMQTTPUBTopicMemoryHelper
    {
        string AllocMemory(JToken param);
    }
}
