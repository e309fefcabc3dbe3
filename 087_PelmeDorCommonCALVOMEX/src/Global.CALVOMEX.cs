/*
 * Stores global groups and global variables in two SQLite tables and exposes their management
 * through routed controller methods. The two entity classes map rows of global_groups and
 * global_variables through LINQ to SQL mapping attributes, and one BaseSQLiteDbContext subclass
 * per entity is registered under a repository name. Requests reach controller methods, and each
 * method passes its parameter unchanged to a service field injected by resource name. The mapper
 * classes write single-table UPDATE statements built as text, with every string value passed
 * through SqlText.Escape and numbers and booleans written as literals. The configuration class
 * caches session values and a bridge service on first read and clears them in Dispose.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.DataBase.SQLite;
using Mimevan.Tools.Db.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Data.Linq.Mapping;
using System.Text;
using PelmeDor;
using PelmeDor.Common.CALVOMEX.Dao;
using PelmeDor.Common.CALVOMEX.Dao.Impl;
using PelmeDor.Common.CALVOMEX.Entity;
using PelmeDor.Common.CALVOMEX.Service;
using PelmeDor.Common.CALVOMEX.Service.Impl;

namespace PelmeDor.Common.CALVOMEX
{
    /// <summary>
    /// TGVM的全局模块
    /// </summary>
    public static class GlobalAModule
    {
        /// <summary>
        /// 获取模块的GUID
        /// </summary>
        /// <returns></returns>
        public static int GetCode()
        {
            // Returns the hash of a fixed string, so every call within one process gives the same
            // number. string.GetHashCode is not guaranteed to be the same across processes or
            // runtimes, so a value stored by one run need not match the code a later run returns.
            return "PelmeDor.Common.Global.A".GetHashCode();
        }
    }
}

namespace PelmeDor.Common.CALVOMEX.Entity
{
    #region 全局组实体
    /// <summary>
    /// Rows of global_groups are keyed by the text data_id. Only name is declared NOT NULL;
    /// category and description may be null. GlobalGroupMapperImpl and
    /// GlobalGroupObserverMapperImpl update this table by data_id and touch no other table.
    /// </summary>
    [Table(Name = "global_groups")]
    public class GlobalGroupEntity
    {
        #region 系统数据属性
        /// <summary>
        /// 治理数据的标识ID
        /// </summary>
        [Column(Name = "data_id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string DataId { get; set; }
        #endregion

        #region 组属性
        /// <summary>
        /// 组名
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }

        /// <summary>
        /// 分组
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Category { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
        #endregion
    }
    #endregion

    #region 全局变量实体
    /// <summary>
    /// Rows are keyed by data_id, while variable_id is a separate integer that defaults to 0 and is
    /// changed on its own by UpdateVariableId. group_id and group_name are stored copies of the
    /// owning group's values. In this code only GlobalVariableMapperImpl.UpdateGroupName rewrites
    /// group_name, so renaming a group leaves its variables' group_name unchanged until that method
    /// runs. addr_offset and bit_offset together give the start position, and only UpdateAddress
    /// changes them here.
    /// </summary>
    [Table(Name = "global_variables")]
    public class GlobalVariableEntity
    {
        #region 系统数据属性
        /// <summary>
        /// 治理数据的标识ID
        /// </summary>
        [Column(Name = "data_id", DbType = "VARCHAR(50)", IsPrimaryKey = true)]
        public string DataId { get; set; }
        /// <summary>
        /// 变量的标识ID
        /// </summary>
        [Column(Name = "variable_id", DbType = "INTEGER DEFAULT 0")]
        public int VariableId { get; set; }
        #endregion

        #region 变量属性
        /// <summary>
        /// 变量名
        /// </summary>
        [Column(Name = "name", DbType = "VARCHAR(50) NOT NULL")]
        public string Name { get; set; }
        /// <summary>
        /// 所属分组的标识ID
        /// </summary>
        [Column(Name = "group_id", DbType = "VARCHAR(50) NOT NULL")]
        public string GroupId { get; set; }
        /// <summary>
        /// 所属分组的分组名
        /// </summary>
        [Column(Name = "group_name", DbType = "VARCHAR(50) NOT NULL")]
        public string GroupName { get; set; }
        /// <summary>
        /// 数据类型：BOOL/BYTE/INT/S_INT/U_INT/D_INT/U_D_INT/REAL/WCHAR/STRING
        /// </summary>
        [Column(Name = "data_type", DbType = "VARCHAR(50) NOT NULL")]
        public string DataType { get; set; }
        /// <summary>
        /// 初始值
        /// </summary>
        [Column(Name = "default_value", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string DefaultValue { get; set; }
        /// <summary>
        /// 存储区：M区/Q区/I区/V区
        /// </summary>
        [Column(Name = "storage_area", DbType = "VARCHAR(5) NOT NULL")]
        public string StorageArea { get; set; }
        /// <summary>
        /// 存储起始位置：表示地址偏移量
        /// </summary>
        [Column(Name = "addr_offset", DbType = "INTEGER DEFAULT 0")]
        public int AddrOffset { get; set; }
        /// <summary>
        /// 存储起始位置：表示位偏移量
        /// </summary>
        [Column(Name = "bit_offset", DbType = "INTEGER DEFAULT 0")]
        public int BitOffset { get; set; }
        /// <summary>
        /// 是否需要上位机访问
        /// </summary>
        [Column(Name = "opc", DbType = "BOOLEAN DEFAULT FALSE")]
        public bool OPC { get; set; }
        /// <summary>
        /// 分类
        /// </summary>
        [Column(Name = "category", DbType = "VARCHAR(50)", CanBeNull = true)]
        public string Category { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [Column(Name = "description", DbType = "VARCHAR(200)", CanBeNull = true)]
        public string Description { get; set; }
        #endregion
    }
    #endregion
}

namespace PelmeDor.Common.CALVOMEX.Dao
{
    #region 全局组的数据操作上下文
    /// <summary>
    /// Adds no members and behaves as BaseSQLiteDbContext over GlobalGroupEntity, registered under
    /// the name GlobalGroupDbContext.
    /// </summary>
    [AppRepository(Name = "GlobalGroupDbContext", Type = typeof(GlobalGroupDbContext))]
    public class GlobalGroupDbContext : BaseSQLiteDbContext<GlobalGroupEntity>
    { }
    #endregion

    #region 全局变量的数据操作上下文
    /// <summary>
    /// Same pattern for variables: BaseSQLiteDbContext over GlobalVariableEntity, registered as
    /// GlobalVariableDbContext.
    /// </summary>
    [AppRepository(Name = "GlobalVariableDbContext", Type = typeof(GlobalVariableDbContext))]
    public class GlobalVariableDbContext : BaseSQLiteDbContext<GlobalVariableEntity>
    { }
    #endregion
}

namespace PelmeDor.Common.CALVOMEX.Dao.Impl
{
    /// <summary>
    /// SQL字符串字面量的转义
    /// </summary>
    internal static class SqlText
    {
        /// <summary>
        /// 转义单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Escape(string value)
        {
            // Doubles every single quote, which is how SQL writes a quote inside a quoted literal,
            // so the value cannot close the literal early. For example, it's becomes it''s. A null
            // input returns null, and StringBuilder.Append of a null string adds nothing, so
            // callers that wrap the result in quotes write '' for a null argument.
            return value == null ? null : value.Replace("'", "''");
        }
    }
    /// <summary>
    /// 全局变量的地址映射器
    /// </summary>
    [AppRepository(Name = "GlobalVariableAddressMapper", Type = typeof(IGlobalVariableAddressMapper))]
    public class GlobalVariableAddressMapperImpl : BaseDao, IGlobalVariableAddressMapper
    {
        /// <summary>
        /// 更新变量的地址偏移量
        /// </summary>
        /// <param name="dataId"></param>
        /// <param name="addrOffset"></param>
        /// <param name="bitOffset"></param>
        /// <returns></returns>
        public int UpdateAddress(string dataId, int addrOffset, int bitOffset)
        {
            // Both offsets are written as bare integer literals. For example, UpdateAddress("a1",
            // 12, 3) gives UPDATE global_variables SET addr_offset = 12, bit_offset = 3 WHERE
            // data_id = 'a1'.
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET addr_offset = ");
            sb.Append(addrOffset.ToString());
            sb.Append(", bit_offset = ");
            sb.Append(bitOffset.ToString());
            sb.Append(" WHERE data_id = '");
            // Only the string key needs escaping. The opening and closing quotes are appended
            // around the escaped value.
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            // Returns SqlRunner.Update's result unchanged. A data_id that matches no row raises no
            // error here.
            return base.SqlRunner.Update(sb.ToString());
        }
    }
    /// <summary>
    /// 全局变量的OPC状态映射器
    /// </summary>
    [AppRepository(Name = "GlobalVariableOPCMapper", Type = typeof(IGlobalVariableOPCMapper))]
    public class GlobalVariableOPCMapperImpl : BaseDao, IGlobalVariableOPCMapper
    {
        /// <summary>
        /// 更新变量的OPC状态
        /// </summary>
        /// <param name="dataId"></param>
        /// <returns></returns>
        public int UpdateOPC(string dataId, bool opc)
        {
            // opc is written as the keyword TRUE or FALSE, not as a quoted string, to match the
            // BOOLEAN column. For example, UpdateOPC("a1", false) gives UPDATE global_variables
            // SET opc = FALSE WHERE data_id = 'a1'.
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET opc = ");
            if (opc)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }
            sb.Append(" WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }
    }
    /// <summary>
    /// 全局变量的刷新映射器
    /// </summary>
    [AppRepository(Name = "GlobalVariableRefreshMapper", Type = typeof(IGlobalVariableRefreshMapper))]
    public class GlobalVariableRefreshMapperImpl : BaseDao, IGlobalVariableRefreshMapper
    {
        /// <summary>
        /// 更新全局变量
        /// </summary>
        /// <param name="dataId"></param>
        /// <returns></returns>
        public int UpdateVariable(string dataId, string name, string desc)
        {
            // Sets only name and description, leaving data type, address and opc alone. A null
            // name is written as name = '' because Escape returns null and Append adds nothing.
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET name = '");
            sb.Append(SqlText.Escape(name));
            sb.Append("', description = ");
            // A null or empty desc is stored as SQL NULL rather than an empty string, so clearing
            // the text leaves the column NULL. Any other text is escaped and quoted.
            if (string.IsNullOrEmpty(desc))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(SqlText.Escape(desc));
                sb.Append("'");
            }
            sb.Append(" WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }
    }
    /// <summary>
    /// 全局组的映射器
    /// </summary>
    [AppRepository(Name = "GlobalGroupMapper", Type = typeof(IGlobalGroupMapper))]
    public class GlobalGroupMapperImpl : BaseDao, IGlobalGroupMapper
    {
        /// <summary>
        /// 更新分组
        /// </summary>
        /// <param name="dataId"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public int UpdateGroup(string dataId, string name, string desc)
        {
            // Same statement shape as the variable refresh update, but on global_groups. Variables
            // that copy this group's name in group_name are not touched.
            StringBuilder sb = new StringBuilder("UPDATE global_groups SET name = '");
            sb.Append(SqlText.Escape(name));
            sb.Append("', description = ");
            // An empty desc becomes NULL, just as in the variable updates, so the description
            // column never receives an empty string from this method.
            if (string.IsNullOrEmpty(desc))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(SqlText.Escape(desc));
                sb.Append("'");
            }
            sb.Append(" WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }
    }
    /// <summary>
    /// 全局变量的映射器
    /// </summary>
    [AppRepository(Name = "GlobalVariableMapper", Type = typeof(IGlobalVariableMapper))]
    public class GlobalVariableMapperImpl : BaseDao, IGlobalVariableMapper
    {
        /// <summary>
        /// 更新变量的分组名
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public int UpdateGroupName(string groupId, string groupName)
        {
            // Matches on group_id rather than data_id, so one call can change many variable rows.
            // For example, groupId "g1" with groupName "Pumps" gives UPDATE global_variables SET
            // group_name = 'Pumps' WHERE group_id = 'g1'.
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET group_name = '");
            sb.Append(SqlText.Escape(groupName));
            sb.Append("' WHERE group_id = '");
            sb.Append(SqlText.Escape(groupId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// 更新变量的标识ID
        /// </summary>
        /// <param name="dataId"></param>
        /// <param name="varaibleId"></param>
        /// <returns></returns>
        public int UpdateVariableId(string dataId, int varaibleId)
        {
            // The id is written as an integer literal, so no quoting or escaping applies to it.
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET variable_id = ");
            sb.Append(varaibleId.ToString());
            sb.Append(" WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Differs from UpdateVariableWithDataType only in how dataType is written. Here a null or
        /// empty dataType produces data_type = NULL, while that method always writes a quoted
        /// literal. Both always write name, opc and description.
        /// </summary>
        public int UpdateVariable(string dataId, string name, string dataType, bool opc, string desc)
        {
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET name = '");
            sb.Append(SqlText.Escape(name));
            sb.Append("', data_type = ");
            // The NULL branch keeps an empty dataType from being stored as an empty string.
            if (string.IsNullOrEmpty(dataType))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(SqlText.Escape(dataType));
                sb.Append("'");
            }
            sb.Append(", opc = ");
            // opc has no skip option here: every call sets it to TRUE or FALSE, so callers must
            // pass the current value to keep it unchanged.
            if (opc)
            { 
                sb.Append("TRUE"); 
            }
            else 
            { 
                sb.Append("FALSE"); 
            }
            // description follows the same rule as elsewhere: empty becomes NULL, and anything
            // else is escaped and quoted.
            sb.Append(", description = ");
            if (string.IsNullOrEmpty(desc))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(SqlText.Escape(desc));
                sb.Append("'");
            }
            sb.Append(" WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// 更新全局变量和数据类型
        /// </summary>
        /// <param name="dataId"></param>
        /// <param name="name"></param>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public int UpdateVariableWithDataType(string dataId, string name, string dataType, bool opc, string desc)
        {
            // dataType is always quoted here. A null dataType becomes data_type = '' because
            // Escape returns null and Append adds nothing.
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET name = '");
            sb.Append(SqlText.Escape(name));
            sb.Append("', data_type = '");
            sb.Append(SqlText.Escape(dataType));
            sb.Append("', opc = ");
            if (opc)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }
            sb.Append(", description = ");
            if (string.IsNullOrEmpty(desc))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(SqlText.Escape(desc));
                sb.Append("'");
            }
            sb.Append(" WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }
    }
    /// <summary>
    /// 全局组的观察映射器
    /// </summary>
    [AppRepository(Name = "GlobalGroupObserverMapper", Type = typeof(IGlobalGroupObserverMapper))]
    public class GlobalGroupObserverMapperImpl : BaseDao, IGlobalGroupObserverMapper
    {
        /// <summary>
        /// 更新分组
        /// </summary>
        /// <param name="dataId"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public int UpdateGroup(string dataId, string name)
        {
            // Changes only the name. Unlike GlobalGroupMapperImpl.UpdateGroup, it leaves
            // description as it is.
            StringBuilder sb = new StringBuilder("UPDATE global_groups SET name = '");
            sb.Append(SqlText.Escape(name));
            sb.Append("' WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }
    }
    /// <summary>
    /// 全局变量的观察映射器
    /// </summary>
    [AppRepository(Name = "GlobalVariableObserverMapper", Type = typeof(IGlobalVariableObserverMapper))]
    public class GlobalVariableObserverMapperImpl : BaseDao, IGlobalVariableObserverMapper
    {
        /// <summary>
        /// 更新变量
        /// </summary>
        /// <param name="dataId"></param>
        /// <returns></returns>
        public int UpdateVariable(string dataId, string name, string dataType, bool opc, string defaultValue, string desc)
        {
            // The SET list is built one clause at a time, because name and dataType are optional
            // while opc, default_value and description are always written.
            StringBuilder sb = new StringBuilder("UPDATE global_variables SET ");
            // An empty name leaves the column untouched instead of blanking it. The clause ends
            // with ", " because the opc clause always follows and closes the comma sequence, so no
            // trailing comma can remain.
            if (!string.IsNullOrEmpty(name))
            {
                sb.Append("name = '");
                sb.Append(SqlText.Escape(name));
                sb.Append("', ");
            }
            // dataType follows the same rule as name: it is included only when non-empty, which
            // makes this the one update that can keep the stored data type.
            if (!string.IsNullOrEmpty(dataType))
            {
                sb.Append("data_type = '");
                sb.Append(SqlText.Escape(dataType));
                sb.Append("', ");
            }
            // opc is always written, which is why both optional clauses before it end in a comma.
            sb.Append("opc = ");
            if (opc)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }
            // Unlike name and dataType, default_value is never skipped. An empty value sets it to
            // NULL, so callers must pass the current value to keep it.
            sb.Append(", default_value = ");
            if (string.IsNullOrEmpty(defaultValue))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(SqlText.Escape(defaultValue));
                sb.Append("'");
            }
            sb.Append(", description = ");
            if (string.IsNullOrEmpty(desc))
            {
                sb.Append("NULL");
            }
            else
            {
                sb.Append("'");
                sb.Append(SqlText.Escape(desc));
                sb.Append("'");
            }
            // Worked trace: with name "V1", dataType "", opc true, defaultValue "" and desc "x",
            // the statement is UPDATE global_variables SET name = 'V1', opc = TRUE, default_value
            // = NULL, description = 'x' WHERE data_id = …
            sb.Append(" WHERE data_id = '");
            sb.Append(SqlText.Escape(dataId));
            sb.Append("'");

            return base.SqlRunner.Update(sb.ToString());
        }
    }
}

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// TGV的全局地址配置控制器
    /// </summary>
    [AppController("/CALVOMEX")]
    public class CALVOMEXGlobalAddressConfigController
    {
        /// <summary>
        /// 全局地址配置服务
        /// </summary>
        [AppResource("CALVOMEXGlobalAddressConfigService")]
        public ITGVMGlobalAddressConfigService AddressService;
        /// <summary>
        /// 生成变量地址
        /// </summary>
        /// <param name="param">变量数据：int类型的MB</param>
        /// <returns></returns>
        [AppUri("GenerateAddress")]
        public JToken GenerateAddress([AppParameter]int param)
        {
            // Forwards the int unchanged, and the JToken comes from AddressService. If the
            // AppResource field was never injected, this call throws NullReferenceException. The
            // same holds for every controller below.
            return AddressService.GenerateAddress(param);
        }
        /// <summary>
        /// 拼接变量地址
        /// </summary>
        /// <param name="param">变量地址数据：{ UID, MW, MD, MB, MX }</param>
        /// <returns></returns>
        [AppUri("JoinAddress")]
        public string JoinAddress([AppParameter]JToken param)
        {
            // Returns the service's string as is. This method does no parsing or validation of the
            // JToken.
            return AddressService.JoinAddress(param);
        }
    }
    /// <summary>
    /// 全局变量的地址控制器
    /// </summary>
    [AppController("/Global/Variable")]
    public class GlobalVariableAddressController
    {
        /// <summary>
        /// 全局变量地址服务
        /// </summary>
        [AppResource("GlobalVariableAddressService")]
        public IGlobalVariableAddressService VariableService;
        /// <summary>
        /// 更新变量地址
        /// </summary>
        /// <param name="param">{ "dataId":"", "addrOffset":"", "bitOffset":"" }</param>
        [AppUri("UpdateAddress")]
        public void UpdateAddress([AppParameter]JToken param)
        {
            // Returns nothing to the caller. Whatever the service does with dataId, addrOffset and
            // bitOffset is not checked here.
            VariableService.UpdateAddress(param);
        }
    }
    /// <summary>
    /// 全局变量的OPC状态控制器
    /// </summary>
    [AppController("/Global")]
    public class GlobalVariableOPCController
    {
        /// <summary>
        /// 全局变量OPC状态服务
        /// </summary>
        [AppResource("GlobalVariableOPCService")]
        public IGlobalVariableOPCService VariableService;
        /// <summary>
        /// 更新OPC状态
        /// </summary>
        /// <param name="param">{ "dataId":"", "opc":"" }</param>
        [AppUri("UpdateOPC")]
        public void UpdateOPC([AppParameter]JToken param)
        {
            // Three controllers are registered on /Global (this one, GlobalGroupController and
            // GlobalVariableController), and their AppUri names do not overlap.
            VariableService.UpdateOPC(param);
        }
    }
    /// <summary>
    /// 全局变量的刷新控制器
    /// </summary>
    [AppController("/Global/Refresh")]
    public class GlobalVariableRefreshController
    {
        /// <summary>
        /// 全局变量的刷新服务
        /// </summary>
        [AppResource("GlobalVariableRefreshService")]
        public IGlobalVariableRefreshService VariableService;
        /// <summary>
        /// 更新变量
        /// </summary>
        /// <param name="param">变量数据</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            // This UpdateVariable is registered under /Global/Refresh. The same method name also
            // appears under /Global and /CALVOMEX/Observer, so the controller path decides which
            // service handles a call.
            VariableService.UpdateVariable(param);
        }
    }
    /// <summary>
    /// 全局组的重复控制器
    /// </summary>
    [AppController("/CALVOMEX/Repeat/Group")]
    public class GlobalGroupRepeatController
    {
        /// <summary>
        /// 全局分组重复服务
        /// </summary>
        [AppResource("GlobalGroupRepeatService")]
        public IGlobalGroupRepeatService GroupService;
        /// <summary>
        /// 是否重复
        /// </summary>
        /// <param name="param">{ "name":"", "description":"" }</param>
        /// <returns></returns>
        [AppUri("Check")]
        public bool Check([AppParameter]JToken param)
        {
            // The bool comes straight from the service. This controller has no logic of its own.
            return GroupService.Check(param);
        }
    }
    /// <summary>
    /// 全局变量的重复控制器
    /// </summary>
    [AppController("/CALVOMEX/Repeat/Variable")]
    public class GlobalVariableRepeatController
    {
        /// <summary>
        /// 全局变量治理重复服务
        /// </summary>
        [AppResource("GlobalVariableRepeatService")]
        public IGlobalVariableRepeatService VariableService;

        /// <summary>
        /// 重复检查
        /// </summary>
        /// <param name="param">{ "name":"", "description":"" }</param>
        /// <returns></returns>
        [AppUri("Check")]
        public bool Check([AppParameter]JToken param)
        {
            // Returns the variable check result unchanged. It is registered on
            // /CALVOMEX/Repeat/Variable, separate from the group check.
            return VariableService.Check(param);
        }
    }
    /// <summary>
    /// 全局组的控制器
    /// </summary>
    [AppController("/Global")]
    public class GlobalGroupController
    {
        /// <summary>
        /// 全局组服务
        /// </summary>
        [AppResource("GlobalGroupService")]
        public IGlobalGroupService GroupService;
        /// <summary>
        /// 添加组
        /// </summary>
        /// <param name="param">组数据：{ "name":"", "description":"" }</param>
        [AppUri("AddGroup")]
        public void AddGroup([AppParameter]JToken param)
        {
            // The JToken passes through as received. Field presence and defaults are left to the
            // service.
            GroupService.AddGroup(param);
        }
        /// <summary>
        /// 按数据ID更新组
        /// </summary>
        /// <param name="param">组数据：{ "dataId":"", "name":"" }</param>
        [AppUri("UpdateGroup")]
        public void UpdateGroup([AppParameter]JToken param)
        {
            // Registered as UpdateGroup on /Global. The observer controller has its own
            // UpdateGroup on /Global/Observer.
            GroupService.UpdateGroup(param);
        }
        /// <summary>
        /// 按数据ID删除组
        /// </summary>
        /// <param name="param">数据ID</param>
        [AppUri("DeleteGroupByDataId")]
        public void DeleteGroupByDataId([AppParameter]string param)
        {
            // param is the raw data_id string, passed through with no trimming or null check.
            GroupService.DeleteGroupByDataId(param);
        }
        /// <summary>
        /// 删除所有组
        /// </summary>
        [AppUri("DeleteGroupList")]
        public void DeleteGroupList()
        {
            // Takes no parameter. The call is forwarded as is.
            GroupService.DeleteGroupList();
        }
        /// <summary>
        /// 按数据ID查询组
        /// </summary>
        /// <param name="param">数据ID</param>
        /// <returns>组数据</returns>
        [AppUri("GetGroupByDataId")]
        public JToken GetGroupByDataId([AppParameter]string param)
        {
            // Returns the service's JToken directly. A lookup that finds nothing is whatever the
            // service returns.
            return GroupService.GetGroupByDataId(param);
        }
        /// <summary>
        /// 按组名备注查询组
        /// </summary>
        /// <param name="param">{ "name":"", "description":"" }</param>
        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter]string param)
        {
            // The parameter is declared as a plain string, so any structured query arrives as text
            // and is interpreted by the service.
            return GroupService.GetGroupByName(param);
        }
        /// <summary>
        /// 查询组列表
        /// </summary>
        /// <returns>组数据列表</returns>
        [AppUri("GetGroupList")]
        public JArray GetGroupList()
        {
            // Returns the service's JArray unchanged.
            return GroupService.GetGroupList();
        }
    }
    /// <summary>
    /// 全局变量的控制器
    /// </summary>
    [AppController("/Global")]
    public class GlobalVariableController
    {
        /// <summary>
        /// 全局变量服务
        /// </summary>
        [AppResource("GlobalVariableService")]
        public IGlobalVariableService VariableService;
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">变量数据：{ "name":"初始名1", "dataType":"Bool", "storageArea":"存储区", "opc":"OPC状态", "description":"备注"}</param>
        [AppUri("AddVariable")]
        public void AddVariable([AppParameter]JToken param)
        {
            // The variable data is passed on unchanged. This method adds no defaults and no
            // validation.
            VariableService.AddVariable(param);
        }
        /// <param name="param">{ "groupId":"", "groupName":"" }</param>
        [AppUri("Variable/UpdateGroupName")]
        public void UpdateGroupName([AppParameter]JToken param)
        {
            // Its AppUri contains a slash (Variable/UpdateGroupName), unlike the other names in
            // this controller.
            VariableService.UpdateGroupName(param);
        }
        /// <summary>
        /// 按数据ID更新标识
        /// </summary>
        /// <param name="param">变量数据：{ "dataId":"UID", "varaibleId":"Integer" }</param>
        [AppUri("UpdateVariableId")]
        public void UpdateVariableId([AppParameter]JToken param)
        {
            // Forwards the token. The key spelling in the data is defined by the service, not
            // here.
            VariableService.UpdateVariableId(param);
        }
        /// <summary>
        /// 按数据ID更新变量
        /// </summary>
        /// <param name="param">变量数据：{ "dataId":"UID", "name":"名称", }</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            // Registered as UpdateVariable on /Global. It is separate from the refresh and
            // observer endpoints with the same method name.
            VariableService.UpdateVariable(param);
        }
        [AppUri("UpdateVariableWithDataType")]
        public void UpdateVariableWithDataType([AppParameter]JToken param)
        {
            // Forwards to the service method of the same name.
            VariableService.UpdateVariableWithDataType(param);
        }
        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">变量的标识ID</param>
        [AppUri("DeleteVariableById")]
        public void DeleteVariableById([AppParameter]int param)
        {
            // Identifies the variable by its integer variable_id, while the next two methods take
            // data_id strings.
            VariableService.DeleteVariableById(param);
        }
        /// <summary>
        /// 按DataId删除变量
        /// </summary>
        /// <param name="param">DataId</param>
        [AppUri("DeleteVariableByDataId")]
        public void DeleteVariableByDataId([AppParameter]string param)
        {
            // param is a single data_id string, passed through unchanged.
            VariableService.DeleteVariableByDataId(param);
        }
        /// <summary>
        /// 按列表删除变量
        /// </summary>
        /// <param name="param">变量数据：dataIdList-"," SPLIT</param>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter]string param)
        {
            // The whole list arrives as one string and is forwarded unsplit. Splitting happens in
            // the service.
            VariableService.DeleteVariableList(param);
        }
        /// <summary>
        /// 删除所有变量
        /// </summary>
        [AppUri("ClearVariableList")]
        public void ClearVariableList()
        {
            // Takes no parameter. The call is forwarded as is.
            VariableService.ClearVariableList();
        }
        /// <summary>
        /// 按标识ID查询变量
        /// </summary>
        /// <param name="param">标识ID</param>
        /// <returns>变量数据</returns>
        [AppUri("GetVariableById")]
        public JToken GetVariableById([AppParameter]int param)
        {
            // The integer id is forwarded, and the service's JToken is returned as is.
            return VariableService.GetVariableById(param);
        }
        /// <summary>
        /// 按数据ID查询变量
        /// </summary>
        /// <param name="param">数据ID</param>
        /// <returns>变量数据</returns>
        [AppUri("GetVariableByDataId")]
        public JToken GetVariableByDataId([AppParameter]string param)
        {
            // Looks up by data_id, the primary key of global_variables, rather than by
            // variable_id.
            return VariableService.GetVariableByDataId(param);
        }
        /// <summary>
        /// 按变量名备注查询变量
        /// </summary>
        /// <param name="param">{ "name":"", "description":"" }</param>
        /// <returns>变量数据</returns>
        [AppUri("GetVariableByName")]
        public JToken GetVariableByName([AppParameter]string param)
        {
            // As with groups, the query arrives as a plain string and is handed to the service
            // unparsed.
            return VariableService.GetVariableByName(param);
        }
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            // The string parameter, whatever filter it carries, goes to the service unchanged, and
            // its JArray is returned directly.
            return VariableService.GetVariableList(param);
        }
    }
    /// <summary>
    /// 全局分组的观察控制器
    /// </summary>
    [AppController("/Global/Observer")]
    public class GlobalGroupObserverController
    {
        /// <summary>
        /// 全局分组观察服务
        /// </summary>
        [AppResource("GlobalGroupObserverService")]
        public IGlobalGroupObserverService GroupService;
        /// <summary>
        /// 更新分组名
        /// </summary>
        /// <param name="param">{ "dataId":"", "name":"" }</param>
        [AppUri("UpdateGroup")]
        public void UpdateGroup([AppParameter]JToken param)
        {
            // Registered on /Global/Observer. It is kept apart from
            // GlobalGroupController.UpdateGroup on /Global.
            GroupService.UpdateGroup(param);
        }
    }
    /// <summary>
    /// 全局变量的观察控制器
    /// </summary>
    [AppController("/CALVOMEX/Observer")]
    public class GlobalVariableObserverController
    {
        /// <summary>
        /// 全局变量观察服务
        /// </summary>
        [AppResource("GlobalVariableObserverService")]
        public IGlobalVariableObserverService VariableService;
        /// <summary>
        /// 更新变量
        /// </summary>
        /// <param name="param">变量数据</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            // Registered on /CALVOMEX/Observer, not under /Global like the other variable
            // endpoints.
            VariableService.UpdateVariable(param);
        }
    }
}

namespace PelmeDor.Common.CALVOMEX.Impl
{
    /// <summary>
    /// TGVM的配置实现
    /// </summary>
    [AppConfig(Name = "CALVOMEXConfiguration", Type = typeof(ITGVMConfiguration))]
    public partial class CALVOMEXConfigurationImpl : ITGVMConfiguration, IDisposable
    {
        /// <summary>
        /// 是否启动服务功能标识
        /// </summary>
        private bool __ServiceEnable = true;
        /// <summary>
        /// 是否启动观察功能标识
        /// </summary>
        private bool __ObserverEnable = true;

        /// <summary>
        /// 是否启动服务功能
        /// </summary>
        public bool ServiceEnable
        {
            // The field starts as true, so service functions count as enabled until something sets
            // false. The accessors have no side effects.
            get { return __ServiceEnable; }
            set { __ServiceEnable = value; }
        }
        /// <summary>
        /// 是否启动观察功能
        /// </summary>
        public bool ObserverEnable
        {
            // The field also starts as true, and the accessors read and write it directly.
            get { return __ObserverEnable; }
            set { __ObserverEnable = value; }
        }

        /// <summary>
        /// 所属项目的ID
        /// </summary>
        private string __ProjectId;
        /// <summary>
        /// 项目标识
        /// </summary>
        public string ProjectId
        {
            // Has no lazy lookup, unlike Configuration and Resource, so it stays null until a
            // caller sets it.
            get { return __ProjectId; }
            set { __ProjectId = value; }
        }

        /// <summary>
        /// SytavikMULTIPROG的配置名
        /// </summary>
        private string __Configuration;
        /// <summary>
        /// 标识：SytavikMULTIPROG的配置名
        /// </summary>
        public string Configuration
        {
            get
            {
                // A null or empty field both trigger the lookup. If the session itself yields an
                // empty string, nothing is cached and the lookup repeats on every read.
                if (string.IsNullOrEmpty(__Configuration))
                {
                    // Requires AppSession to have been injected before the first read. The value
                    // comes from the app bean named ConfigurationName.
                    __Configuration = AppSession.GetAppBean("ConfigurationName").GetValue<string>();
                }
                return __Configuration;
            }
            // Setting null or empty does not stick: the next read fetches from the session again.
            set { __Configuration = value; }
        }
        /// <summary>
        /// SytavikMULTIPROG的资源名
        /// </summary>
        private string __Resource;
        /// <summary>
        /// 标识：SytavikMULTIPROG的资源名
        /// </summary>
        public string Resource
        {
            get
            {
                // Same lazy rule as Configuration, with an empty field counting as unset.
                if (string.IsNullOrEmpty(__Resource))
                {
                    // Reads the app bean named ResourceName, which also needs AppSession to be
                    // set.
                    __Resource = AppSession.GetAppBean("ResourceName").GetValue<string>();
                }
                return __Resource;
            }
            set { __Resource = value; }
        }
        /// <summary>
        /// Cached bridge instance. It is filled only by the MULTIPROG getter, since the property
        /// has no setter.
        /// </summary>
        private IMULTIPROGBridge __MULTIPROG;
        /// <summary>
        /// SytavikMULTIPROG的桥接
        /// </summary>
        [AppConfig(Name = "CALVOMEX.MULTIPROG")]
        public IMULTIPROGBridge MULTIPROG
        {
            get
            {
                // Only a null field triggers resolution. If GetService returns null, nothing is
                // cached and the next read looks it up again.
                if (__MULTIPROG == null)
                {
                    // Resolves through TorvoLin.TAppManager.TApp by the service name MULTIPROG,
                    // not through AppSession, so this property works without an injected session.
                    __MULTIPROG = TorvoLin.TAppManager.TApp.GetService<IMULTIPROGBridge>("MULTIPROG");
                }
                return __MULTIPROG;
            }
        }

        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public Mimevan.Tools.App.Local.IAppSession AppSession;

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose only drops references; it does not dispose the bridge. A later MULTIPROG
            // read resolves it again, and because AppSession is cleared too, Configuration and
            // Resource can refill only after AppSession is set again.
            __MULTIPROG = null;
            __Configuration = null;
            __Resource = null;
            AppSession = null;
        }
    }
}
