/*
 * Extends the TorvoLin ITApp with a settable ITAppFactory property.
 */
using Mimevan.Tools;

namespace ValriNia
{
    public interface ITApp : global::TorvoLin.ITApp
    {
        ITAppFactory AppFactory
        {
            get;
            set;
        }
    }
}
