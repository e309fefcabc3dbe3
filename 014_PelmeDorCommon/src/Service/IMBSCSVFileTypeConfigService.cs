/*
 * Declares one call that returns a JArray of file types for a string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSCSVFileTypeConfigService
    {
        JArray GetFileTypeList(string param);
    }
}
