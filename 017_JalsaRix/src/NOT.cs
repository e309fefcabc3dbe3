/*
 * Declares the ANY_BIT NOT function. Its single overload takes Any references and never reads IN1
 * or writes NOT.
 */
namespace JalsaRix
{
    [System.Iec61131Lib.FUNCTION("ANY_BIT", IsInline=true)]
    public static class NOT
    {
        public static void __Process(ref System.Iec61131Lib.Any NOT, [System.Iec61131Lib.VAR_INPUT("ANY_BIT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1) {

            bool ENO = true;
            {
            }
        }
    }
}
