/*
 * Declares GetName, which maps one input string to a name string, without JSON.
 */
namespace ValriNia.P500.Service
{
    public interface ISIMNameConfigService
    {
        string GetName(string param);
    }
}
