/*
 * Contract for objects that reset their UI through one parameterless call.
 */
namespace Mimevan.Tools.UI.Local
{
    public interface IAppUIResetter
    {
        void ResetUI();
    }
}
