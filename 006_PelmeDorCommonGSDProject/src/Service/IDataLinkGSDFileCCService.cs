/*
 * Contract for deleting a batch of GSD files given as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDFileCCService
    {
        void DeleteFileList(JArray param);
    }
}
