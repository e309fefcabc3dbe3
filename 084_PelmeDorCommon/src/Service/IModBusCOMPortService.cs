using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Serial ports belong to a project, and GetPortList filters by project when a projectId is
    /// given.
    /// </summary>
    public interface IModBusCOMPortService
    {
        /// <summary>
        /// 添加串口
        /// </summary>
        /// <param name="param">字段见修改接口.同时要指定ProjectId</param>
        /// <returns>串口编号</returns>
        string AddPort(JToken param);

        /// <summary>
        /// 修改串口
        /// </summary>
        /// <param name="param">串口编号id,串口开放状态enable,缓存大小bufferSize,日志等级logLevel,
        /// 波特率baudRate,数据位数dataBits,停止位stopBits,校验方式parity,烧录类型downloadType</param>
        void UpdatePort(JToken param);

        /// <summary>
        /// Changes only the enable flag, so a toggle does not need the full set of port fields that
        /// UpdatePort takes.
        /// </summary>
        void UpdateEnableStatus(JToken param);

        /// <summary>
        /// 获取串口
        /// </summary>
        /// <param name="param">串口编号id</param>
        /// <returns>{ProjectId:"",Name:"",IP:"",StationAddr:"",Port:"",StationNo:"",Enable:false,
        /// BufferSize:0,LogSide:"上位机",LogLevel:"错误日志",DataBits:8,Parity:"None",BaudRate:115200,
        /// StopBits:"One"}</returns>
        JToken GetPort(string param);

        /// <summary>
        /// 查询串口列表
        /// </summary>
        /// <param name="param">项目标记 projectId 不为null时按项目查询 主控器 url区分</param>
        /// <returns>JArray[串口信息,..]</returns>
        JArray GetPortList(string param);
    }
}
