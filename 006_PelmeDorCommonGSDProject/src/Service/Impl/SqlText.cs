namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// SQL条件文本处理
    /// </summary>
    internal static class SqlText
    {
        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        /// <param name="value">条件值</param>
        /// <returns>转义后的值</returns>
        internal static string Escape(string value)
        {
            // Doubling each single quote keeps the value inside one SQL string literal, e.g.
            // O'Brien becomes O''Brien. A null value stays null, and the caller's concatenation
            // then yields an empty literal.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
