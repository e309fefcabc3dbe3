/*
 * Contract for deleting a GSD file whose id is carried inside a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDFileBBService
    {

        /// <summary>
        /// 根据ID，删除一个GSD文件
        /// </summary>
        /// <param name="param"></param>
        void DeleteFile(JToken param);
    }
}
