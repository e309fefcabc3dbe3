/*
 * Contract with two parameterless hooks, one deleting and one copying template file lists.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface IDPTemplateConfigCompileExtension
    {
        void DeleteTemplateFileList();
        void CopyTemplateFileList();
    }
}
