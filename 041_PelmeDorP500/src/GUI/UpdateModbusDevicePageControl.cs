using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GUI;

namespace PelmeDor.P500.GUI
{
    /// <summary>
    /// 修改Modbus RTU设备控件: the PLC device editor (P500AddPLCDevicePageForm's Modbus brand); the
    /// Modbus RTU columns it has no box for keep the device's values, or 0 for a new device.
    /// </summary>
    [AppUI(Name = "UpdateModbusDevicePageControl", Type = typeof(UpdateModbusDevicePageControl))]
    public class UpdateModbusDevicePageControl : UpdatePLCDevicePageControl
    {
        public new JToken CheckDevice()
        {
            JToken device = base.CheckDevice();
            if (device != null)
            {
                device["Interval"] = device.Value<string>("Interval") ?? "0";
                device["ScanRate"] = device.Value<string>("ScanRate") ?? "0";
                device["Changed"] = device.Value<bool?>("Changed") ?? false;
            }
            return device;
        }
    }
}
