/*
 * Insert builder contract that takes a class instance, in plain and AndNULL variants.
 */
namespace Mimevan.Tools.DataBase
{
    public interface IInsertSqlBuilder : ISqlBuilder
    {
        IInsertSqlBuilder Insert<T>(T t) where T : class;

        IInsertSqlBuilder InsertAndNULL<T>(T t) where T : class;
    }
}
