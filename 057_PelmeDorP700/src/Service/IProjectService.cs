/*
 * Project operations behind the /Project controller: adding and reading the project, storing the
 * splitter distance, and reading the simulation flag.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    public interface IProjectService
    {
        string AddProject(JToken param);
        JToken GetProject();
        void UpdateSplitterDistance(int param);
        int GetSplitterDistance();
        bool IsSimulation();
    }
}
