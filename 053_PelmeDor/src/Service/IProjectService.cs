/*
 * Three project contracts: add and read a project, and start up or shut down at the data-link and
 * business layers.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Service
{
    public interface IProjectService
    {
        string AddProject(JToken param);

        JToken GetProject();
    }

    public interface IDataLinkProjectService
    {
        void Startup();

        void Shutdown();
    }

    public interface IProjectBusinessService
    {
        void Startup();

        void Shutdown();
    }
}
