/*
 * Declares the update of a parent's ModBus property settings: byte orders, string order and
 * encoding, and two write codes, all passed as strings.
 */
namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// ModBus属性信息
    /// </summary>
    public interface IModBusPropertyMapper
    {

        int UpdatePropertyByParentId(
            string parentId,
            string byte16Order,
            string byte32Order,
            string byte64Order,
            string stringOrder,
            string stringEncode,
            string writeSingleCoilCode,
            string writeSingleHoldCode);

    }
}
