using System;
using System.Collections;
using System.Collections.Generic;

namespace Syritia.Eclr.CilGenerator
{
    /// <summary>
    /// Error information
    /// </summary>
    public class MSILv2Error : MarshalByRefObject
    {
        /// <summary>
        /// Error message
        /// </summary>
        public string sErrorMessage;

        /// <summary>
        /// WorksheetName where the error occured
        /// </summary>
        public string sWorksheetName;

        /// <summary>
        /// Source label
        /// </summary>
        public string sSourceLabel;

        /// <summary>
        /// ID of the corresponding help topic for the error message
        /// </summary>
        public UInt32 nHelpId;

        /// <summary>
        /// Flag that indicates whether this error object represents an warning
        /// </summary>
        public int nIsWarning;

        /// <summary>
        /// Inherited method to make this class a remoting object with unlimited lifetime
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // return null to let our object live forever
            return null;
        }
    }

    /// <summary>
    /// Error Manager
    /// </summary>
    public class MSILv2ErrorManager
    {
        // a list that collects all errors
        private ArrayList m_ListOfErrors = null;
        private IEnumerator m_pEnumErrors = null;

        // counters of errors, warnings and infos
        private int m_nErrors;
        private int m_nWarnings;
        private int m_nInfos;

        /// <summary>
        /// Ctor
        /// </summary>
        public MSILv2ErrorManager()
        {
            m_nErrors   = 0;
            m_nWarnings = 0;
            m_nInfos    = 0;
            m_ListOfErrors = new ArrayList();
        }

        /// <summary>
        /// Creates an error object and store it in the error manager
        /// </summary>
        public void AddError(string a_sErrorMessage, UInt32 a_nHelpId, string a_sWorksheetName, string a_sSourceLabel, int a_nIsWarning)
        {
            // nIsWarning means 0 = error, 1 = warning, 2 = info; other values are stored but not
            // counted.
            MSILv2Error pMSILv2Error = new MSILv2Error { sErrorMessage = a_sErrorMessage, nHelpId = a_nHelpId, sWorksheetName = a_sWorksheetName, sSourceLabel = a_sSourceLabel, nIsWarning = a_nIsWarning };

            AddError(pMSILv2Error);
        }

        /// <summary>
        /// Store an error object.
        /// </summary>
        public void AddError(MSILv2Error pMSILv2Error)
        {
            // A null error is ignored silently and does not change any counter.
            if (pMSILv2Error != null)
            {
                m_ListOfErrors.Add(pMSILv2Error);

                switch (pMSILv2Error.nIsWarning)
                {
                    case 0:  m_nErrors = m_nErrors + 1;     break;
                    case 1:  m_nWarnings = m_nWarnings + 1; break;
                    case 2:  m_nInfos = m_nInfos + 1;       break;
                }
            }
        }

        /*
         * Iteration methods
         */

        /**
         * @brief start iteration over all messages
         */
        public void plcScgBeginErrReport()
        {
            // This must be called before plcScgGetError; adding errors afterwards invalidates the
            // enumerator.
            m_pEnumErrors = m_ListOfErrors.GetEnumerator();
        }

        /// <summary>
        /// returns the next error message, if any exists.
        /// </summary>
        /// <returns>0 if the last message was returned, 1 otherwise</returns>
        public int plcScgGetError(MSILv2Error pMSILv2Error)
        {
            int nGetErrorResult = 1;

            if (m_pEnumErrors.MoveNext())
            {
                MSILv2Error pCurMSILv2Error = m_pEnumErrors.Current as MSILv2Error;

                pMSILv2Error.sErrorMessage = pCurMSILv2Error.sErrorMessage;
                pMSILv2Error.sWorksheetName = pCurMSILv2Error.sWorksheetName;
                pMSILv2Error.sSourceLabel = pCurMSILv2Error.sSourceLabel;
                pMSILv2Error.nHelpId = pCurMSILv2Error.nHelpId;
                pMSILv2Error.nIsWarning = pCurMSILv2Error.nIsWarning;
            }
            else
            {
                nGetErrorResult = 0;
            }

            return nGetErrorResult;
        }

        /// <summary>
        /// cleanup all information.
        /// </summary>
        public void plcScgEndErrReport()
        {
            // Only the list is cleared; the error, warning and info counters keep their values, so
            // ErrorCount still reports the errors after this call.
            m_ListOfErrors.Clear();
        }

        /// <summary>
        /// The error count controls, if the code-generation was successfully.
        /// </summary>
        public int ErrorCount
        {
            // Only errors (nIsWarning 0) are counted here; warnings and infos are not.
            get { return m_nErrors; }
        }

    } // class MSILv2ErrorManager
}
