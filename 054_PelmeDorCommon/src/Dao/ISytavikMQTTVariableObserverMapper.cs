/*
 * Declares one update keyed by a variable id, with name, data type, a bool flag and a description,
 * returning an int.
 */
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface ISytavikMQTTVariableObserverMapper
    {
        int UpdateVariable(string variableId, string name, string dataType, bool opc, string desc);
    }
}
