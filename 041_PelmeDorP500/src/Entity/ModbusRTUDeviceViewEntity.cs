namespace PelmeDor.P500.Entity
{
    /// <summary>
    /// A Modbus RTU device joined to its Modbus properties (ModbusRTUDeviceViewMapperImpl's columns).
    /// </summary>
    public class ModbusRTUDeviceViewEntity : ModbusRTUDeviceEntity
    {
        public string Byte16Order { get; set; }
        public string Byte32Order { get; set; }
        public string Byte64Order { get; set; }
        public string StringOrder { get; set; }
        public string StringEncode { get; set; }
        public string WriteSingleCoilCode { get; set; }
        public string WriteSingleHoldCode { get; set; }
    }
}
