/*
 * Declares XOR as an inline, extensible ANY_BIT function with two ANY_BIT inputs and a result
 * written through the ref XOR argument.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION("ANY_BIT", IsInline = true), Extensible(true)]
    public static class XOR
    {
        public static void __Process(ref Any XOR, [VAR_INPUT("ANY_BIT", true), NameVisible(false)] ref Any IN1, [VAR_INPUT("ANY_BIT", true), NameVisible(false)] ref Any IN2)
        {
        }
    }
}
