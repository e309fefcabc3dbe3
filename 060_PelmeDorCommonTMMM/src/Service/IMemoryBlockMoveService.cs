/*
 * Defines the movability check and the move used by the /Memory/Block controller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryBlockMoveService
    {
        bool IsMovable(JToken param);

        void Move(JToken param);
    }
}
