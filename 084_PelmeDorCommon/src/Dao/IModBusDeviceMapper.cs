using PelmeDor.Common.Entity;


namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// ModBus设备信息
    /// </summary>
    public interface IModBusDeviceMapper
    {
        /// <summary>
        /// 删除设备
        /// </summary>
        /// <param name="param">设备Id</param>
        void DeleteDevice(string param);

    }
}
