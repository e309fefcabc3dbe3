/*
 * Validates dotted IPv4 address text with a regular expression.
 */
using System.Text.RegularExpressions;

namespace PelmeDor.Common
{
    public static class Util
    {
        /// <summary>
        /// 检验IP地址
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static bool CheckIPAddress(string param)
        {
            bool result = false;
            // Null or empty input returns false without running the pattern.
            if (string.IsNullOrEmpty(param))
            {
                return result;
            }
            else
            {
                Regex regex = new Regex(@"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$");

                result = regex.IsMatch(param);

                return result;
            }
        }

    }
}
