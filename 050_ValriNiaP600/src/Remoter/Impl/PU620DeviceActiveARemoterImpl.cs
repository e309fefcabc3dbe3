/*
 * Answers status requests for the PU620DeviceActiveARemoter service by forwarding each JToken
 * request, unchanged, to an injected inner remoter and returning its result directly.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;

using TorvoLin.P600.DCP;
using TorvoLin.Common.TATK;

using System.Web;
using System.Xml.Serialization;
using System.Net.Sockets;
using ICSharpCode.SharpZipLib.Zip;
using Renci.SshNet;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620DeviceActiveARemoter", Type = typeof(IPU620DeviceActiveARemoter))]
    public class PU620DeviceActiveARemoterImpl
        : IPU620DeviceActiveARemoter
    {
        /// <summary>
        /// The framework injects this from the PU620DeviceActiveAARemoter resource. GetStatus
        /// dereferences it with no null check, so injection has to happen before any request
        /// arrives.
        /// </summary>
        [AppResource("PU620DeviceActiveAARemoter")]
        public IPU620DeviceActiveAARemoter DeviceService;

        public JToken GetStatus(JToken param)
        {
            var statusJToken = this.DeviceService.GetStatus(param);

            return statusJToken;
        }
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
