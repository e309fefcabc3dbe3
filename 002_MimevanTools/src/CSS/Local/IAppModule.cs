/*
 * Contract for a module that exposes a parameterless Initialization step.
 */
namespace Mimevan.Tools.CSS.Local
{
    public interface IAppModule
    {
        void Initialization();
    }
}
