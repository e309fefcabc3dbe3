/*
 * Contract for objects that refresh their UI through one parameterless call.
 */
namespace Mimevan.Tools.UI.Local
{
    public interface IAppUIRefresher
    {
        void RefreshUI();
    }
}
