using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    /// <summary>
    /// Looks up the symbolic name of the variable wired to VARIABLE on a rising edge of EN.
    /// </summary>
    [FUNCTION_BLOCK]
    public class GET_SYM
    {
        [VAR_INPUT("BOOL")]
        public bool EN;
        [VAR_INPUT("ANY")]
        public Any VARIABLE;
        [VAR_OUTPUT("BOOL")]
        public bool ERROR;
        [VAR_OUTPUT("INT")]
        public short STATUS;
        [VAR_OUTPUT("STRING")]
        public IecString80 SymbolicName;
        [VAR_OUTPUT("STRING")]
        public IecString80 FieldName;


        bool bLastIn;


        public GET_SYM()
        {
        }

        public void __Init()
        {
            // The length is set here so the symbol lookup can fill at most 80 characters.
            SymbolicName.s.maximumLength = 80;
            FieldName.s.maximumLength = 80;
        }

        public unsafe void __Process() 
	    {
            // look for edge on input
            if (EN != bLastIn)
            {
                // take over new val
                bLastIn = EN;

                if (EN == true)
                {
                    fixed (IecStringEx* ptr = &SymbolicName.s)
                    {
                        if (VARIABLE.pValue == null)
                        {
                            ERROR = true;
                            STATUS = (short)SymError.SYM_INPUTOR;	// parameter has value 0
                        }
                        else 
                        {
                            // The name is written directly into the SymbolicName buffer through a
                            // pinned pointer. FieldName is not written here.
                            STATUS = PcosDomain.PddGetSym(VARIABLE.pValue, VARIABLE.pRuntimeTypeHandle,(IecStringHead*)ptr);
                            // OK and OK_WARNING count as success. Every other status sets ERROR.
                            if (STATUS == (short)SymError.OK || STATUS == (short)SymError.OK_WARNING)
                            {
                                ERROR = false;  // Because of NetProg internal variable names like _BLOCK_T_1_RULE_SEQ_ID_5
                            } 
                            else
                            {
                                ERROR = true;
                            }
                        }
                    }
                }
                else
                {
                    // A falling edge clears the status, but SymbolicName keeps its last value.
                    STATUS = 0;	// reset the last known status
                    ERROR = false;	// reset the last known status
                }
            }
        }
    }
}
