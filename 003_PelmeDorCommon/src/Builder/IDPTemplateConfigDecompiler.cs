/*
 * Contract for CopyTemplateFileList, which backs up and refreshes .nxd template files.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    public interface IDPTemplateConfigDecompiler
    {
        void CopyTemplateFileList();
    }
}
