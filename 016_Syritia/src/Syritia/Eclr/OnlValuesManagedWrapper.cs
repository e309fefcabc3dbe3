/*
 * Adapts a .NET event to an unmanaged analyser object: the wrapper keeps the raw pointer given at
 * construction and passes it, with each event's sender and arguments, to Module1.ddw.
 */
using Syritia.Components;
using Syritia.Compiler;
using Syritia.Online.Services;


namespace Syritia.Eclr
{
    // -------------------------------------------------------------------
    // CLASS: OnlValuesManagedWrapper
    // -------------------------------------------------------------------
    public class OnlValuesManagedWrapper
    {      

        /// <summary>
        /// This class never allocates or frees the target, which must stay valid while the handler
        /// can be raised.
        /// </summary>
        private unsafe COnlValuesLogicAnalyser  *m_pOnlValuesLogicAnalyser;

        public unsafe OnlValuesManagedWrapper( COnlValuesLogicAnalyser *pOnlValuesLogicAnalyser )
        {
            m_pOnlValuesLogicAnalyser = pOnlValuesLogicAnalyser;
        }

        public unsafe void LogicAnalyserEventHandler(object sender, OnlineNotification2EventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("LogicAnalyserEventHandler");
            Module1.ddw(m_pOnlValuesLogicAnalyser, sender, e);
        }
    };
}
