using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// Declared from its implementation ProfiNetVariableObserverMapperImpl.
    /// </summary>
    public interface IProfiNetVariableObserverMapper
    {
        int UpdateVariable(string variableId, string name, bool opc, string desc);
    }
}
