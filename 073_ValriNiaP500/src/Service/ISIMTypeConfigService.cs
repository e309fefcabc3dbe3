/*
 * Declares GetSIMType, which maps an input string to a SIM type string.
 */
namespace ValriNia.P500.Service
{
    public interface ISIMTypeConfigService
    {
        string GetSIMType(string param);
    }
}
