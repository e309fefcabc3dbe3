/*
 * Exposes a remotable facade that forwards each call through reflection to a factory object held
 * in m_pFactory. Each public method packs its arguments into an object array in the order the
 * target method declares, then invokes the matching MethodInfo field on the factory. The Begin
 * methods return the target's result as UInt32, and each Begin has a matching End that takes an
 * abort flag. The factory and MethodInfo fields must be set before any call, because each wrapper
 * invokes them without checking for null.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security;
using System.Security.Policy;
using System.Security.Permissions;
using System.Reflection;


namespace Syritia.Eclr
{
    /// <summary>
    /// Managed .Net Wrapper for the native CIL code generator
    /// </summary>
    public class MSILv2CilGeneratorLoader : MarshalByRefObject
    {
        private string m_sCilGeneratorPath;

        /// <summary>
        /// Target instance for every reflected Invoke in this class.
        /// </summary>
        private object m_pFactory;
        private object m_pMSILv2Error;
        private MethodInfo m_pFactoryInitMethod;
        private MethodInfo m_pFactoryPlcScgBeginCgAllMethod;
        private MethodInfo m_pFactoryPlcScgExecCgAllMethod;
        private MethodInfo m_pFactoryPlcScgEndCgAllMethod;
        private MethodInfo m_pFactoryPlcScgBeginCgChgsMethod;
        private MethodInfo m_pFactoryPlcScgExecCgChgsMethod;
        private MethodInfo m_pFactoryPlcScgEndCgChgsMethod;
        private MethodInfo m_pFactoryPlcScgBeginErrReportMethod;
        private MethodInfo m_pFactoryPlcScgGetErrorMethod;
        private MethodInfo m_pFactoryPlcScgEndErrReportMethod;

        public void Init(UInt32 hResInstance, UInt32 hWnd, string sPathOfSetFile, string sPathOfCilCompiler, 
                         string sCilCompilerOptions, string sCountryCode, UInt32 hInstApp)
        {
            // The element order must match the target's parameter list exactly; the UInt32 handles
            // are boxed into the array.
            object[] oObjectList = { hResInstance, hWnd, sPathOfSetFile, sPathOfCilCompiler, 
                                     sCilCompilerOptions, sCountryCode, hInstApp };
            m_pFactoryInitMethod.Invoke(m_pFactory, oObjectList);
        }

        public UInt32 plcScgBeginCgAll(string sConfigurationName, string sPathOfConfFiles, string sResourceProcType,
                                       string sResourceName, string sPathOfResFiles)
        {
            object[] oObjectList = { sConfigurationName, sPathOfConfFiles, sResourceProcType, sResourceName, 
                                     sPathOfResFiles };
            // The unboxing cast requires the target to return exactly UInt32, otherwise
            // InvalidCastException is thrown; exceptions raised inside the target arrive wrapped
            // in TargetInvocationException.
            return (UInt32)m_pFactoryPlcScgBeginCgAllMethod.Invoke(m_pFactory, oObjectList);
        }

        public void plcScgEndCgAll(int nUserAborted)
        {
            // The abort flag is passed through unchanged to the End method of the full generation
            // pass.
            object[] oObjectList = { nUserAborted };
            m_pFactoryPlcScgEndCgAllMethod.Invoke(m_pFactory, oObjectList);
        }

        public UInt32 plcScgBeginCgChgs(string sConfigurationName, string sPathOfConfFiles, string sResourceProcType,
                                        string sResourceName, string sPathOfResFiles)
        {
            object[] oObjectList = { sConfigurationName, sPathOfConfFiles, sResourceProcType, sResourceName, 
                                     sPathOfResFiles };
            // Same argument layout as plcScgBeginCgAll, but it invokes the changes-only method.
            return (UInt32)m_pFactoryPlcScgBeginCgChgsMethod.Invoke(m_pFactory, oObjectList);
        }

        public void plcScgEndCgChgs(int nUserAborted)
        {
            object[] oObjectList = { nUserAborted };
            m_pFactoryPlcScgEndCgChgsMethod.Invoke(m_pFactory, oObjectList);
        }

        public void plcScgBeginErrReport()
        {
            // Parameterless target methods still receive an empty argument array.
            object[] oObjectList = { };
            m_pFactoryPlcScgBeginErrReportMethod.Invoke(m_pFactory, oObjectList);
        }

        public void plcScgEndErrReport()
        {
            object[] oObjectList = { };
            m_pFactoryPlcScgEndErrReportMethod.Invoke(m_pFactory, oObjectList);
        }

        public void Test()
        {
            AppDomain pAppDomain = AppDomain.CurrentDomain;
            pAppDomain.GetAssemblies();
        }

        /// <summary>
        /// Returning null gives the object an unlimited remoting lease, so a proxy held in another
        /// domain or process does not expire while it is idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
