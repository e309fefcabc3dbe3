/*
 * Contract that builds one GSDModulePojo from a JSON array of data.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Pojo
{
    public interface IGSDModulePojoFactory
    {

        GSDModulePojo Generate(JArray param);
    }
}
