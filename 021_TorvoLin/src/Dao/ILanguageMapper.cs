/*
 * Mapper contract that rewrites a stored text by its numeric id.
 */
namespace TorvoLin.Dao
{
    public interface ILanguageMapper
    {
        int UpdateText(int textId, string text);
    }
}
