/*
 * Contract in which the byte array from GetByteArrayFromFile is the input for both GetDeviceList
 * and Write.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.Service
{
    public interface IDPNXDFileParser
    {
        //从文件获取Byte数组
        Byte[] GetByteArrayFromFile(string param);

        //获取DP设备列表
        JArray GetDeviceList(Byte[] param);

        //DP配置写XML文件
        void Write(Byte[] param, string filePath);

        //清除缓存数据
        void Clear(string param);

    }
}
