/*
 * Holds an XML-serializable cache of file versions for two kinds of entries, assemblies and CIL
 * generators. The cache has two lists of named version lists, and each version records a path,
 * file name, version string and MD5 text as XML attributes. AddAssembly and AddCilGenerator upsert
 * entries: first by lowercased name, then by exact version string. The count methods sum the
 * versions across all names. compareVersions orders version strings to a chosen number of
 * components, and the two-argument CompareFiles forwards to a four-argument overload with nulls
 * for its first two arguments.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;

using Syritia.MessageHost;
using Syritia.Remoting.Remote;
using Syritia.Remoting.Serialization;
using Syritia.Eclr.RemotingUI;
using Syritia.Eclr.Common;

namespace Syritia.Eclr.VersionHandling
{
	/// <summary>
	/// One stored file version; every property serializes as an XML attribute on its element.
	/// </summary>
	public class LocalAssemblyVersion
	{
		private string m_sPath;
		private string m_sFileName;
		private string m_sVersion;
		private string m_sMD5Sum;

		public LocalAssemblyVersion()
		{
			m_sPath = string.Empty;
			m_sFileName = string.Empty;
			m_sVersion = string.Empty;
			m_sMD5Sum = string.Empty;
		}

		[XmlAttribute]
		public string Path
		{
			get
			{
				return m_sPath;
			}
			set
			{
				m_sPath = value;
			}
		}

		[XmlAttribute]
		public string FileName
		{
			get
			{
				return m_sFileName;
			}
			set
			{
				m_sFileName = value;
			}
		}

		[XmlAttribute]
		public string Version
		{
			get
			{
				return m_sVersion;
			}
			set
			{
				m_sVersion = value;
			}
		}

		[XmlAttribute]
		public string MD5Sum
		{
			get
			{
				return m_sMD5Sum;
			}
			set
			{
				m_sMD5Sum = value;
			}
		}
    }

	/// <summary>
	/// All versions stored under one name; the Add methods always store Name in lowercase.
	/// </summary>
	public class LocalAssemblyVersionList
	{
		private string m_sName;
		private List<LocalAssemblyVersion> m_pVersions;

		public LocalAssemblyVersionList()
		{
			m_sName = string.Empty;
			m_pVersions = new List<LocalAssemblyVersion>();
		}

        [XmlAttribute]
        public string Name
        {
            get 
            { 
                return m_sName; 
            }
            set
            {
                m_sName = value;
            }
        }

		/// <summary>
		/// The list is get-only, so deserialization fills this same list in place, one Version
		/// element per entry.
		/// </summary>
		[XmlElement("Version")]
		public List<LocalAssemblyVersion> Versions
		{
			get 
			{ 
				return m_pVersions; 
			}
		}
	}

    public partial class LocalAssemblyVersionCache
	{
		/// <summary>
		/// Serialized as repeated Assembly elements; the Add methods keep each lowercased name at
		/// most once in the list.
		/// </summary>
		private List<LocalAssemblyVersionList> m_pAssemblies;
		/// <summary>
		/// Serialized as repeated CILGenerator elements and maintained by AddCilGenerator the same
		/// way.
		/// </summary>
		private List<LocalAssemblyVersionList> m_pCilGenerators;

		public LocalAssemblyVersionCache()
		{
			m_pAssemblies = new List<LocalAssemblyVersionList>();
			m_pCilGenerators = new List<LocalAssemblyVersionList>();
		}

		[XmlElement("Assembly")]
		public List<LocalAssemblyVersionList> Assemblies
		{
			get 
			{ 
				return m_pAssemblies; 
			}
		}

		[XmlElement("CILGenerator")]
		public List<LocalAssemblyVersionList> CilGenerators
		{
			get 
			{ 
				return m_pCilGenerators; 
			}
		}

		/// <summary>
		/// Returns -1, 0 or 1. A null or empty string ranks below any version, and two empty
		/// strings are equal. A malformed string throws from the Version constructor.
		/// </summary>
		private int compareVersions(string sVersion1, string sVersion2, int nComponents)
		{
			int nResult = 0;

			Version pVersion1 = null;
			Version pVersion2 = null;

			if (!String.IsNullOrEmpty(sVersion1))
			{
				pVersion1 = new System.Version(sVersion1);
			}

			if (!String.IsNullOrEmpty(sVersion2))
			{
				pVersion2 = new System.Version(sVersion2);
			}

			if (pVersion1 != null)
			{
				if (pVersion2 != null)
				{
					switch (nComponents)
					{
						// With 1 the versions stay unchanged, so the comparison is the same as the
						// default full comparison.
						case 1:
							break;
						case 2:
							// Only Major.Minor are compared, so "1.2.7" and "1.2.9" compare equal.
							pVersion1 = new Version(pVersion1.Major, pVersion1.Minor);
							pVersion2 = new Version(pVersion2.Major, pVersion2.Minor);
							break;
						case 3:
							// A missing build number is -1 and is clamped to 0. Under the full
							// comparison "1.2" ranks below "1.2.0", but here both become 1.2.0 and
							// compare equal.
							pVersion1 = new Version(pVersion1.Major, pVersion1.Minor, Math.Max(pVersion1.Build, 0));
							pVersion2 = new Version(pVersion2.Major, pVersion2.Minor, Math.Max(pVersion2.Build, 0));
							break;
						default:
							break;
					}

					if (pVersion1 == pVersion2)
					{
						nResult = 0;
					}
					else
					{
						if (pVersion1 < pVersion2)
						{
							nResult = -1;
						}
						else
						{
							if (pVersion1 > pVersion2)
							{
								nResult = 1;
							}
						}
					}
				}
				else
				{
					nResult = 1;
				}
			}
			else
			{
				if (pVersion2 != null)
				{
					nResult = -1;
				}
				else
				{
					nResult = 0;
				}
			}

			return nResult;
		}

		public void AddAssembly(string sName, string sFileName, string sVersion, string sPath, string sMD5Sum)
		{
			LocalAssemblyVersion pAssemblyVersion;
			LocalAssemblyVersionList pAssemblyVersionList = null;
			LocalAssemblyVersion pExistingAssemblyVersion;
			string sNameLc;
			bool bFound;
			int i;
			int j;
            LocalAssemblyVersionList pNewAssemblyVersionList;

			// Names are matched case-insensitively by comparing against the lowercase names
			// already stored.
			sNameLc = sName.ToLower();
			
			bFound = false;

			// When a match is found, the loop breaks and pAssemblyVersionList is left pointing at
			// it for the version search below.
			for (i = 0; i < m_pAssemblies.Count; i++)
			{
				pAssemblyVersionList = m_pAssemblies[i];

				if (pAssemblyVersionList.Name == sNameLc)
				{
					bFound = true;
					break;
				}
			}

			if (bFound)
			{
				bFound = false;

				for (j= 0; j < pAssemblyVersionList.Versions.Count; j++)
				{
					pExistingAssemblyVersion = pAssemblyVersionList.Versions[j];

					// Versions match by exact string, so "1.0" and "1.0.0" become separate
					// entries. A match updates the path, file name and MD5 in place instead of
					// adding a duplicate.
					if (pExistingAssemblyVersion.Version == sVersion)
					{
						pExistingAssemblyVersion.Path = sPath;
						pExistingAssemblyVersion.FileName = sFileName;
						pExistingAssemblyVersion.MD5Sum = sMD5Sum;

						bFound = true;

						break;
					}
				}

				if (!bFound)
				{
					pAssemblyVersion = new LocalAssemblyVersion();
					pAssemblyVersion.Version = sVersion;
					pAssemblyVersion.Path = sPath;
					pAssemblyVersion.FileName = sFileName;
					pAssemblyVersion.MD5Sum = sMD5Sum;

					pAssemblyVersionList.Versions.Add(pAssemblyVersion);

				}
			}
			else
			{
				// An unknown name gets a new list whose only entry is this version.
				pAssemblyVersion = new LocalAssemblyVersion();
				pAssemblyVersion.Version = sVersion;
				pAssemblyVersion.Path = sPath;
				pAssemblyVersion.FileName = sFileName;
				pAssemblyVersion.MD5Sum = sMD5Sum;

				pNewAssemblyVersionList = new LocalAssemblyVersionList();
				pNewAssemblyVersionList.Name = sNameLc;
				pNewAssemblyVersionList.Versions.Add(pAssemblyVersion);

				m_pAssemblies.Add(pNewAssemblyVersionList);
			}
		}

		/// <summary>
		/// Same upsert as AddAssembly, applied to the CIL generator list.
		/// </summary>
		public void AddCilGenerator(string sName, string sFileName, string sVersion, string sPath, string sMD5Sum)
		{
			LocalAssemblyVersion pCilGeneratorVersion;
			LocalAssemblyVersionList pCilGeneratorVersionList = null;
			LocalAssemblyVersion pExistingCilGeneratorVersion;
			string sNameLc;
			bool bFound;
			int i;
			int j;
            LocalAssemblyVersionList pNewCilGeneratorVersionList;

			sNameLc = sName.ToLower();
			
			bFound = false;

			for (i = 0; i < m_pCilGenerators.Count; i++)
			{
				pCilGeneratorVersionList = m_pCilGenerators[i];

				if (pCilGeneratorVersionList.Name == sNameLc)
				{
					bFound = true;
					break;
				}
			}

			if (bFound)
			{
				bFound = false;

				for (j = 0; j < pCilGeneratorVersionList.Versions.Count; j++)
				{
					pExistingCilGeneratorVersion = pCilGeneratorVersionList.Versions[j];

					if (pExistingCilGeneratorVersion.Version == sVersion)
					{
						pExistingCilGeneratorVersion.Path = sPath;
						pExistingCilGeneratorVersion.FileName = sFileName;
						pExistingCilGeneratorVersion.MD5Sum = sMD5Sum;

						bFound = true;

						break;
					}
				}

				if (!bFound)
				{
					pCilGeneratorVersion = new LocalAssemblyVersion();
					pCilGeneratorVersion.Version = sVersion;
					pCilGeneratorVersion.Path = sPath;
					pCilGeneratorVersion.FileName = sFileName;
					pCilGeneratorVersion.MD5Sum = sMD5Sum;

					pCilGeneratorVersionList.Versions.Add(pCilGeneratorVersion);

				}
			}
			else
			{
				pCilGeneratorVersion = new LocalAssemblyVersion();
				pCilGeneratorVersion.Version = sVersion;
				pCilGeneratorVersion.Path = sPath;
				pCilGeneratorVersion.FileName = sFileName;
				pCilGeneratorVersion.MD5Sum = sMD5Sum;

				pNewCilGeneratorVersionList = new LocalAssemblyVersionList();
				pNewCilGeneratorVersionList.Name = sNameLc;
				pNewCilGeneratorVersionList.Versions.Add(pCilGeneratorVersion);

				m_pCilGenerators.Add(pNewCilGeneratorVersionList);
			}
		}

	    /// <summary>
	    /// Counts versions rather than names; two names holding 3 and 1 versions give 4.
	    /// </summary>
	    public int GetAssemblyCount()
	    {
	        int nCount = 0;
	        for (int i = 0; i < m_pAssemblies.Count; i++)
	        {
	            nCount += m_pAssemblies[i].Versions.Count;
	        }
	        return nCount;
	    }

	    public int GetCilGeneratorCount()
	    {
	        int nCount = 0;
	        for (int i = 0; i < m_pCilGenerators.Count; i++)
	        {
	            nCount += m_pCilGenerators[i].Versions.Count;
	        }
	        return nCount;
	    }

	    /// <summary>
	    /// The boolean result is marshaled as one byte. The call forwards to the four-argument
	    /// overload with null for its first two arguments.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.U1)]
	    public bool CompareFiles(string sSearchPath, string sCilGeneratorPath)
	    {
            return CompareFiles(null, null, sSearchPath, sCilGeneratorPath);
	    }
    }
}
