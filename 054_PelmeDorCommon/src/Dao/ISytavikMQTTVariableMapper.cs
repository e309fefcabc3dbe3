/*
 * Declares one update that takes a variable entity and returns an int.
 */
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface ISytavikMQTTVariableMapper
    {
        int UpdateVariable(SytavikMQTTVariableEntity param);
    }
}
