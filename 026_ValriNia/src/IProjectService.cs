/*
 * Adds a project from a JToken, returning a string, and reads one back.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface IProjectService
    {
        string AddProject(JToken param);
        JToken GetProject();
    }
}
