/*
 * Contract whose Scan call yields an IApplicationFactory.
 */
namespace Mimevan.Tools.Server
{
    public interface IAppScanner
    {
        IApplicationFactory Scan();
    }
}
