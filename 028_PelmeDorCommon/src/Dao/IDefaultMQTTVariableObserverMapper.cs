/*
 * Data-access contract that updates a variable's name, opc flag and description by id, returning
 * an int.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    public interface IDefaultMQTTVariableObserverMapper
    {
        //更新变量
        int UpdateVariable(string variableId, string name, bool opc, string desc);
    }
}
