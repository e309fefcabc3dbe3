/*
 * Validates dotted-quad IPv4 text with a regular expression. Null or empty input yields false.
 */
using System;
using System.Text.RegularExpressions;

namespace PelmeDor.Common
{
    /// <summary>
    /// 一些工具方法
    /// </summary>
    public static class Util
    {
        public static Boolean CheckIPAddress(String param)
        {
            var result = false;
            if (String.IsNullOrEmpty(param))
            {

            }
            else
            {
                Regex regex = new Regex(@"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$");
                result = regex.IsMatch(param);
            }
            return result;
        }
    }
}
