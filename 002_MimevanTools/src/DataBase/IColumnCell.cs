/*
 * Disposable column contract that holds a LINQ to SQL ColumnAttribute, a DbColumnName and a
 * ColumnName, and gets or sets its value on a source object.
 */
using System;
using System.Data.Linq.Mapping;

namespace Mimevan.Tools.DataBase
{
    public interface IColumnCell : IDisposable
    {
        ColumnAttribute ColumnAttribute { get; }

        string DbColumnName { get; }

        string ColumnName { get; }

        void SetValue(object source, object value);

        object GetValue(object source);
    }
}
