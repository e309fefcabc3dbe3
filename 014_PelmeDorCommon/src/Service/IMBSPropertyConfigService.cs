/*
 * Declares one call that returns the property choices as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMBSPropertyConfigService
    {
        JArray GetPropertyList();
    }
}
