/*
 * Declares an update that takes a PLCVariableEntity and returns an int, plus two lookups that each
 * take a string and return PLCVariableEntity lists.
 */
using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PLC_MITSUBISHI_VARIABLE表的访问接口
    /// </summary>
    public interface IPLCVariableMapper
    {
        int UpdateVariable(PLCVariableEntity param);
        List<PLCVariableEntity> SelectVariableList(string param);
        List<PLCVariableEntity> SelectVariableListByGroup(string param);
    }
}
