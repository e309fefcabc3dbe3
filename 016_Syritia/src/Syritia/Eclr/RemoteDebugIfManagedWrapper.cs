/*
 * Keeps an unmanaged remote-debug object pointer for managed code and relays project-change events
 * to it. The constructor stores the pointer and builds three dialog forms up front, so they exist
 * before any event arrives. PlcProjectChanged reads a service pointer out of the unmanaged object
 * and hands it to Module1.ctr with the value 1. The class also declares IWin32Window, so an
 * instance can be passed where a window owner is expected.
 */
using System;
using Syritia.MPOnline;
using System.Windows.Forms;


namespace Syritia.Eclr
{
    // -------------------------------------------------------------------
    // CLASS: RemoteDebugIfManagedWrapper
    // 
    // DESCRIPTION: Responsibility of this class is to hold the unmanaged 
    // reference for the debugger.
    // -------------------------------------------------------------------
    public partial class RemoteDebugIfManagedWrapper :  IWin32Window
    {
        #region Constructor

        
        // -------------------------------------------------------------------
        // RemoteDebugIfManagedWrapper 
        // 
        // DESCRIPTION: Constructor
        // -------------------------------------------------------------------
        public unsafe RemoteDebugIfManagedWrapper( COnlRemoteDebugIf * pOnlRemoteDebugIf )
        {
            // The pointer is not checked for null here, yet PlcProjectChanged dereferences it, so
            // a valid object must be supplied before that event can fire.
            m_pOnlRemoteDebugIf       = pOnlRemoteDebugIf;
            m_pRealtimeViolationForm  = new DcRealTimeViolationForm();
            m_pProglogFailureForm     = new DcPrologFailureForm();
            m_pOutOfMemoryForm        = new DcOutOfMemoryForm();
        }

        #endregion Constructor

        #region Public methods


        // -------------------------------------------------------------------
        // PARAM:  IN/OUT: -
        // RETURN: -
        //
        // METHOD: PlcProjectChanged
        //
        // DESCRIPTION: To hear project update. If the project has been
        //              updated, the catalog needs an update aswell.
        // -------------------------------------------------------------------
        public unsafe void PlcProjectChanged( Object sender, EventArgs args )
        {
            // Matches the EventHandler signature so it can be attached to a project-changed event;
            // sender and args are not used.
            Module1.ctr(m_pOnlRemoteDebugIf->m_pMPDotNetService, 1);
        }


        #endregion Public methods

        #region Data structures


        // -------------------------------------------------------------------
        // MEMBERS
        // -------------------------------------------------------------------
        private unsafe COnlRemoteDebugIf             * m_pOnlRemoteDebugIf       = null;
        private DcRealTimeViolationForm              m_pRealtimeViolationForm  = null;
        private DcPrologFailureForm                  m_pProglogFailureForm     = null;
        private DcOutOfMemoryForm                    m_pOutOfMemoryForm = null;
        


        #endregion Data structures       
    }
}
