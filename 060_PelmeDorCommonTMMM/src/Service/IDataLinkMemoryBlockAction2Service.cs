/*
 * Defines the Alloc, Malloc and Free block operations called by the /Memory/Block/Action2
 * controller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IDataLinkMemoryBlockAction2Service
    {
        string AllocBlock(JToken param);

        string MallocBlock(JToken param);

        void FreeBlock(string param);
    }
}
