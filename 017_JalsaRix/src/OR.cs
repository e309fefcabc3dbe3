/*
 * Declares an extensible ANY_BIT OR function. Its one overload takes two Any inputs and an Any
 * result by reference, and its body neither reads nor writes them.
 */
using System.Runtime.CompilerServices;
using System.Iec61131Lib;
namespace JalsaRix
{
    [System.Iec61131Lib.ExtensibleAttribute(true)]
    [System.Iec61131Lib.FUNCTION("ANY_BIT", IsInline=true)]
    public static class OR
    {
        public static void __Process(ref System.Iec61131Lib.Any OR, [System.Iec61131Lib.VAR_INPUT("ANY_BIT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("ANY_BIT", true)] ref System.Iec61131Lib.Any IN2) {

            bool ENO = true;
            {
            }
        }
    }
}
