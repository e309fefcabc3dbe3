/*
 * Contract that removes a variable by its data-id string. It returns nothing to the caller
 * afterward.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableCALVOMEXReleaser接口定义了删除变量的服务契约，包括：
     * 1. DeleteVariableByDataId(string param) - 通过数据ID删除变量
     */
    public interface IDataLinkDefaultMQTTVariableCALVOMEXReleaser
    {
        void DeleteVariableByDataId(string param);
    }
}
