/*
 * Contract for objects that expose a parameterless Initialization step.
 */
namespace Mimevan.Tools.App.Local
{
    public interface IAppInitializable
    {
        void Initialization();
    }
}
