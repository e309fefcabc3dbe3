/*
 * Declares the inputs and outputs of an error query block whose __Init and __Process bodies are
 * empty. Nothing in this code writes Done, IsError, GroupCode, ErrorCode or ErrorInfo, so they
 * keep their default values.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
    [FUNCTION_BLOCK]
    [NotSupported("GET_ERROR_eCLR")]
    public class GET_ERROR
    {
        [VAR_INPUT("BOOL")]
        public bool Execute;
        [VAR_INPUT("UINT")]
        public ushort ErrorNumber;
        [VAR_OUTPUT("BOOL")]
        public bool Done;
        [VAR_OUTPUT("BOOL")]
        public bool IsError;
        [VAR_OUTPUT("BOOL")]
        public bool IsWarning;
        [VAR_OUTPUT("WORD")]
        public ushort GroupCode;
        [VAR_OUTPUT("WORD")]
        public ushort ErrorCode; 
        [VAR_OUTPUT("BOOL")]
        public bool InfoAvailable;
        [VAR_OUTPUT("WORD")]
        public ushort ErrorInfo;

        public GET_ERROR()
        {
        }

        public void __Init()
        {
        }

        /// <summary>
        /// The body is empty, so Execute and ErrorNumber have no effect here.
        /// </summary>
        public void __Process() 
		{
        }
    }
}
