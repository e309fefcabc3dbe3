namespace Mimevan.Tools.UI.Local
{
    /// <summary>
    /// A screen of the application: it is rendered when opened and closed when left.
    /// </summary>
    public interface IAppUI : IAppUIRender, IAppUICloser
    {
    }
}
