/*
 * Contract that builds one GSDSubModulePojo from a JSON array of data.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Pojo
{
    public interface IGSDSubModulePojoFactory
    {

        GSDSubModulePojo Generate(JArray param);
    }
}
