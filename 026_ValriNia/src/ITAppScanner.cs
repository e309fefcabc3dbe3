/*
 * Gives IAppScanner the ITAppScanner name and adds no members of its own.
 */
using Mimevan.Tools.Server;

namespace ValriNia
{
    public interface ITAppScanner : IAppScanner
    {
    }
}
