/*
 * Contract for objects that close their UI through one parameterless call.
 */
namespace Mimevan.Tools.UI.Local
{
    public interface IAppUICloser
    {
        void CloseUI();
    }
}
