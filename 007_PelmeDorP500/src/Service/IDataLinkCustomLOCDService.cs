using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// The location name is passed next to the JSON data, so the data layer does not need to read
    /// the name out of the JSON itself.
    /// </summary>
    public interface IDataLinkCustomLOCDService
    {
        /// <summary>
        /// 根据设备名称在数据库新增设备
        /// </summary>
        /// <param name="addLOCParam"></param>
        /// <param name="locName"></param>
        /// <returns></returns>
        string AddCustomLOCByName(JToken addLOCParam, string locName );
    }
}
