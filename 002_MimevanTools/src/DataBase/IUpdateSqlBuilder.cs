/*
 * Update builder contract that takes a class instance, plain or AndNULL; Where returns a plain
 * ISqlBuilder.
 */
namespace Mimevan.Tools.DataBase
{
    public interface IUpdateSqlBuilder : ISqlBuilder
    {
        IUpdateSqlBuilder Update<T>(T t) where T : class;

        IUpdateSqlBuilder UpdateAndNULL<T>(T t) where T : class;

        ISqlBuilder Where(string whereSql);
    }
}
