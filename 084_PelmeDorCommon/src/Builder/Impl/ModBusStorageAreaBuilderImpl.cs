/*
 * Builds one flat list of variable groups for a project. It first asks the database module for the
 * project's storage areas, then asks the group builder for the groups of each area. The groups of
 * all areas are appended in area order into one array and renumbered with a continuous
 * OrderNumber. A failure of the area request is thrown as an exception. When no area yields any
 * group, null is returned instead of an empty array.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// ModBus存储区域构建器的实现
    /// </summary>
    [AppService(
        Names = new string[] { "ModBusStorageAreaBuilder" },
        Types = new Type[] { typeof(IModBusStorageAreaBuilder) })]
    public class ModBusStorageAreaBuilderImpl : IModBusStorageAreaBuilder
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region Resource

        [AppResource]
        public IEventServerClient ServerClient;

        // Injected by name as ModBusVariableGroupBuilderImpl. Its GetGroupList is called once per
        // area with the area's Id.
        [AppResource("ModBusVariableGroupBuilder")]
        public IModBusVariableGroupBuilder GroupBuilder;

        #endregion //Resource

        #region Method

        /// <summary>
        /// 获取存储区域列表，主要调用数据库模块接口
        /// </summary>
        /// <param name="param">
        /// "{
        ///     'ProjectId':'123'
        ///     'Protocol':'ModBus'
        /// }"
        /// </param>
        /// <returns>
        /// "[
        ///     {
        ///         'AreaName':'0X',
        ///         'AreaCode':'0X',
        ///         'AreaCode':'1X',
        ///         'AreaCode':'3X',
        ///         'AreaCode':'4X',
        ///         'OrderNumber':1
        ///     },
        ///     {
        ///         'AreaName':'0X',
        ///         'AreaCode':'0X',
        ///         'OrderNumber':1,
        ///         'GroupList':
        ///         [
        ///             {
        ///			         "Id":"undefined232323",    
        /// 			         "Name":"AB",               
        /// 			         "Address":653856,          
        /// 			         "Size":16,                 
        /// 			         "VariableList":
        /// 			         [
        /// 				         {
        ///                                          "Id":"232323",
        ///                                          "GlobalVariableName":"RELBNB",
        ///                                          "DataType":"BOOL",
        ///                                          "AddrOffset":5429,
        ///                                          "GroupAddrOffset":5429,
        ///                                          "BitOffset":3
        /// 			         },
        /// 			         {
        /// 			         }
        /// 			         ······
        /// 			         {
        /// 			         }
        /// 		          ],
        /// 		          "OrderNumber":0
        /// 	         },
        /// 	         ······
        /// 	         {
        /// 	         }
        ///         ]
        ///     },
        ///     {
        ///     }
        /// ]"
        /// </returns>
        public JArray GetAreaList(string param)
        {
            JArray areaGroupVariableJArray = new JArray();

            //从数据库模块获取存储区域列表
            log.Debug("调用数据库模块获取存储区域列表");
            JArray areaJArray = null;
            // The param string, holding the project id and protocol, is sent unchanged to the
            // database module.
            ServerClient.CreateRequest("/ModBusStorageArea/GetAreaList", param)
            .Success(areaListObject =>
            {
                log.Debug("数据库模块成功获取存储区域列表");
                // A reply that is not a JArray leaves areaJArray null, which is treated like an
                // empty area list and ends in a null result.
                areaJArray = areaListObject as JArray;
            })
            .Error(ex =>
            {
                // Failures here are thrown with the original exception wrapped, rather than only
                // logged as in the actuators.
                throw new Exception("数据库模块未能成功获取存储区域列表", ex);
            })
            .Request();

            //遍历存储区域列表，
            if (areaJArray != null && areaJArray.Count > 0)
            {
                //去调用ModBus存储区域变量分组构造器，获取以存储区域为参数的变量分组列表
                foreach (JToken areaJToken in areaJArray)
                {
                    // Value<string> gives null when an area has no "Id", and that null is then
                    // used as the group query key.
                    string areaId = areaJToken.Value<string>("Id");
                    // Each call can make further database and memory-manager requests for every
                    // group, so the number of requests grows with areas times groups.
                    JArray groupJArray = GroupBuilder.GetGroupList(areaId);
                    //存储区域变量分组
                    if (groupJArray != null && groupJArray.Count > 0)
                    {
                        foreach (JToken areaGroupJToken in groupJArray)
                        {
                            // Groups keep the order in which their areas and then the groups
                            // themselves arrive.
                            areaGroupVariableJArray.Add(areaGroupJToken);
                        }
                    }
                }
            }
            //重新赋顺序码
            if (areaGroupVariableJArray != null && areaGroupVariableJArray.Count > 0)
            {
                // Reaching here requires at least one group from at least one area; otherwise the
                // else branch returns null.
                int count = areaGroupVariableJArray.Count;
                for (int index = 0; index < count; index++)
                {
                    JToken areaGroupVariableJToken = areaGroupVariableJArray[index];
                    // Replaces any OrderNumber from the database with the position in the combined
                    // list. For example, two areas with 2 and 3 groups end up numbered 0, 1, 2, 3,
                    // 4.
                    areaGroupVariableJToken["OrderNumber"] = index;
                }
                return areaGroupVariableJArray;
            }
            else
            {
                //没有配置数据
                return null;
            }
        }

        #endregion //Method
    }
}
