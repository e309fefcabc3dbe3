/*
 * Mutable application settings read and written through properties: the active language name, the
 * absolute folder path holding language files, and the user role as an integer.
 */
namespace TorvoLin
{
    public interface ITAppConfiguration
    {
        /// <summary>
        /// 当前APP的语言
        /// </summary>
        string Language
        {
            get;
            set;
        }

        /// <summary>
        /// 语言文件存储文件夹的绝对路径
        /// </summary>
        string LanguagesDirectoryPath
        {
            get;
            set;
        }

        /// <summary>
        /// 用户角色
        /// </summary>
        int UserRole
        {
            get;
            set;
        }
    }
}
