/*
 * Declares a lookup that takes a string and returns a list of PLCVariableGroupEntity objects.
 */
using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PLC_MITSUBISHI_VARIABLEGROUP表的访问接口
    /// </summary>
    public interface IPLCVariableGroupMapper
    {
        List<PLCVariableGroupEntity> SelectGroupList(string param);
    }
}
