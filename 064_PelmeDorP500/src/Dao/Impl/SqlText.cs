/*
 * Doubles each single quote in a value's text for SQL literals; null stays null.
 */
namespace PelmeDor.P500.Dao.Impl
{
    internal static class SqlText
    {

        public static string Escape(object value)
        {

            if (value == null)
            {
                return null;
            }

            return value.ToString().Replace("'", "''");

        }

    }
}
