/*
 * Declares one update keyed by a variable id string, with a bool flag and a description, returning
 * an int.
 */
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface ISytavikMQTTSystemVariableObserverMapper
    {
        int UpdateVariable(string variableId, bool opc, string desc);
    }
}
