using Newtonsoft.Json.Linq;

namespace PelmeDor
{
    /// <summary>
    /// A plug-in's factory, named by an assembly-level TRAttribute; it builds the resource for the
    /// configuration and resource given in the parameter.
    /// </summary>
    public interface ITRFactory : System.IDisposable
    {
        ITRInstance Generate(JToken param);
    }
}
