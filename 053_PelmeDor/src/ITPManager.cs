using Newtonsoft.Json.Linq;

namespace PelmeDor
{
    /// <summary>
    /// Opens and closes the host's project.
    /// </summary>
    public interface ITPManager
    {
        ITP Project { get; }

        void OpenProject(JToken param);

        void CloseProject();
    }
}
