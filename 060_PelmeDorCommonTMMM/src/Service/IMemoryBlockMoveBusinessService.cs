/*
 * Defines the movability check and the move used by the /TMMM/Group controller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryBlockMoveBusinessService
    {
        bool IsMovable(JToken param);

        void Move(JToken param);
    }
}
