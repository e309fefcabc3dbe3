/*
 * Contract for objects that render their UI through one parameterless call.
 */
namespace Mimevan.Tools.UI.Local
{
    public interface IAppUIRender
    {
        void RenderUI();
    }
}
