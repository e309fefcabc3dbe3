/*
 * Disposable contract that builds an IAppObject from an IAppReptile argument.
 */
namespace Mimevan.Tools.App.Local
{
    public interface IAppFactory : System.IDisposable
    {
        IAppObject GenerateAppObject(IAppReptile param);
    }
}
