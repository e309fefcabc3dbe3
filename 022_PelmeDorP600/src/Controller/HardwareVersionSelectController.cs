/*
 * Lets a caller list hardware versions, select one by string, and read back the enabled version,
 * all through an IHardwareVersionSelecter supplied under the resource name
 * "HardwareVersionSelecter". Each method forwards its call directly and keeps no state of its own.
 */
namespace PelmeDor.P600.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.P600.Service;

    [AppController("/Hardware")]
    public class HardwareVersionSelectController
    {
        [AppResource("HardwareVersionSelecter")]
        public IHardwareVersionSelecter VersionSelecter;

        [AppUri("GetVersionList")]
        public JArray GetVersionList()
        {
            return this.VersionSelecter.GetVersionList();
        }

        /// <summary>
        /// Returns nothing. A caller confirms the selection by calling GetEnableVersion afterwards.
        /// </summary>
        [AppUri("SelectVersion")]
        public void SelectVersion([AppParameter]string param)
        {
            this.VersionSelecter.SelectVersion(param);
        }

        [AppUri("GetEnableVersion")]
        public string GetEnableVersion()
        {
            return this.VersionSelecter.GetEnableVersion();
        }
    }
}
