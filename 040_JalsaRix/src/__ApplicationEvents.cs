/*
 * Declares an empty public class that holds no state and has no behavior.
 */
namespace JalsaRix
{
    using System.Runtime.CompilerServices;
    using System.Iec61131Lib;
    
    public class __ApplicationEvents
    {
    }
}
