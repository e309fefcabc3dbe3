/*
 * Exposes one public static field, scl, of the string-constant layout type.
 */
namespace JalsaRix
{
    using System.Runtime.CompilerServices;
    using System.Iec61131Lib;
    
    public class __StringConstants
    {
        public static __StringConstantLayout scl;
    }
}
