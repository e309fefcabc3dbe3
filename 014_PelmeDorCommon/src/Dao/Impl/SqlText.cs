/*
 * Doubles single quotes so caller text can sit inside a quoted SQL literal; null stays null.
 */
using System;

namespace PelmeDor.Common.Dao.Impl
{
    internal static class SqlText
    {
        //转义字符串中的单引号
        public static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
