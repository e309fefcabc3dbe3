using PelmeDor.Common.Entity;

using System.Collections.Generic;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// ModBus变量分组信息
    /// </summary>
    public interface IModBusVariableGroupViewMapper
    {
        #region Method

        /// <summary>
        /// 查询变量分组列表
        /// </summary>
        List<ModBusVariableGroupViewEntity> SelectGroupList(string param);

        #endregion //Method
    }
}
