/*
 * Stores an install path, a resource-files path and a processor type for later use, and offers a
 * two-argument CreateLocalAssemblyCache that forwards to a four-argument overload with null for
 * its first two arguments. It derives from MarshalByRefObject and has an unlimited lease, so it
 * can be called across domains without the proxy expiring.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography;

using Syritia.MessageHost;
using Syritia.Remoting.Serialization;
using Syritia.Remoting.Remote;
using Syritia.Eclr.Common;

namespace Syritia.Eclr.VersionHandling
{
	public partial class MSILv2AssemblyVersionGatherer: MarshalByRefObject
	{

		private string m_sMultiprogPath;
		private string m_sPathOfResFiles;
		private string m_sProcType;

		/// <summary>
		/// The three values are stored unchanged, without validation.
		/// </summary>
		public MSILv2AssemblyVersionGatherer(string sMultiprogPath, string sPathOfResFiles, string sProcType)
		{

			m_sMultiprogPath = sMultiprogPath;
			m_sPathOfResFiles = sPathOfResFiles;
			m_sProcType = sProcType;
		}

		/// <summary>
		/// The result is marshaled as a one-byte boolean for native callers.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool CreateLocalAssemblyCache(string sSearchPath, string sCacheFileName)
		{
            return CreateLocalAssemblyCache(null, null, sSearchPath, sCacheFileName);
		}
        public override object InitializeLifetimeService()
        {
            return null;
        }

	}
}
