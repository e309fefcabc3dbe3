using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Variables can be arrays of up to four dimensions (ArrayLen to ArrayLen4), and reads also
    /// carry the group and area placement.
    /// </summary>
    public interface IModBusVariableService
    {
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">{ProjectId:"",IOT:"R",RegisterType:1,ModBusAddr:"",DataType:"",
        /// ModBusAddr:"",IP:"0.0.0.0",ArrayLen:0,
        /// ArrayLen2:0,ArrayLen3:0,ArrayLen4:0,
        /// ArrayList:[]]}</param>
        /// <returns>变量编号</returns>
        string AddVariable(JToken param);

        /// <summary>
        /// 修改变量
        /// </summary>
        /// <param name="param">{Id:"",IOT:"R",RegisterType:1,ModBusAddr:"",DataType:"",
        /// ModBusAddr:"",IP:"0.0.0.0",ArrayLen:0,
        /// ArrayLen2:0,ArrayLen3:0,ArrayLen4:0,
        /// ArrayList:[]}</param>
        void UpdateVariable(JToken param);

        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">变量编号</param>
        void DeleteVariable(string param);

        /// <summary>
        /// 查询变量
        /// </summary>
        /// <param name="param">变量编号</param>
        /// <returns>{Id:"",ProjectId:"",IOT:"R",RegisterType:1,ModBusAddr:"",DataType:"",
        /// ModBusAddr:"",IP:"0.0.0.0",ArrayLen:0,
        /// ArrayLen2:0,ArrayLen3:0,ArrayLen4:0,
        /// ArrayList:[],GroupId:"",GroupIndex:0,AreaId:"",AreaIndex:0}</returns>
        JToken GetVariable(string param);

        /// <summary>
        /// 查询变量列表
        /// </summary>
        /// <param name="param">项目编号</param>
        /// <returns>JArray[{Id:"",ProjectId:"",IOT:"R",RegisterType:1,ModBusAddr:"",DataType:"",
        /// ModBusAddr:"",IP:"0.0.0.0",ArrayLen:0,
        /// ArrayLen2:0,ArrayLen3:0,ArrayLen4:0,
        /// ArrayList:[],GroupId:"",GroupIndex:0,AreaId:"",AreaIndex:0,}]</returns>
        JArray GetVariableList(string param);
    }
}
