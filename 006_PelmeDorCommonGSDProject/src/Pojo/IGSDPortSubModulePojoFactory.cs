/*
 * Contract that builds one GSDPortSubModulePojo from a JSON array of data.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Pojo
{
    public interface IGSDPortSubModulePojoFactory
    {

        GSDPortSubModulePojo Generate(JArray param);
    }
}
