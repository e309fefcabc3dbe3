/*
 * DataLink device contract with add, delete and flush pairs. List variants take a parameter token
 * and an array, the single add returns a string, and the list delete takes a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPDeviceService
    {
        //添加DP设备列表
        void AddDeviceList(JToken addDeviceListParam, JArray deviceJArray);

        //添加DP设备
        string AddDevice(JToken addDeviceParam, JToken deviceJToken);
        
        //删除DP设备列表
        void DeleteDeviceList(string param);
        
        //删除DP设备
        void DeleteDevice(JToken param);

        //刷新DP设备列表
        void FlushDeviceList(JToken flushDeviceListParam, JArray deviceJArray);
        
        //刷新DP设备
        void FlushDevice(JToken flushDeviceParam,JToken deviceJToken);

    }
}
