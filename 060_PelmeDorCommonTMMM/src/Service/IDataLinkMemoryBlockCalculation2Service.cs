/*
 * Defines the Merge, CutOut, Exchange, Up and Down block operations; only CutOut returns a value,
 * a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IDataLinkMemoryBlockCalculation2Service
    {
        void Merge(JToken param);

        string CutOut(JToken param);

        void Exchange(JToken param);

        void Up(string param);

        void Down(string param);
    }
}
