/*
 * Builds, refreshes and tears down MODBUS serial port entries under a parent by sending requests
 * through an event-server client and passing device work on to a PLC device service. Adding a port
 * fills in default serial settings, creates the port record, then builds a memory group, 255 PLC
 * position resources and 15 pointer/group pairs tied to the new port id, and finally adds any
 * nested devices. Ids returned by earlier requests become the parent or data ids of later ones, so
 * the request order inside AddPort matters. Refresh and delete fetch the stored port list for a
 * parent and hand each port on to the device service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System;


namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// The attribute lists the service name and the interface type under which this implementation
    /// is exposed.
    /// </summary>
    [AppService(Names = new String[] { "DataLinkModBusCOMPortService" }, Types = new Type[] { typeof(IDataLinkModBusCOMPortService) })]
    public class DataLinkModBusCOMPortServiceImpl : IDataLinkModBusCOMPortService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        // Client used for every remote request below; it is filled by the AppResource attribute,
        // not by this class.
        [AppResource]
        public IEventServerClient ServerClient;

        // Device service picked by the name given in the attribute; it receives device add,
        // refresh and delete work for each port.
        [AppResource("ModBusPLCDeviceService")]
        public IModBusPLCDeviceService DeviceService;

        // Adds the ports in array order with the same parent param; the port ids returned by
        // AddPort are dropped, and an empty array adds nothing.
        public void AddPortList(JToken param, JArray portJArray)
        {
            log.Debug("添加MODBUS串行端口列表...");
            foreach (JToken portJToken in portJArray)
            {
                AddPort(param, portJToken);
            }
            log.Debug("添加完成");
        }

        // Callers must supply param with ParentId, ParentName, ParentDescription and
        // ParentMBlockId; only ParentId and ParentMBlockId go into requests, and the name and
        // description are used for devices.
        public string AddPort(JToken param, JToken portJToken)
        {
            log.Debug("添加MODBUS串行端口...");
            String portId = null;
            String parentId = param.Value<String>("ParentId");
            String parentName = param.Value<String>("ParentName");
            String parentDescription = param.Value<String>("ParentDescription");
            String parentMBlockId = param.Value<String>("ParentMBlockId");

            String name = portJToken.Value<String>("Name");
            String portType = portJToken.Value<String>("PortType");
            String portTypeName = portJToken.Value<String>("PortTypeName");
            String path = portJToken.Value<String>("Path");
            String baudRate = portJToken.Value<String>("BaudRate");
            String dataBit = portJToken.Value<String>("DataBit");
            String checkBit = portJToken.Value<String>("CheckBit");
            String stopBit = portJToken.Value<String>("StopBit");
            String timeout = portJToken.Value<String>("Timeout");
            String interval = portJToken.Value<String>("Interval");
            Boolean enable = portJToken.Value<Boolean>("Enable");
            int orderNumber = portJToken.Value<int>("OrderNumber");
            JArray deviceJArray = portJToken["DeviceList"] as JArray;

            // Blank names come from OrderNumber and PortTypeName, so OrderNumber 2 with
            // PortTypeName "A" gives "COM2(A)".
            if (name == null || name.Length < 1)
            {
                name = "COM" + orderNumber.ToString() + "(" + portTypeName + ")";
            }
            // Empty or "0" serial settings fall back to 9600 baud, 8 data bits, parity "None"
            // (also for "N") and 1 stop bit; Timeout gets no default and is sent as read.
            if (baudRate == null || baudRate.Length < 1 || baudRate == "0")
            {
                baudRate = "9600";
            }
            if (dataBit == null || dataBit.Length < 1 || dataBit == "0")
            {
                dataBit = "8";
            }
            if (checkBit == null || checkBit.Length < 1 || checkBit == "0" || checkBit == "N")
            {
                checkBit = "None";
            }
            if (stopBit == null || stopBit.Length < 1 || stopBit == "0")
            {
                stopBit = "1";
            }
            // Only a missing or empty Interval is replaced; an explicit "0" is kept as is.
            if (interval == null || interval.Length < 1)
            {
                interval = "0";
            }

            log.Debug("调用数据库模块添加MODBUS串行端口");
            JToken portCreateJToken = new JObject();
            portCreateJToken["ParentId"] = parentId;
            portCreateJToken["Name"] = name;
            portCreateJToken["PortType"] = portType;
            portCreateJToken["PortTypeName"] = portTypeName;
            portCreateJToken["Path"] = path;
            portCreateJToken["BaudRate"] = baudRate;
            portCreateJToken["DataBit"] = dataBit;
            portCreateJToken["CheckBit"] = checkBit;
            portCreateJToken["StopBit"] = stopBit;
            portCreateJToken["Timeout"] = timeout;
            portCreateJToken["Interval"] = interval;
            portCreateJToken["Enable"] = enable;
            portCreateJToken["OrderNumber"] = orderNumber;
            // portId is set only inside the Success callback and is read right after Request()
            // returns; the Error callback wraps the failure in a new exception.
            ServerClient.CreateRequest("/ModBusCOMPort/AddPort", portCreateJToken)
            .Success((portIdObject)=> {
                log.Debug("数据库模块成功添加MODBUS串行端口");
                portId= portIdObject as String;
            }).Error((ex)=> {
                throw new Exception("数据库模块未能成功添加MODBUS串行端口", ex);
            }).Request();

            log.Debug("添加MODBUS串行端口的内存分组");
            // The port's memory group hangs under ParentMBlockId with the new port id as its data
            // id, and its id becomes the parent of the per-PLC groups below.
            String mBlockId = null;
            JToken mBlockCreateJToken = new JObject();
            mBlockCreateJToken["ParentId"] = parentMBlockId;
            mBlockCreateJToken["DataId"] = portId;
            mBlockCreateJToken["StorageArea"] = "M3";
            mBlockCreateJToken["Category"] = "ModBusCOMPort";
            // The fifteen child groups of size 48 created further down add up to 720, the size
            // asked for here.
            mBlockCreateJToken["Size"] = 720UL;
            mBlockCreateJToken["Description"] = "MODBUS串行端口内存分组";
            ServerClient.CreateRequest("/TMMM/AppendGroup", mBlockCreateJToken)
            .Success((mBlockIdObject)=> {
                log.Debug("成功添加MODBUS串行端口的内存分组");
                mBlockId = mBlockIdObject as String;
            })
            .Error((ex)=>
            {
                throw new Exception("无法添加MODBUS串行端口的内存分组", ex);
            })
            .Request();

            log.Debug("添加PLC设备位置资源列表");
            // Creates 255 position resources under the port, named "1" to "255" with OrderNumber 0
            // to 254; nothing from their responses is kept.
            for (int i = 0; i < 255; i++)
            {
                log.Debug("添加MODBUSPLC设备位置");
                JToken plcPositionJToken = new JObject();
                plcPositionJToken["ParentId"] = portId;
                plcPositionJToken["Name"] = (i + 1).ToString();
                plcPositionJToken["Category"] = "PLC";
                plcPositionJToken["OrderNumber"] = i;
                plcPositionJToken["Description"] = "MODBUSPLC设备位置";
                ServerClient.CreateRequest("/Position/AddResource", plcPositionJToken)
                .Success((_) =>
                {
                    log.Debug("成功添加MODBUSPLC设备位置");
                })
                .Error((ex)=>
                {
                    throw new Exception("无法添加MODBUSPLC设备位置", ex);
                }).Request();
            }

            log.Debug("添加MODBUSPLC设备内存分组指针列表");
            // Each of the 15 passes first creates a pointer, then a 48-sized group whose DataId is
            // that pointer's id, so the pointer request must run first.
            for (int i = 0; i < 15; i++)
            {
                log.Debug("添加MODBUSPLC设备内存分组指针");
                // Declared inside the loop, so each pass starts from null and a pointer id never
                // carries over to the next pass.
                String plcMPointerId = null;
                JToken plcMPointerCreateJToken = new JObject();
                plcMPointerCreateJToken["ParentId"] = portId;
                plcMPointerCreateJToken["StorageArea"] = "M3";
                plcMPointerCreateJToken["PointerType"] = "PLC";
                plcMPointerCreateJToken["OrderNumber"] = i;
                plcMPointerCreateJToken["Description"] = "MODBUSPLC设备内存分组指针";
                ServerClient.CreateRequest("/TMMM/AddPointer", plcMPointerCreateJToken)
                .Success((plcMPointerIdObject)=> {
                    log.Debug("成功添加MODBUSPLC设备内存分组指针列表");
                    plcMPointerId = plcMPointerIdObject as String;
                })
                .Error((ex) =>
                {
                    throw new Exception("无法添加MODBUSPLC设备内存分组指针列表", ex);
                })
                .Request();

                log.Debug("添加MODBUSPLC设备内存分组");
                JToken plcMBlockCreateJToken = new JObject();
                // Parent is the port group created above, so that request must run before this
                // loop.
                plcMBlockCreateJToken["ParentId"] = mBlockId;
                plcMBlockCreateJToken["DataId"] = plcMPointerId;
                plcMBlockCreateJToken["StorageArea"] = "M3";
                plcMBlockCreateJToken["Category"] = "PLC";
                plcMBlockCreateJToken["Size"] = 48UL;
                plcMBlockCreateJToken["Description"] = "MODBUSPLC设备内存分组";
                ServerClient.CreateRequest("/TMMM/AppendGroup", plcMBlockCreateJToken)
                .Success((_) =>
                {
                    log.Debug("成功添加MODBUSPLC设备内存分组");
                })
                .Error((ex) =>
                {
                    throw new Exception("无法添加MODBUSPLC设备内存分组", ex);
                })
                .Request();
            }

            // Devices are added last because they need the port id as parent; a missing or empty
            // DeviceList skips this step.
            if (deviceJArray!=null&&deviceJArray.Count>0)
            {
                // Parent name "P" and OrderNumber 3 give "P_C3" and description "D COM(3)" from
                // parent description "D"; FlushPort builds the same strings.
                String portName = parentName + "_C" + orderNumber.ToString();
                String portDescription = parentDescription + " COM(" + orderNumber.ToString() + ")";

                log.Debug("添加MODBUSPLC设备列表");
                JToken createDeviceParam = new JObject();
                createDeviceParam["ParentId"] = portId;
                createDeviceParam["ParentName"] = portName;
                createDeviceParam["ParentDescription"] = portDescription;
                DeviceService.AddDeviceList(createDeviceParam, deviceJArray);
            }

            log.Debug("添加完成");
            return portId;
        }

        // Only ParentId is read here; the whole param goes on to FlushPort, which needs ParentName
        // and ParentDescription.
        public void FlushPortList(JToken param)
        {
            log.Debug("刷新MODBUS串行端口列表...");
            String parentId = param.Value<String>("ParentId");

            log.Debug("调用数据库模块获取MODBUS串行端口列表");
            JArray portJArray=null;
            // The parent id string itself is the request payload, and the list is kept only if the
            // response is a JArray.
            ServerClient.CreateRequest("/ModBusCOMPort/GetPortList", parentId)
            .Success((portListObject)=> {
                log.Debug("数据库模块成功获取MODBUS串行端口列表");
                portJArray = portListObject as JArray;
            }).Error((ex)=> {
                throw new Exception("数据库模块未能成功获取MODBUS串行端口列表", ex);
            }).Request();

            // An empty list or a response that is not an array is logged as an error and does not
            // throw.
            if (portJArray!=null&& portJArray.Count>0)
            {
                log.Debug("刷新MODBUS串行端口列表");
                foreach (JToken portJToken in portJArray)
                {
                    FlushPort(param, portJToken);
                }

            } else
            {
                log.Error("无法获取MODBUS串行端口列表");
            }

            log.Debug("刷新完成");
        }

        // Recomputes the port name and description from the stored OrderNumber and the parent
        // values, then has the device service refresh that port's devices.
        public void FlushPort(JToken param, JToken portJToken)
        {
            log.Debug("刷新MODBUS串行端口...");
            String parentName = param.Value<String>("ParentName");
            String parentDescription = param.Value<String>("ParentDescription");

            String portId = portJToken.Value<String>("Id");
            int orderNumber = portJToken.Value<int>("OrderNumber");
            String portName = parentName + "_C" + orderNumber.ToString();
            String portDescription = parentDescription + " COM(" + orderNumber.ToString() + ")";

            log.Debug("刷新MODBUSPLC设备列表");
            JToken refreshDeviceParam = new JObject();
            refreshDeviceParam["ParentId"] = portId;
            refreshDeviceParam["ParentName"] = portName;
            refreshDeviceParam["ParentDescription"] = portDescription;
            DeviceService.FlushDeviceList(refreshDeviceParam);

            log.Debug("刷新完成");
        }

        // Takes the parent id as a plain string, fetches the stored ports the same way as
        // FlushPortList and handles each one by its Id.
        public void DeletePortList(String param)
        {
            log.Debug("删除MODBUS串行端口列表...");
            String parentId = param;

            log.Debug("调用数据库模块获取MODBUS串行端口列表");
            JArray portJArray = null;
            ServerClient.CreateRequest("/ModBusCOMPort/GetPortList", parentId)
            .Success((portListObject) =>
                {
                    log.Debug("数据库模块成功获取MODBUS串行端口列表");
                    portJArray = portListObject as JArray;
                }).Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取MODBUS串行端口列表", ex);
                }).Request();

            // When no ports come back, only an error is logged and nothing is deleted.
            if (portJArray != null && portJArray.Count > 0)
            {
                log.Debug("删除MODBUS串行端口列表");
                foreach (JToken portJToken in portJArray)
                {
                    String portId = portJToken.Value<String>("Id");
                    DeletePort(portId);
                }

            }
            else
            {
                log.Error("无法获取MODBUS串行端口列表");
            }

            log.Debug("删除完成");
        }

        // Passes the port id to DeleteDeviceList; that call is the only work done here for the
        // port.
        public void DeletePort(String param)
        {
            log.Debug("删除MODBUS串行端口");
            DeviceService.DeleteDeviceList(param);
            log.Debug("删除完成");
        }
    }
}
