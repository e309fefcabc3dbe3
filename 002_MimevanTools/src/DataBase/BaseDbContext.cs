/*
 * Reads the mapping of T once, at construction. The table name comes from [Table] or the type
 * name, and every public property or field with [Column] goes into either the primary-key list or
 * the column list. Subclasses turn these lists into statements run through SqlSession, which is
 * assigned from outside and only dropped on Dispose. ColumnCell reads and writes one member by
 * reflection, and it converts incoming values with Convert.ChangeValue, the same conversion
 * Convert.ToList uses.
 */
using Mimevan.Tools.Db.Local;
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Reflection;

namespace Mimevan.Tools.DataBase
{
    /// <summary>
    /// A repository of one entity type: the table and its columns come from the entity's
    /// [Table] and [Column] attributes; a database supplies the statements.
    /// </summary>
    public abstract class BaseDbContext<T> : IDbContext<T>, IAppRepository
    {
        public ISqlSession SqlSession { get; set; }

        protected string TableName { get; }

        protected List<IColumnCell> PrimaryKeyColumnList { get; } = new List<IColumnCell>();

        protected List<IColumnCell> ColumnList { get; } = new List<IColumnCell>();

        protected BaseDbContext()
        {
            Type type = typeof(T);
            TableAttribute table = Attribute.GetCustomAttribute(type, typeof(TableAttribute)) as TableAttribute;
            // A [Table] with an empty name also falls back to the type name, so a class Order maps
            // to table "Order".
            TableName = string.IsNullOrEmpty(table?.Name) ? type.Name : table.Name;
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Members without [Column] are left out entirely. Convert.ToList differs here: it
                // maps every public member by name.
                if ((member is PropertyInfo || member is FieldInfo)
                    && Attribute.GetCustomAttribute(member, typeof(ColumnAttribute)) is ColumnAttribute column)
                {
                    // A key column goes only into PrimaryKeyColumnList, never also into
                    // ColumnList. A composite key gives several entries in GetMembers order.
                    IColumnCell cell = new ColumnCell(member, column);
                    (column.IsPrimaryKey ? PrimaryKeyColumnList : ColumnList).Add(cell);
                }
            }
        }

        public abstract void Add(T param);

        public abstract void AddRange(ICollection<T> param);

        public abstract void Update(T param);

        public abstract void UpdateSelective(T param);

        public abstract void DeleteByPrimaryKey(object id);

        public abstract void Delete(T param);

        public abstract void DeleteByWhere(string param);

        public abstract void DeleteAll();

        public abstract List<T> SelectAll();

        public abstract T SelectByPrimaryKey(object id);

        public abstract List<T> SelectByWhere(string param);

        public abstract T SelectOneByWhere(string param);

        public abstract int CountByWhere(string param);

        public abstract int CountAll();

        /// <summary>
        /// Only the session reference is dropped; the session is neither closed nor disposed here.
        /// </summary>
        public virtual void Dispose()
        {
            SqlSession = null;
        }

        /// <summary>
        /// One mapped property or field of the entity.
        /// </summary>
        private class ColumnCell : IColumnCell
        {
            private readonly MemberInfo Member;

            public ColumnAttribute ColumnAttribute { get; }

            public string DbColumnName { get; }

            public string ColumnName => Member.Name;

            public ColumnCell(MemberInfo member, ColumnAttribute column)
            {
                Member = member;
                ColumnAttribute = column;
                // DbColumnName is the name used in SQL and ColumnName is the member name, so
                // [Column(Name = "user_id")] on UserId gives "user_id" and "UserId".
                DbColumnName = string.IsNullOrEmpty(column.Name) ? member.Name : column.Name;
            }

            public object GetValue(object source)
            {
                // The cast to FieldInfo holds because the constructor only admits properties and
                // fields.
                return Member is PropertyInfo property ? property.GetValue(source) : ((FieldInfo)Member).GetValue(source);
            }

            public void SetValue(object source, object value)
            {
                Type type = Member is PropertyInfo property ? property.PropertyType : ((FieldInfo)Member).FieldType;
                // Converting before the write lets an Int64 from the database fill an int member.
                object converted = Convert.ChangeValue(value, type);
                if (Member is PropertyInfo info)
                {
                    info.SetValue(source, converted);
                }
                else
                {
                    ((FieldInfo)Member).SetValue(source, converted);
                }
            }

            public void Dispose()
            {
            }
        }
    }
}
