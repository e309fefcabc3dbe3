/*
 * Contract exposing CopyDPTemplateFileList, a parameterless operation returning nothing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDPTemplateConfigBuilder
    {
        void CopyDPTemplateFileList();
    }
}
