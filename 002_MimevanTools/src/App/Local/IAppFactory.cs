namespace Mimevan.Tools.App.Local
{
    /// <summary>
    /// Builds an application object, with the reptile passed in for resolving what it needs.
    /// </summary>
    public interface IAppFactory
    {
        IAppObject GenerateAppObject(IAppReptile param);
    }
}
