/*
 * Converts a request list of slave devices into full device objects by dispatching each entry on
 * its type. GetDeviceList pairs each request entry with the catalog entry at the same index, if
 * there is one, and calls GetDevice. GetDevice routes type "2" to the LOC adapter and type "3" to
 * the CI710 adapter.
 */
using System;
using System.Net.NetworkInformation;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteSlaveDeviceAdapter" }, Types = new Type[] { typeof(ISlaveDeviceAdapter) })]
    public class SlaveDeviceAdapterImpl:ISlaveDeviceAdapter
    {
        [AppResource("RemoteLOCAdapter")]
        public ILOCAdapter LOCAdapter;
        [AppResource("RemoteCI710SlaveDeviceAdapter")]
        public ICI710SlaveDeviceAdapter CI710Adapter;
        public JArray GetDeviceList(JArray remoteDeviceJArray, JArray hardwareDeviceJArray)
        {
            JArray resultJArray = new JArray();
            // Unlike the port adapters, this loop follows the request list: catalog entries beyond
            // it are ignored, and missing ones are passed as null.
            for (int i = 0, count = remoteDeviceJArray.Count; i < count; i++)
            {
                JToken remoteDeviceJToken = remoteDeviceJArray[i];
                JToken hardwareDeviceJToken = null;
                if(hardwareDeviceJArray.Count > i)
                {
                    hardwareDeviceJToken = hardwareDeviceJArray[i];
                }
                var curDeviceJToken = this.GetDevice(remoteDeviceJToken, hardwareDeviceJToken);
                // Unsupported types return null and are dropped, so output indices need not match
                // input indices. Example: types "2", "7" and "3" give two entries.
                if (curDeviceJToken != null)
                {
                    resultJArray.Add(curDeviceJToken);
                }
            }
            if(resultJArray.Count > 0)
            {
                return resultJArray;
            } else
            {
                return null;
            }
        }

        public JToken GetDevice(JToken remoteDeviceJToken, JToken hardwareDeviceJToken)
        {
            // DeviceType is used when it is non-empty; otherwise IOCType is used.
            var deviceType = remoteDeviceJToken.Value<string>("DeviceType");
            if(deviceType == null || deviceType.Length < 1)
            {
                deviceType = remoteDeviceJToken.Value<string>("IOCType");
            }
            if (deviceType == "2")
            {
                return this.LOCAdapter.GetLOC(remoteDeviceJToken, hardwareDeviceJToken);
            } else if (deviceType == "3")
            {
                // The CI710 path uses only the request entry and looks up its own catalog data.
                return this.CI710Adapter.GetDevice(remoteDeviceJToken);
            }
            // Any other type, including a missing one, yields null.
            return null;
        }
    }
}
