/*
 * Routes UpdateDevice under /Actuator/ProfiNet/Slave to the injected transport device service. It
 * also defines three waiting forms, for slave device delete, update and add. The controller shares
 * its path with the AddDevice and DeleteDevice controllers, and each of them claims a different
 * AppUri name.
 */
using System;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;


namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/ProfiNet/Slave")]
    public class TransportProfiNetSlaveDeviceActuatorController
    {
        [AppResource("TransportProfiNetSlaveDeviceActuator")]
        public ITransportProfiNetSlaveDeviceActuator DeviceService;

        /// <summary>
        /// Passes the JSON parameter on unchanged and returns nothing. A null DeviceService throws
        /// a NullReferenceException.
        /// </summary>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceService.UpdateDevice(param);
        }
    }

    /// <summary>
    /// Each of the three pages differs only in its language key. The prompt is set inside
    /// SuspendLayout and ResumeLayout(true), so layout runs once, with the final text.
    /// </summary>
    public class ProfiNetSlaveDeviceDeleteTaskPage : WaitingBoxForm
    {
        public ProfiNetSlaveDeviceDeleteTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.Slave.DeleteDevice}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }

    /// <summary>
    /// Same construction as the delete page, using the ${ProfiNet.Actuator.Slave.UpdateDevice} key.
    /// </summary>
    public class ProfiNetSlaveDeviceUpdateTaskPage : WaitingBoxForm
    {
        public ProfiNetSlaveDeviceUpdateTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.Slave.UpdateDevice}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }

    /// <summary>
    /// Same construction again, using the ${ProfiNet.Actuator.Slave.AddDevice} key.
    /// </summary>
    public class ProfiNetSlaveDeviceAddTaskPage : WaitingBoxForm
    {
        public ProfiNetSlaveDeviceAddTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.Slave.AddDevice}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }
}
