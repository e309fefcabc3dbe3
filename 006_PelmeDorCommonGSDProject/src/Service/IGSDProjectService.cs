/*
 * Declares adding a project from a JToken and reading a project back without arguments.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDProjectService
    {
        string AddProject(JToken param);
        JToken GetProject();
    }
}
