/*
 * Assembles one controller device as a single JSON tree. GetCPU fetches the device record through
 * ServerClient and reads its Id. It uses that Id to fetch the Ethernet and serial port lists, the
 * MBS data and the slave devices. The ProfiNet data and the user variable list are fetched without
 * it. Each result is attached under its own key only when present, so consumers must treat every
 * added key as optional.
 */
using System;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using PelmeDor.Common.Builder;
using NLog;

namespace PelmeDor.P700.Builder.Impl
{
    /// <summary>
    /// Exposed under the name CPUBuilder and as ICPUBuilder; the AppResource fields below name the
    /// resource each dependency is bound to.
    /// </summary>
    [AppService(Names = new string[] { "CPUBuilder" }, Types = new Type[] { typeof(ICPUBuilder) })]
    public class CPUBuilderImpl : ICPUBuilder
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("UserVariableListBuilder")]
        public IUserVariableListBuilder UserVariableListBuilder;

        [AppResource("MBSBuilder")]
        public IMBSBuilder MBSBuilder;

        [AppResource("ProfiNetCPUBuilder")]
        public IProfiNetCPUBuilder ProfiNetCPUBuilder;

        [AppResource("SlaveDeviceBuilder")]
        public ISlaveDeviceBuilder SlaveBuilder;

        public JToken GetCPU()
        {
            log.Debug("编译控制器设备...");
            log.Debug("调用数据库模块获取控制器设备");
            // Only the Success callback sets this, and the Id read below assumes it already holds
            // a JToken by the time Request() returns.
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/CPU/GetCPU", null).Success(delegate (object deviceObject)
            {
                log.Debug("数据库模块成功获取控制器设备");
                deviceJToken = deviceObject as JToken;
            }).Error(delegate (Exception ex)
            {
                // Wraps the failure in a new Exception, keeping the original as the inner
                // exception.
                throw new Exception("数据库模块未能成功获取控制器设备", ex);
            }).Request();

            // This Id keys the port, MBS and slave lookups that follow.
            string deviceId = deviceJToken.Value<String>("Id");

            log.Debug("调用数据库模块获取网络端口列表");
            JArray ethJArray = null;
            ServerClient.CreateRequest("/ETHPort/GetPortList", deviceId).Success(delegate (object portListObject)
            {
                log.Debug("数据库模块成功获取网络端口列表");
                ethJArray = portListObject as JArray;
            }).Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块无法获取网络端口列表", ex);
            }).Request();

            // A result that is not a JArray becomes null through the as cast, so the key is then
            // left unset rather than written as null.
            if (ethJArray != null)
            {
                deviceJToken["ETHList"] = ethJArray;
            }

            log.Debug("调用数据库模块获取串行端口列表");
            JArray comJArray = null;
            ServerClient.CreateRequest("/COMPort/GetPortList", deviceId).Success(delegate (object portListObject)
            {
                log.Debug("数据库模块成功获取串行端口列表");
                comJArray = portListObject as JArray;
            }).Error(delegate (Exception ex)
            {
                throw new Exception("数据库模块无法获取串行端口列表", ex);
            }).Request();
            if (comJArray != null)
            {
                deviceJToken["COMList"] = comJArray;
            }

            var MBSJToken = MBSBuilder.GetMBSByParentId(deviceId);
            if (MBSJToken != null)
            {
                deviceJToken["MBS"] = MBSJToken;
            }

            var ProfiNetCPUJToken = ProfiNetCPUBuilder.GetCPU();
            if (ProfiNetCPUJToken != null)
            {
                deviceJToken["ProfiNet"] = ProfiNetCPUJToken;
            }

            var slaveCPUJArray = SlaveBuilder.GetDeviceList(deviceId);
            // Unlike the other keys, SlaveList also needs at least one entry: an empty ETH or COM
            // array is still attached, but an empty slave array is not.
            if (slaveCPUJArray != null && slaveCPUJArray.Count > 0)
            {
                deviceJToken["SlaveList"] = slaveCPUJArray;
            }

            var VariableListJToken = UserVariableListBuilder.GetVariableList();
            if (VariableListJToken != null)
            {
                deviceJToken["UserVariableList"] = VariableListJToken;
            }
            log.Debug("编译完成");
            return deviceJToken;
        }
    }
}
