/*
 * Declares create, read and delete operations for files, with lookups by a string argument or by
 * name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDFileService
    {
        string AddFile(JToken param);

        JArray GetFileList();

        JToken GetFile(string param);

        JToken GetFileByName(string param);

        void DeleteFile(string param);
    }
}
