/*
 * Adds a project from a token and fetches a project without a parameter.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDProjectService
  {
    string AddProject(JToken param);

    JToken GetProject();
  }
}
