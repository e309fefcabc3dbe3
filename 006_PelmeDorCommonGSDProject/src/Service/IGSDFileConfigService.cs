/*
 * Declares listing files as a JArray and reading a root path string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDFileConfigService
    {
        JArray GetFileList();

        string GetGSDRootPath();
    }
}
