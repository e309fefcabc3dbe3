using PelmeDor.Common.Entity;

using System.Collections.Generic;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// ModBus变量信息
    /// </summary>
    public interface IModBusVariableViewMapper
    {
        #region Method

        /// <summary>
        /// 查询变量列表
        /// </summary>
        List<ModBusVariableViewEntity> SelectVariableListByAreaId(string param);

        /// <summary>
        /// 查询变量列表
        /// </summary>
        List<ModBusVariableViewEntity> SelectVariableListByGroupId(string param);

        #endregion //Method
    }
}
