/*
 * Builds a one-element module list directly from the local database instead of over the event bus.
 * It reads the PelmeDor_IOModuleTable row with the given Id, then the PelmeDor_ModuleTable row
 * named by that row's ModuleDevId. Fields from both rows are merged with fixed defaults into one
 * JSON object. Missing input, or a lookup that does not find exactly one row, ends with an error
 * log and an empty array, never null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// P700扩展模块服务
    /// </summary>
    [AppService(
        Names = new string[] { "ChannelGroupViewService" },
        Types = new Type[] { typeof(IChannelGroupViewService) }
    )]
    public class ChannelGroupViewServiceImpl : IChannelGroupViewService
    {
        /// <summary>
        /// 数据库
        /// </summary>
        [AppResource]
        public ISLDataBase SLDataBase;

        /// <summary>
        /// 服务端通道标识工厂
        /// </summary>
        [AppResource]
        public IDataSetUuidFactory SetUuidFactory;

        // 日志记录器
        private static Logger logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        /// 获取扩展模块信息表（PI部分）
        /// </summary>
        /// <param name="param">扩展模块信息表（PI部分）查询条件</param>
        /// <returns>扩展模块信息表（PI部分）列表</returns>
        public JArray GetModuleList(string param)
        {
            JArray grouplist = new JArray();
            string groupid = null;
            // Null or empty input returns the empty array at once, without touching the database.
            if (param == null || param.Length < 1)
            {
                logger.Error("获取扩展模块信息表（PI部分）表参数传入错误，参数列表为空！");
                return grouplist;
            }
            else
            {
                groupid = param;
            }
            
            logger.Debug("获取扩展模块信息列表");

            // The Id is bound as a named SQLite parameter rather than concatenated into the SQL
            // text.
            string Querysql1 = "SELECT * FROM PelmeDor_IOModuleTable WHERE Id = @Id;";
            System.Data.IDataParameter[] paramarr =
            {
                new System.Data.SQLite.SQLiteParameter("Id",groupid)
            };
            DataTable dataTable1 = SLDataBase.ExecuteDataTable(Querysql1, paramarr);
            // Exactly one row is required, so zero rows and duplicate Ids both count as failure.
            if (dataTable1 != null && dataTable1.Rows.Count == 1)
            {
                JToken groupItem = new JObject();

                string id = dataTable1.Rows[0]["Id"].ToString();
                groupItem["Id"] = id;
                groupItem["ParentId"] = dataTable1.Rows[0]["ParentId"].ToString();
                // ModuleDevId links the IO module row to its module definition row, and is used as
                // the Id for the second query.
                string moule_id = dataTable1.Rows[0]["ModuleDevId"].ToString();

                JToken param_module = new JObject();
                param_module["Id"] = moule_id;

                string querySql_module = "SELECT * FROM PelmeDor_ModuleTable WHERE Id = @Id";
                IDataParameter[] paramarr_module =
                {
                    new System.Data.SQLite.SQLiteParameter("Id",moule_id)
                };

                DataTable dataTable_module = SLDataBase.ExecuteDataTable(querySql_module, paramarr_module);
                if(dataTable_module != null && dataTable_module.Rows.Count == 1)
                {
                    // StationName holds the module definition Id. DevName and Name both take that
                    // row's Name, and Category and DevType both take its Category.
                    groupItem["StationName"] = moule_id;
                    groupItem["DevName"] = dataTable_module.Rows[0]["Name"].ToString();
                    groupItem["Name"] = dataTable_module.Rows[0]["Name"].ToString();
                    groupItem["Category"] = dataTable_module.Rows[0]["Category"].ToString();
                    groupItem["DevType"] = dataTable_module.Rows[0]["Category"].ToString();
                    // These fields are constants rather than table values, so every entry reports
                    // model 12_V9 and zero addresses.
                    groupItem["StartByte"] = 0;
                    groupItem["OpenStatus"] = 0;
                    groupItem["Slot"] = 0;
                    groupItem["Model"] = "12_V9";
                    groupItem["ModuleCode"] = "0";
                    groupItem["AddrIn"] = 0;
                    groupItem["AddrOut"] = 0;
                    groupItem["AddrOffset"] = 0;
                    // Description comes from the IO module row's ProcessDesc column, not from the
                    // module table.
                    groupItem["Description"] = dataTable1.Rows[0]["ProcessDesc"].ToString();
                    grouplist.Add(groupItem);
                    return grouplist;

                }
                else
                {
                    //没有对应模块
                    logger.Error("无法获取扩展模块通道，未能成功获取IO模块内容！查询语句：" + querySql_module);
                    return grouplist;
                }
            }
            else
            {
                // Reached when the IO module query finds no row or more than one row for this Id.
                logger.Error("获取扩展模块通道列表表参数传入错误！查询语句：" + Querysql1 + " | 参数列表：" + paramarr.ToString());
                return grouplist;
            }
        }
    }
}
