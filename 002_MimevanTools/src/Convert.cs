/*
 * Builds one new T for each DataTable row. Each column is matched, ignoring case, to a public
 * instance property or field by its member name or its [Column] name. Each database value is
 * converted to the member's type through ChangeValue, and BaseDbContext's column cells use the
 * same conversion. The lookup table is built once per call, then every row fills only the members
 * whose column is present and not DBNull.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq.Mapping;
using System.Reflection;

namespace Mimevan.Tools
{
    /// <summary>
    /// Turns query results into entities.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// One entity a row; a column fills the member of its name (or of its [Column] name).
        /// No table gives null.
        /// </summary>
        public static List<T> ToList<T>(DataTable table)
        {
            if (table == null)
            {
                return null;
            }
            // Keys ignore case, so a column "USERID" finds a member named UserId. When a member
            // name and another member's [Column] name collide, the member visited later in
            // GetMembers order wins.
            var memberDic = new Dictionary<string, MemberInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (MemberInfo member in typeof(T).GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                if (member is PropertyInfo || member is FieldInfo)
                {
                    memberDic[member.Name] = member;
                    if (Attribute.GetCustomAttribute(member, typeof(ColumnAttribute)) is ColumnAttribute column
                        && !string.IsNullOrEmpty(column.Name))
                    {
                        memberDic[column.Name] = member;
                    }
                }
            }
            var result = new List<T>(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                // Activator.CreateInstance<T> needs a public parameterless constructor, and
                // members without a usable column keep the values that constructor gives them.
                T item = Activator.CreateInstance<T>();
                foreach (DataColumn dataColumn in table.Columns)
                {
                    object value = row[dataColumn];
                    // DBNull values and columns with no matching member are skipped without error.
                    if (value == DBNull.Value || !memberDic.TryGetValue(dataColumn.ColumnName, out MemberInfo member))
                    {
                        continue;
                    }
                    // A property without a setter is skipped, and because of the else-if it is
                    // never written as a field either.
                    if (member is PropertyInfo property && property.CanWrite)
                    {
                        property.SetValue(item, ChangeValue(value, property.PropertyType));
                    }
                    else if (member is FieldInfo field)
                    {
                        field.SetValue(item, ChangeValue(value, field.FieldType));
                    }
                }
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// A database value as the member's type (SQLite gives whole numbers as Int64 and a
        /// runner's table gives text).
        /// </summary>
        internal static object ChangeValue(object value, Type type)
        {
            // A Nullable<int> member targets int, and the boxed int then fits the nullable
            // property.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || target.IsInstanceOfType(value))
            {
                return value;
            }
            string text = value.ToString();
            // For non-string targets, empty text becomes null instead of a parse error. A string
            // target keeps the empty string.
            if (text.Length < 1 && target != typeof(string))
            {
                return null;
            }
            if (target.IsEnum)
            {
                // Enum.Parse accepts a member name or numeric text, such as "Active" or "2", and
                // throws on anything else.
                return Enum.Parse(target, text);
            }
            // SQLite's Int64 1 becomes "1" and so true, and 0 becomes false. Text like "True"
            // fails TryParse and goes on to ChangeType.
            if (target == typeof(bool) && long.TryParse(text, out long number))
            {
                return number != 0;
            }
            if (target == typeof(Guid))
            {
                return Guid.Parse(text);
            }
            // The invariant culture makes "1.5" parse as one and a half whatever the machine's
            // locale is. Values that cannot be converted throw here.
            return System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
