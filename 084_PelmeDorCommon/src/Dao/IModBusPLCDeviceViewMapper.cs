using System.Collections.Generic;

using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// ModBus PLC设备信息
    /// </summary>
    public interface IModBusPLCDeviceViewMapper
    {
        /// <summary>
        /// 根据项目Id查询设备列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        List<ModBusPLCDeviceViewEntity> SelectDeviceList(string param);

    }
}
