/*
 * Store of text values looked up and added by name.
 */
namespace TorvoLin
{
    public interface ILanguageBuffer
    {
        string GetText(string param);

        void AddText(string name, string value);
    }
}
