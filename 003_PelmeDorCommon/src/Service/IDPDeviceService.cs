/*
 * Device record service with add, delete and reads but no update; lookups take a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDPDeviceService
    {
        //添加DP设备
        string AddDevice(JToken param);

        //删除DP设备
        void DeleteDevice(string param);

        //获取DP设备
        JToken GetDevice(string param);

        //获取DP设备列表
        JArray GetDeviceList(string param);

    }
}
