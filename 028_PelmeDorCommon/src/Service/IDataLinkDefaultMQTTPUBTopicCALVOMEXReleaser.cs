/*
 * Contract that deletes a Group identified by a data-id string. The call returns nothing to its
 * caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTPUBTopicCALVOMEXReleaser接口定义了删除Group的服务契约，包括：
     * 1. DeleteGroupByDataId(string param) - 通过数据ID，删除Group
     */
    public interface IDataLinkDefaultMQTTPUBTopicCALVOMEXReleaser
    {
        void DeleteGroupByDataId(string param);
    }
}
