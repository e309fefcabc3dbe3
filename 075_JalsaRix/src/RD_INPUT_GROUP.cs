/*
 * Declares a MEMBER input and an ERROR output around empty __Init and __Process bodies, so nothing
 * in this code ever writes ERROR.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    [NotSupported]
    public class RD_INPUT_GROUP
    {
        [VAR_INPUT("BYTE")]
        public byte MEMBER;
        [VAR_OUTPUT("INT")]
        public short ERROR;

        public RD_INPUT_GROUP()
        {
        }

        public void __Init()
        {
        }

        public void __Process()
        {
        }
    }
}
