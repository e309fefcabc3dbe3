/*
 * Declares the project operations behind ProjectController. It covers adding a project from JSON
 * with a string result, reading the project, an int splitter distance, a simulation flag, and a
 * hardware version string.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IProjectService
    {
        string AddProject(JToken param);

        JToken GetProject();

        void UpdateSplitterDistance(int param);

        int GetSplitterDistance();

        bool IsSimulation();

        void UpdateHardwareVersion(string param);

        string GetHardwareVersion();
    }
}
