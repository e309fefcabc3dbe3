/*
 * Declares listing hardware versions, selecting one by string, and reading the enabled version.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IHardwareVersionSelecter
    {
        JArray GetVersionList();

        void SelectVersion(string param);

        string GetEnableVersion();
    }
}
