/*
 * Declares one update that takes a system variable entity and returns an int.
 */
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface ISytavikMQTTSystemVariableMapper
    {
        int UpdateVariable(SytavikMQTTSystemVariableEntity param);
    }
}
