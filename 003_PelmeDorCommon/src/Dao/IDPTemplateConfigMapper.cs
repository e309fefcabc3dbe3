/*
 * Mapper contract for a template config's name and description, and for order numbers under a
 * parent id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    public interface IDPTemplateConfigMapper
    {
        int UpdateConfig(string configId, string name, string description);

        int UpdateOrderNumber(string parentId, int beforeOrderNumber);

    }
}
