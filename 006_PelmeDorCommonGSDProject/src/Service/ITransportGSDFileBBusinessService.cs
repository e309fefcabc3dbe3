/*
 * Declares listing unused files as a JArray, taking no arguments at all.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDFileBBusinessService
    {
        JArray GetUnusedFileList();
    }
}
