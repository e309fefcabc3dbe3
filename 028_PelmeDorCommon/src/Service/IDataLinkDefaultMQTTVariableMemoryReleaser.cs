/*
 * Contract that releases the memory allocated for a variable, located by its data-id string. It
 * returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableMemoryReleaser接口定义了释放内存的服务契约，包括：
     * 1. DeleteVariableByDataId(string param) - 通过数据ID释放分配的内存
     */
    public interface IDataLinkDefaultMQTTVariableMemoryReleaser
    {
        void DeleteVariableByDataId(string param);
        
    }
}
