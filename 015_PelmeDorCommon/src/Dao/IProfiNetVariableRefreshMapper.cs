using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// Declared from its implementation ProfiNetVariableRefreshMapperImpl.
    /// </summary>
    public interface IProfiNetVariableRefreshMapper
    {
        int UpdateVariable(string variableId, string name, string desc);
    }
}
