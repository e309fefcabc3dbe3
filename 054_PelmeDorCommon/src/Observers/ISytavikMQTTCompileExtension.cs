/*
 * Declares two parameterless void hooks, BeforeCompile and OnCompile; the interface itself sets no
 * order between them.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Observers
{
    public interface ISytavikMQTTCompileExtension
    {

        void BeforeCompile();
        void OnCompile();
    }
}
