using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Common;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using Newtonsoft.Json.Linq;
using NLog;
using System;

using TorvoLin.API;
using TorvoLin.P600.DCP;
using TorvoLin.Common.Remote;
using TorvoLin.Common.TATK;
using ValriNia.Internal;
using ValriNia.API;

using ValriNia.API.Formula;
using TorvoLin.Common.Inspection.ItemEvaluating.Datasheet;
using System.Web;
using System.Xml.Serialization;
using TorvoLin.Common.Inspection;
using System.Net.Sockets;
using ICSharpCode.SharpZipLib.Zip;
using Renci.SshNet;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730DeviceActiveARemoter", Type = typeof(IPU730DeviceActiveARemoter))]
    public class PU730DeviceActiveARemoterImpl
        : IPU730DeviceActiveARemoter
    {
        [AppResource("PU730DeviceActiveAARemoter")]
        public IPU730DeviceActiveAARemoter DeviceService;

        /// <summary>
        /// Passes the request straight on to the PU730 lookup service and returns its result
        /// unchanged.
        /// </summary>
        public JToken GetStatus(JToken param)
        {
            var statusJToken = this.DeviceService.GetStatus(param);

            return statusJToken;
        }
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
