/*
 * Doubles each single quote so a value can sit inside a quoted SQL literal; for example, it's
 * becomes it''s. A null value passes through as null.
 */
namespace PelmeDor.Common.Dao.Impl
{
    internal static class SqlText
    {
        public static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
