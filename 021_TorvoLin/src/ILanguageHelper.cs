/*
 * Turns a key into text, optionally for an explicitly named language.
 */
namespace TorvoLin
{
    /// <summary>
    /// 语言转换工具
    /// </summary>
    public interface ILanguageHelper
    {
        //将key转换为文本
        string Translate(string param);

        string Translate(string key, string language);
    }
}
