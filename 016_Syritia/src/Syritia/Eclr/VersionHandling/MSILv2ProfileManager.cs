/*
 * Keeps the eCLR profile state of one resource: the loaded core, device and library profile
 * configurations and the resource's own current profile, which is the one that gets checked and
 * edited. Version strings find profiles, and scans of tool folders under the installation path
 * supply the metadump and image builder file names written into the current profile.
 * CheckResourceSettingsConsistency compares the current profile's assemblies and tool versions
 * against its device profile and that profile's core profile, logging every mismatch to the shared
 * error logger. checkLocalAssemblyCache checks two cache files against disk and, when one is
 * stale, rebuilds it through a gatherer created in a separate AppDomain whose unload runs
 * asynchronously and is awaited by the next initAppDomain. Many version comparisons go through
 * compareVersions, which usually looks at only the first three components.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Syritia.Eclr.Common.VersionHandling;
using System.IO;
using System.Diagnostics;

namespace Syritia.Eclr.VersionHandling
{

    /// <summary>
    /// An instance of an object of this type is used in order to manage the profiles for eCLR 5.x.x.
    /// </summary>
    public partial class MSILv2ProfileManager
    {

        #region Private data members

        /// <summary>
        /// Processor type of the resource; it picks the device library folder PLC\eCLR\&lt;type&gt;
        /// used by the device cache check, and it is the third constructor argument of the
        /// gatherer.
        /// </summary>
        private String m_sResourceProcType;
        private String m_sResourceName;
        private String m_sConfigurationName;
        /// <summary>
        /// Passed to the gatherer's constructor as its second argument; nothing else in this code
        /// reads it.
        /// </summary>
        private String m_sPathOfResFiles;
        /// <summary>
        /// Installation root, combined with eCLR\CIL-Compiler, eCLR\MetaDump, eCLR\ImageBuilder,
        /// eCLR\CoreLibraries, eCLR\CIL-Generator and PLC\eCLR\&lt;proc type&gt; to reach the tool
        /// and library folders.
        /// </summary>
        private String m_sMultiprogPath;
        /// <summary>
        /// Target file written by SaveResourceSettings when the current resource profile is
        /// persisted.
        /// </summary>
        private String m_sResourceSettingsFile;
        /// <summary>
        /// The two cache files are loaded and compared by checkLocalAssemblyCache; a missing or
        /// stale file is rebuilt by the gatherer at this same path.
        /// </summary>
        private String m_sCoreLocalAssemblyCacheFile;
        private String m_sDeviceLocalAssemblyCacheFile;

        /// <summary>
        /// Filled line by line by the two process output handlers below; every received line,
        /// including the final null one, adds a line terminator.
        /// </summary>
        private StringBuilder m_pMetaDumpStringBuilder;
        private StringBuilder m_pImageBuilderStringBuilder;
        /// <summary>
        /// Collects every diagnostic of this class; the message text carries the ERROR: or
        /// INFORMATION: prefix, not the severity argument.
        /// </summary>
        private MSILv2ErrorLogger m_pErrorLogger;
        
        /// <summary>
        /// Either configuration may be null; the lookups then return null, an empty list or false
        /// rather than throwing.
        /// </summary>
        private CoreModuleConfiguration m_pCoreProfiles;
        private DeviceModuleConfiguration m_pDeviceProfiles;
        /// <summary>
        /// Keyed by library name, but getLibraryProfile matches keys case-insensitively by scanning
        /// every entry rather than by a direct lookup.
        /// </summary>
        private Dictionary<String, LibraryModuleConfiguration> m_pLibraryProfiles;
        
        /// <summary>
        /// The resource settings that the setters change, the tool selectors update and the
        /// consistency check validates; most public methods do nothing useful while it is null.
        /// </summary>
        private ResourceProfile m_pCurrentResourceProfile;
        private Dictionary<string, Dictionary<string, string>> m_pAssemblyVersionTable;

        /// <summary>
        /// Delegate and async result are set together by unloadAppDomain; a non-null result means
        /// an unload was started and initAppDomain must still end it before a new domain is
        /// created.
        /// </summary>
        private MyAppDomainUnloadDelegate m_pAppDomainUnloadDelegate;
        private IAsyncResult m_pAppDomainUnloadAsyncResult;
        /// <summary>
        /// Domain that hosts the gatherer; it is replaced on each initAppDomain and unloaded by
        /// unloadAppDomain.
        /// </summary>
        private AppDomain m_p3rdDomain;
        private MSILv2AssemblyVersionGatherer m_pAssemblyVersionGatherer;

        #endregion

        #region Private Methods

        private bool copyAssemblies()
        {
            return copyAssemblies(true);
        }

        private bool setMetaDumpTool()
        {
            MetaDumpVersion pFoundMetaDumpVersion = null;
            bool bAssigned = false;

            // A profile without a MetaDumpVersion entry returns false without logging anything, so
            // a false result is not always paired with a message.
            if (m_pCurrentResourceProfile.MetaDumpVersion != null)
            {
                MetaDumpVersion pFixedVersion = m_pCurrentResourceProfile.MetaDumpVersion;
                List<MetaDumpVersion> pMetaDumpVersions = getMetaDumpVersions();

                // A configured version of 0.0.0 (first three components) means "take the newest
                // tool found"; any other value requires that exact version to be installed.
                if (compareVersions(m_pCurrentResourceProfile.MetaDumpVersion.Version, "0.0.0", 3) != 0)
                {
                    for (int i = 0; i < pMetaDumpVersions.Count; i++)
                    {
                        MetaDumpVersion pMetaDumpVersion = pMetaDumpVersions[i];
                        if (new Version(pFixedVersion.Version) == new Version(pMetaDumpVersion.Version))
                        {
                            // The file name is built from the configured string, e.g. 1.2.3 gives
                            // metadump-v1.2.3.exe, matching the pattern that getMetaDumpVersions
                            // parses.
                            m_pCurrentResourceProfile.MetaDumpVersion.FileName =
                                String.Format("metadump-v{0}.exe", pFixedVersion.Version);

                            bAssigned = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Newest is chosen numerically: between 1.9.0 and 1.10.0 the loop keeps
                    // 1.10.0; when two entries tie on three components, the first one scanned
                    // stays.
                    for (int i = 0; i < pMetaDumpVersions.Count; i++)
                    {
                        MetaDumpVersion pMetaDumpVersion = pMetaDumpVersions[i];
                        if (pFoundMetaDumpVersion == null ||
                           compareVersions(pMetaDumpVersion.Version, pFoundMetaDumpVersion.Version, 3) > 0)
                        {
                            pFoundMetaDumpVersion = pMetaDumpVersion;
                        }
                    }

                    //--------------
                    if (pFoundMetaDumpVersion != null)
                    {
                        // Only FileName is changed here; the profile's Version keeps its 0.0.0
                        // value, and an empty scan leaves bAssigned false.
                        m_pCurrentResourceProfile.MetaDumpVersion.FileName =
                            String.Format("metadump-v{0}.exe",
                            pFoundMetaDumpVersion.Version);

                        bAssigned = true;
                    }
                }

                //--
                if (bAssigned == false)
                {
                    // The message always shows the configured version, which is 0.0.0 when the
                    // newest-version branch found no tool at all.
                    String sMessage = String.Format("ERROR: The metadump tool 'metadump-v{0}.exe' could not be found.",
                            pFixedVersion.Version);

                    m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                }
            }

            return bAssigned;

        }//setMetaDumpTool


        private bool setImageBuilderTool()
        {
            ImageBuilderVersion pFoundImageBuilderVersion = null;
            bool bAssigned = false;

            // Same selection rules as setMetaDumpTool, applied to the image builder entry and the
            // eCLR\ImageBuilder folder; a missing entry returns false silently.
            if (m_pCurrentResourceProfile.ImageBuilderVersion != null)
            {
                ImageBuilderVersion pFixedVersion = m_pCurrentResourceProfile.ImageBuilderVersion;
                List<ImageBuilderVersion> pImageBuilderVersions = getImageBuilderVersions();

                // 0.0.0 on three components selects the newest installed image builder; any other
                // version must be matched exactly.
                if (compareVersions(m_pCurrentResourceProfile.ImageBuilderVersion.Version, "0.0.0", 3) != 0)
                {
                    for (int i = 0; i < pImageBuilderVersions.Count; i++)
                    {
                        ImageBuilderVersion pImageBuilderVersion = pImageBuilderVersions[i];
                        // Full Version equality, so the configured string and the version parsed
                        // from the file name must have the same component count to match.
                        if (new Version(pFixedVersion.Version) == new Version(pImageBuilderVersion.Version))
                        {
                            m_pCurrentResourceProfile.ImageBuilderVersion.FileName =
                                String.Format("imagebuilder-v{0}.exe", pFixedVersion.Version);

                            bAssigned = true;
                            break;
                        }
                    }
                }
                else
                {
                    // Select the newest version that is available!
                    for (int i = 0; i < pImageBuilderVersions.Count; i++)
                    {
                        // Numeric comparison on three components; e.g. 2.10.0 beats 2.9.5, and
                        // ties keep the earlier file.
                        ImageBuilderVersion pImageBuilderVersion = pImageBuilderVersions[i];
                        if (pFoundImageBuilderVersion == null ||
                           compareVersions(pImageBuilderVersion.Version, pFoundImageBuilderVersion.Version, 3) > 0)
                        {
                            pFoundImageBuilderVersion = pImageBuilderVersion;
                        }
                    }

                    //---
                    if (pFoundImageBuilderVersion != null)
                    {
                        // Only FileName is set; the configured Version remains 0.0.0.
                        m_pCurrentResourceProfile.ImageBuilderVersion.FileName =
                            String.Format("imagebuilder-v{0}.exe",
                            pFoundImageBuilderVersion.Version);

                        bAssigned = true;
                    }
                }

                //--
                if (bAssigned == false)
                {
                    String sMessage = String.Format("ERROR: The image builder tool 'imagebuilder-v{0}.exe' could not be found.",
                        pFixedVersion.Version);

                    m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                }
            }

            return bAssigned;

        }//setImageBuilderTool


        private CoreProfile getCoreProfile(String sCoreProfileVersion)
        {

            // An empty version or an unloaded core configuration gives null; the first profile
            // whose InternalVersion equals the string wins.
            if (!string.IsNullOrEmpty(sCoreProfileVersion))
            {
                if (m_pCoreProfiles != null)
                {
                    for (int i = 0; i < m_pCoreProfiles.ProfileList.Count; i++)
                    {
                        CoreProfile pCoreProfile = m_pCoreProfiles.ProfileList[i];
                        // new Version throws on a malformed string, either the profile's or the
                        // argument, and nothing here catches it.
                        if (new Version(pCoreProfile.InternalVersion) == new Version(sCoreProfileVersion))
                        {
                            return pCoreProfile;
                        }
                    }
                }
            }

            return null;
        }

        private DeviceProfile getDeviceProfile(String sProfileVersion, bool bInputIsCoreProfileVersion)
        {
            // The flag decides what the string means: false treats it as a device InternalVersion
            // and uses the exact lookup below, true treats it as a core profile version.
            if (!bInputIsCoreProfileVersion)
                return getDeviceProfile(sProfileVersion);


            DeviceProfile pDeviceProfile = null;

            if (!string.IsNullOrEmpty(sProfileVersion))
            {
                if (m_pDeviceProfiles != null)
                {
                    for (int i = 0; i < m_pDeviceProfiles.ProfileList.Count; i++)
                    {
                        DeviceProfile pProfileItem = m_pDeviceProfiles.ProfileList[i];

                        // Device profiles are matched by the core profile they reference, compared
                        // on three components.
                        if (compareVersions(pProfileItem.CoreProfileVersion, sProfileVersion, 3) == 0)
                        {
                            if (pDeviceProfile != null)
                            {
                                // Among matches the lowest InternalVersion is kept: for device
                                // profiles 2.0.0 and 1.5.0 both built on core 3.0.0, the result is
                                // 1.5.0; ties keep the first one listed.
                                if (compareVersions(pProfileItem.InternalVersion, pDeviceProfile.InternalVersion, 3) < 0)
                                {
                                    pDeviceProfile = pProfileItem;
                                }
                            }
                            else
                                pDeviceProfile = pProfileItem;
                        }
                    }
                }

            }

            return pDeviceProfile;
        }

        private DeviceProfile getDeviceProfile(String sDeviceProfileVersion)
        {
            // Exact lookup by device InternalVersion; an empty string or an unloaded configuration
            // returns null.
            if (!string.IsNullOrEmpty(sDeviceProfileVersion))
            {
                if (m_pDeviceProfiles != null)
                {
                    for (int i = 0; i < m_pDeviceProfiles.ProfileList.Count; i++)
                    {
                        DeviceProfile pDeviceProfile = m_pDeviceProfiles.ProfileList[i];
                        if (new Version(pDeviceProfile.InternalVersion) == new Version(sDeviceProfileVersion))
                        {
                            return pDeviceProfile;
                        }
                    }
                }
            }

            return null;
        }

        private LibraryProfile getLibraryProfile(String sLibraryName, String sLibraryProfileVersion)
        {

            // Both name and version must be non-empty; the library dictionary itself must be
            // non-null, since it is enumerated without a check.
            if (!string.IsNullOrEmpty(sLibraryName) &&
                !string.IsNullOrEmpty(sLibraryProfileVersion))
            {
                foreach (KeyValuePair<string, LibraryModuleConfiguration> pKeyValuePair in m_pLibraryProfiles)
                {
                    // Names are lower-cased on both sides, so "Foo" and "foo" address the same
                    // library; the scan continues to later keys if a matching key has no wanted
                    // version.
                    if (sLibraryName.ToLower() == pKeyValuePair.Key.ToLower())
                    {
                        for (int i = 0; i < pKeyValuePair.Value.ProfileList.Count; i++)
                        {
                            LibraryProfile pProfile = pKeyValuePair.Value.ProfileList[i];
                            // Full Version equality on every component, as in the core and device
                            // lookups.
                            if (new Version(pProfile.InternalVersion) == new Version(sLibraryProfileVersion))
                            {
                                return pProfile;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves all CIL compiler versions.
        /// </summary>
        private List<CilCompilerVersion> getCilCompilerVersions()
        {
            // The list starts empty and stays empty when the folder is missing or holds no
            // matching files.
            List<CilCompilerVersion> pList = new List<CilCompilerVersion>();

            try
            {
                // Directory.GetFiles throws when the folder does not exist; the catch below takes
                // that and any other exception and returns whatever was added before it.
                string[] pFiles = Directory.GetFiles(Path.Combine(m_sMultiprogPath, @"eCLR\CIL-Compiler"), "*.exe");
                if (pFiles != null)
                {
                    for (int i = 0; i < pFiles.Length; i++)
                    {
                        // The file name is lower-cased and split on '-'; e.g. a-b-c-v2.1.0.exe
                        // gives Prefix a, ProcessorType b, ProgrammingModel c and Version 2.1.0.
                        string[] pTokens = Path.GetFileNameWithoutExtension(pFiles[i]).ToLower().Split('-');

                        // Names with any other number of parts are skipped, including ones whose
                        // version itself contains a hyphen.
                        if (pTokens != null && pTokens.Length == 4)
                        {
                            String sCilCompilerVersion = pTokens[3];
                            // TrimStart removes every leading 'v', not just one.
                            sCilCompilerVersion = sCilCompilerVersion.TrimStart('v');

                            CilCompilerVersion pCilCompilerVersion = new CilCompilerVersion();
                            pCilCompilerVersion.Prefix = pTokens[0];
                            pCilCompilerVersion.ProcessorType = pTokens[1];
                            pCilCompilerVersion.ProgrammingModel = pTokens[2];
                            pCilCompilerVersion.Version = sCilCompilerVersion;

                            pList.Add(pCilCompilerVersion);
                        }
                    }

                }
            }
            catch (Exception e)
            {

            }

            return pList;
        }


        /// <summary>
        /// Retrieves all meta dump versions.
        /// </summary>
        private List<MetaDumpVersion> getMetaDumpVersions()
        {
            List<MetaDumpVersion> pList = new List<MetaDumpVersion>();

            try
            {
                // Files come from eCLR\MetaDump; an exception during the scan ends it and returns
                // the entries gathered so far.
                string[] pFiles = Directory.GetFiles(Path.Combine(m_sMultiprogPath, @"eCLR\MetaDump"), "*.exe");
                if (pFiles != null)
                {
                    for (int i = 0; i < pFiles.Length; i++)
                    {
                        string[] pTokens = Path.GetFileNameWithoutExtension(pFiles[i]).ToLower().Split('-');

                        // Any two-part name counts: the first token is not checked, so
                        // metadump-v1.4.0.exe and any other x-v1.4.0.exe both yield version 1.4.0.
                        if (pTokens != null && pTokens.Length == 2)
                        {
                            String sMetaDumpVersion = pTokens[1];
                            sMetaDumpVersion = sMetaDumpVersion.TrimStart('v');
                           

                            MetaDumpVersion pMetaDumpVersion = new MetaDumpVersion();
                            pMetaDumpVersion.Version = sMetaDumpVersion;
                            pList.Add(pMetaDumpVersion);
                        }
                    }

                }
            }
            catch (Exception e)
            {

            }

            return pList;
        }


        /// <summary>
        /// Retrieves all image builder versions.
        /// </summary>
        private List<ImageBuilderVersion> getImageBuilderVersions()
        {
            List<ImageBuilderVersion> pList = new List<ImageBuilderVersion>();

            try
            {
                // Scans eCLR\ImageBuilder with the same two-part rule as the metadump scan; e.g.
                // imagebuilder-v3.0.1.exe yields 3.0.1.
                string[] pFiles = Directory.GetFiles(Path.Combine(m_sMultiprogPath, @"eCLR\ImageBuilder"), "*.exe");
                if (pFiles != null)
                {
                    for (int i = 0; i < pFiles.Length; i++)
                    {
                        string[] pTokens = Path.GetFileNameWithoutExtension(pFiles[i]).ToLower().Split('-');

                        if (pTokens != null && pTokens.Length == 2)
                        {
                            String sImageBuilderVersion = pTokens[1];
                            sImageBuilderVersion = sImageBuilderVersion.TrimStart('v');

                            ImageBuilderVersion pImageBuilderVersion = new ImageBuilderVersion();
                            pImageBuilderVersion.Version = sImageBuilderVersion;
                            pList.Add(pImageBuilderVersion);
                        }
                    }

                }
            }
            catch (Exception e)
            {

            }

            return pList;
        }


        /// <summary>
        /// Compares the set of assemblies.
        /// The key is the internalversion of the device profile / assemblies.
        /// </summary>
        private bool existsProfileForAssemblies(AssemblyVersion[] pAssemblyVersions)
        {
            // A null array or an unloaded device configuration gives false without any comparison.
            bool bExists = false;
            if (pAssemblyVersions != null && m_pDeviceProfiles != null)
            {
                // One name-to-assembly map per device profile, keyed by that profile's
                // InternalVersion string.
                Dictionary<String, Dictionary<String, AssemblyVersion>> pKeyValuePairs = new Dictionary<string, Dictionary<string, AssemblyVersion>>();
                for (int i = 0; i < m_pDeviceProfiles.ProfileList.Count; i++)
                {
                    Dictionary<String, AssemblyVersion> pNewDictionary = new Dictionary<string, AssemblyVersion>();
                    DeviceProfile pDeviceProfile = m_pDeviceProfiles.ProfileList[i];
                    String sCoreProfileVersion = pDeviceProfile.CoreProfileVersion;

                    for (int k = 0; k < pDeviceProfile.AssemblyList.Count; k++)
                    {
                        AssemblyVersion pAssemblyVersion = pDeviceProfile.AssemblyList[k];

                        // Device assemblies go in first, so when a name also appears in the core
                        // profile, the device's entry is the one compared later.
                        if (!pNewDictionary.ContainsKey(pAssemblyVersion.Name.ToLower()))
                        {
                            pNewDictionary.Add(pAssemblyVersion.Name.ToLower(), pAssemblyVersion);
                        }
                    }

                    // Core profiles are found by full Version equality; if several share that
                    // version, all of their assemblies are merged in.
                    if (m_pCoreProfiles != null && !String.IsNullOrEmpty(sCoreProfileVersion))
                    {
                        for (int j = 0; j < m_pCoreProfiles.ProfileList.Count; j++)
                        {
                            CoreProfile pCoreProfile = m_pCoreProfiles.ProfileList[j];
                            if (new Version(pCoreProfile.InternalVersion) == new Version(sCoreProfileVersion))
                            {
                                for (int k = 0; k < pCoreProfile.AssemblyList.Count; k++)
                                {
                                    AssemblyVersion pAssemblyVersion = pCoreProfile.AssemblyList[k];
                                    if (!pNewDictionary.ContainsKey(pAssemblyVersion.Name.ToLower()))
                                    {
                                        pNewDictionary.Add(pAssemblyVersion.Name.ToLower(), pAssemblyVersion);
                                    }
                                }
                            }
                        }
                    }

                    // Add throws ArgumentException if two device profiles carry the same
                    // InternalVersion string.
                    pKeyValuePairs.Add(pDeviceProfile.InternalVersion, pNewDictionary);
                }

                // The result is true as soon as one profile contains every requested assembly with
                // the same version.
                foreach (KeyValuePair<String, Dictionary<String, AssemblyVersion>> pKeyValuePair in pKeyValuePairs)
                {
                    bool bLocalExists = true;
                    Dictionary<String, AssemblyVersion> pAssemblies = pKeyValuePair.Value;

                    for (int i = 0; i < pAssemblyVersions.Length; i++)
                    {
                        // Once one assembly fails for this profile, the remaining ones are not
                        // looked at.
                        if (bLocalExists == false)
                            break;

                        if (pAssemblies.ContainsKey(pAssemblyVersions[i].Name.ToLower()))
                        {
                            // Versionsnummer muss gleich sein.
                            String sVersion = pAssemblyVersions[i].Version;
                            String sOtherVersion = pAssemblies[pAssemblyVersions[i].Name.ToLower()].Version;

                            // Versions are compared on three components only, and IsNative is not
                            // considered here, unlike in CheckResourceSettingsConsistency.
                            if ((compareVersions(sVersion, sOtherVersion, 3) != 0))
                            {
                                bLocalExists = false;
                            }//if
                        }
                        else
                        {
                            bLocalExists = false;
                        }// if

                    }//for

                    //--
                    if (bLocalExists)
                    {
                        // An empty input array leaves bLocalExists true for the first profile, so
                        // the result is true whenever any device profile is loaded.
                        bExists = true;
                        break;
                    }
                }//foreach
            }

            return bExists;
        }




        /// <summary>
        /// Returns the matching entry from the current profile itself; the profile's own assembly
        /// list is searched before the libraries, and the first case-insensitive name match wins.
        /// </summary>
        private AssemblyVersion existsAssemblyInCurrentProfile(String sAssemblyName)
        {
            if (m_pCurrentResourceProfile != null &&
                !string.IsNullOrEmpty(sAssemblyName))
            {
                for (int i = 0; i < m_pCurrentResourceProfile.AssemblyList.Count; i++)
                {
                    AssemblyVersion pAssemblyVersion = m_pCurrentResourceProfile.AssemblyList[i];
                    if (pAssemblyVersion.Name.ToLower() == sAssemblyName.ToLower())
                        return pAssemblyVersion;
                }

                for (int i = 0; i < m_pCurrentResourceProfile.LibraryList.Count; i++)
                {
                    Library pLibrary = m_pCurrentResourceProfile.LibraryList[i];
                    for (int j = 0; j < pLibrary.AssemblyList.Count; j++)
                    {
                        AssemblyVersion pAssemblyVersion = pLibrary.AssemblyList[j];
                        if (pAssemblyVersion.Name.ToLower() == sAssemblyName.ToLower())
                            return pAssemblyVersion;
                    }
                }
            }

            return null;
        }

        void initAppDomain()
        {
            // A previous unload may still be running; EndInvoke blocks until AppDomain.Unload has
            // returned and rethrows any exception it raised.
            if (m_pAppDomainUnloadAsyncResult != null)
            {
                m_pAppDomainUnloadDelegate.EndInvoke(m_pAppDomainUnloadAsyncResult);
                m_p3rdDomain = null;
                m_pAppDomainUnloadDelegate = null;
                m_pAppDomainUnloadAsyncResult = null;
                m_pAssemblyVersionGatherer = null;
            }

            // The new domain probes for assemblies in the same base directory as the current
            // domain.
            AppDomainSetup pAppDomainSetup = new AppDomainSetup();
            pAppDomainSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

            // The domain gets an unrestricted permission set.
            m_p3rdDomain = AppDomain.CreateDomain("ThirdDomain", null, pAppDomainSetup,
                    new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted), null);

            // The gatherer is created inside the new domain by its full type name from this
            // executing assembly's file, with the installation path, resource files path and
            // processor type as constructor arguments in that order.
            m_pAssemblyVersionGatherer = (MSILv2AssemblyVersionGatherer)Activator.CreateInstanceFrom(
                    m_p3rdDomain, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    "Syritia.Eclr.VersionHandling.MSILv2AssemblyVersionGatherer",
                    false,
                    System.Reflection.BindingFlags.Default,
                    null,
                    new Object[] { m_sMultiprogPath, m_sPathOfResFiles, m_sResourceProcType }, null, null).Unwrap();

        }//initAppDomain

        void unloadAppDomain()
        {
            // BeginInvoke returns at once; the delegate and result are kept so the next
            // initAppDomain can end the call, and this method returns before the domain is gone.
            MyAppDomainUnloadDelegate pDelegate = new MyAppDomainUnloadDelegate(AppDomain.Unload);
            m_pAppDomainUnloadDelegate = pDelegate;
            m_pAppDomainUnloadAsyncResult = pDelegate.BeginInvoke(m_p3rdDomain, null, null);


        }//unloadAppDomain


        void checkLocalAssemblyCache()
        {
            // Assembly names and CIL generator names of every loaded core and device profile, each
            // stored lower-cased once.
            List<string> pAssemblyList = new List<string>();
            List<string> pGeneratorList = new List<string>();

            if (m_pCoreProfiles != null)
            {
                foreach (CoreProfile pCoreProfile in m_pCoreProfiles.ProfileList)
                {
                    foreach (AssemblyVersion pAssemblyVersion in pCoreProfile.AssemblyList)
                    {
                        // List.Contains is a linear check; lower-casing before it makes the
                        // duplicate test case-insensitive.
                        if (!pAssemblyList.Contains(pAssemblyVersion.Name.ToLowerInvariant()))
                        {
                            pAssemblyList.Add(pAssemblyVersion.Name.ToLowerInvariant());
                        }
                    }

                    if (pCoreProfile.CilGeneratorVersion != null)
                    {
                        if (!pGeneratorList.Contains(pCoreProfile.CilGeneratorVersion.Name.ToLower()))
                        {
                            pGeneratorList.Add(pCoreProfile.CilGeneratorVersion.Name.ToLower());
                        }
                    }
                }

            }

            if (m_pDeviceProfiles != null)
            {
                foreach (DeviceProfile pDeviceProfile in m_pDeviceProfiles.ProfileList)
                {
                    foreach (AssemblyVersion pAssemblyVersion in pDeviceProfile.AssemblyList)
                    {
                        if (!pAssemblyList.Contains(pAssemblyVersion.Name.ToLowerInvariant()))
                        {
                            pAssemblyList.Add(pAssemblyVersion.Name.ToLowerInvariant());
                        }
                    }

                    if (pDeviceProfile.CilGeneratorVersion != null)
                    {
                        if (!pGeneratorList.Contains(pDeviceProfile.CilGeneratorVersion.Name.ToLower()))
                        {
                            pGeneratorList.Add(pDeviceProfile.CilGeneratorVersion.Name.ToLower());
                        }
                    }
                }
            }

            // A missing file marks that cache as stale without trying to load it.
            bool bCoreCacheValid = File.Exists(m_sCoreLocalAssemblyCacheFile);
            bool bDeviceCacheValid = File.Exists(m_sDeviceLocalAssemblyCacheFile);

            if (bCoreCacheValid)
            {
                // A file that yields no cache object is treated as stale as well.
                LocalAssemblyVersionCache cache = LocalAssemblyVersionCache.CreateFromFile(m_sCoreLocalAssemblyCacheFile);

                if (cache != null)
                {
                    string sTargetDirectory = Path.Combine(m_sMultiprogPath, "eCLR\\CoreLibraries");
                    string sGeneratorDirectory = Path.Combine(m_sMultiprogPath, "eCLR\\CIL-Generator");
                    // The core cache is compared against both name lists, with libraries in
                    // eCLR\CoreLibraries and generators in eCLR\CIL-Generator.
                    bCoreCacheValid = cache.CompareFiles(pAssemblyList.ToArray(), pGeneratorList.ToArray(), sTargetDirectory, sGeneratorDirectory);
                }
                else
                    bCoreCacheValid = false;
            }

            if (bDeviceCacheValid)
            {
                LocalAssemblyVersionCache cache = LocalAssemblyVersionCache.CreateFromFile(m_sDeviceLocalAssemblyCacheFile);

                if (cache != null)
                {
                    // The device cache is checked per processor type and without generator names,
                    // but against the full assembly list, core assemblies included.
                    string sTargetDirectory = Path.Combine(m_sMultiprogPath, "PLC\\eCLR\\" + m_sResourceProcType);

                    bDeviceCacheValid = cache.CompareFiles(pAssemblyList.ToArray(), null, sTargetDirectory, null);
                }
                else
                    bDeviceCacheValid = false;
            }


            // The extra domain is created only when at least one cache is stale, and both rebuilds
            // share that one domain.
            if (!bCoreCacheValid || !bDeviceCacheValid)
            {
                initAppDomain();

                if (!bCoreCacheValid)
                {
                    // Kern Bibliotheken sind nicht aktuell
                    string sTargetDirectory = Path.Combine(m_sMultiprogPath, "eCLR\\CoreLibraries");
                    // The gatherer writes the rebuilt cache to the same file path that was checked
                    // above.
                    m_pAssemblyVersionGatherer.CreateLocalAssemblyCache(pAssemblyList.ToArray(), pGeneratorList.ToArray(), sTargetDirectory, m_sCoreLocalAssemblyCacheFile); ;

                    // This message is logged after the rebuild call has returned.
                    m_pErrorLogger.AddMessage("INFORMATION: The local assembly cache for the core libraries will be updated.", ErrorSeverity.Information);
                }

                if (!bDeviceCacheValid)
                {
                    string sTargetDirectory = Path.Combine(m_sMultiprogPath, "PLC\\eCLR\\" + m_sResourceProcType);
                    m_pAssemblyVersionGatherer.CreateLocalAssemblyCache(pAssemblyList.ToArray(), null, sTargetDirectory, m_sDeviceLocalAssemblyCacheFile); ;

                    m_pErrorLogger.AddMessage("INFORMATION: The local assembly cache for the device libraries will be updated.", ErrorSeverity.Information);
                }

                // Starts the asynchronous unload; initAppDomain will wait for it the next time a
                // domain is needed.
                unloadAppDomain();
            }
        }


        #endregion


        #region Helper Methods

        private int compareVersions(String sVersion1, String sVersion2, int nComponents)
        {
            int nReturnValue = 0;
            Version pVersion1 = null, pVersion2 = null;

            // A null or empty string ranks below any version: ("", "1.0.0") gives -1, ("1.0.0",
            // null) gives 1, and two empty strings give 0.
            if (!string.IsNullOrEmpty(sVersion1))
            {
                pVersion1 = new Version(sVersion1);
            }

            if (!string.IsNullOrEmpty(sVersion2))
            {
                pVersion2 = new Version(sVersion2);
            }

            if (pVersion1 != null)
            {
                if (pVersion2 != null)
                {
                    // Only 2 and 3 truncate; any other count compares every component present.
                    if (nComponents == 2)
                    {
                        pVersion1 = new Version(pVersion1.Major, pVersion1.Minor);
                        pVersion2 = new Version(pVersion2.Major, pVersion2.Minor);
                    }
                    else if (nComponents == 3)
                    {
                        // A string with only two components has Build -1, which this
                        // three-argument constructor rejects, so with nComponents 3 both strings
                        // need at least three components.
                        pVersion1 = new Version(pVersion1.Major, pVersion1.Minor, pVersion1.Build);
                        pVersion2 = new Version(pVersion2.Major, pVersion2.Minor, pVersion2.Build);
                    }

                    // The Version operators give exactly one of the three outcomes, so
                    // nReturnValue is always set in this branch.
                    if (pVersion1 == pVersion2)
                    {
                        nReturnValue = 0;
                    }
                    else if (pVersion1 < pVersion2)
                    {
                        nReturnValue = -1;
                    }
                    else if (pVersion1 > pVersion2)
                    {
                        nReturnValue = 1;
                    }

                }
                else
                {
                    nReturnValue = 1;
                }
            }
            else if (pVersion2 != null)
            {
                nReturnValue = -1;
            }

            return nReturnValue;
        }

        private void processOutputDataReceived(object sender, DataReceivedEventArgs args)
        {
            // Called for each line the metadump process writes; the final event carries null Data,
            // which AppendLine turns into an empty line.
            m_pMetaDumpStringBuilder.AppendLine(args.Data);
        }

        private void listProcessOutputDataReceived(object sender, DataReceivedEventArgs args)
        {
            // Collects the output of the image builder process in the same way, one line per
            // event.
            m_pImageBuilderStringBuilder.AppendLine(args.Data);
        }

        #endregion



        #region -- Public Methods ---

        /// <summary>
        /// Saves the resource settings. It is mandatory to save resource settings after they have been changed.
        /// </summary>
        public bool SaveResourceSettings()
        {
            bool bOK = false;

            // With no current profile nothing is written, and the method logs the failure and
            // returns false.
            if (m_pCurrentResourceProfile != null)
            {   // Sets the current resource settings back to disk.
                bOK = m_pCurrentResourceProfile.WriteToFile(m_sResourceSettingsFile);
            }

            if (bOK == false)
            {
                m_pErrorLogger.AddMessage("ERROR: The resource settings file could not be written.", ErrorSeverity.Information);
            }

            return bOK;
        }


        public bool SetNewUpdateType(int nIndex)
        {
            bool bOK = false;

            if (m_pCurrentResourceProfile != null)
            {
                // The cast accepts any int, including values with no named UpdateType member.
                m_pCurrentResourceProfile.UpdateType = (UpdateType)nIndex;
                // The change is saved at once; the return value is the save result, so false can
                // mean the file write failed after the in-memory value was already changed.
                bOK = SaveResourceSettings();
            }

            return bOK;
        }



        public bool SetNewCompilerOptions(int nIndex)
        {
            bool bOK = false;

            if (m_pCurrentResourceProfile != null)
            {
                // Only a profile that already has a CIL compiler entry can take new options;
                // otherwise nothing changes and false is returned.
                if (m_pCurrentResourceProfile.CilCompilerVersion != null)
                {
                    // The index is stored as-is into CompilerOptions and then saved to disk.
                    m_pCurrentResourceProfile.CilCompilerVersion.CompilerOptions = nIndex;
                    bOK = SaveResourceSettings();
                }
            }

            return bOK;
        }

        public List<DeviceProfile> GetDeviceProfiles()
        {
            // An unloaded device configuration yields a new empty list, so callers never receive
            // null.
            if (m_pDeviceProfiles != null)
            {
                return m_pDeviceProfiles.ProfileList;
            }

            return new List<DeviceProfile>();
        }

        public ResourceProfile GetCurrentProfile()
        {
            return m_pCurrentResourceProfile;
        }

        public MSILv2ErrorLogger GetErrorLogger()
        {
            return m_pErrorLogger;
        }

        public String GetProcType()
        {
            return m_sResourceProcType;
        }

        /// <summary>
        /// Determines whether the current resource setting is consistent with the referenced core/device-profiles
        /// and the corresponding assembly files. 
        /// </summary>
        public bool CheckResourceSettingsConsistency()
        {
            DeviceProfile pDeviceProfile;
            CoreProfile pCoreProfile;
            bool bOK = true;

            Dictionary<String, AssemblyVersion> pCoreAndDeviceAssemblies = new Dictionary<string, AssemblyVersion>();

            // With no current profile the method returns true and logs nothing.
            ResourceProfile pCurrentResourceProfile = m_pCurrentResourceProfile;
            if (pCurrentResourceProfile != null)
            {
                // The device profile is found by exact InternalVersion; when it is absent only the
                // final error below is logged.
                pDeviceProfile = getDeviceProfile(pCurrentResourceProfile.DeviceProfileVersion);

                if (pDeviceProfile != null)
                {
                    for (int i = 0; i < pDeviceProfile.AssemblyList.Count; i++)
                    {
                        AssemblyVersion pAssemblyVersion = pDeviceProfile.AssemblyList[i];

                        // Device assemblies go into the map first, so on a name clash the core
                        // entry is dropped and the device version is the expected one.
                        if (!pCoreAndDeviceAssemblies.ContainsKey(pAssemblyVersion.Name.ToLower()))
                        {
                            pCoreAndDeviceAssemblies.Add(pAssemblyVersion.Name.ToLower(), pAssemblyVersion);
                        }
                    }

                    pCoreProfile = null;

                    // A device profile without a CoreProfileVersion leaves pCoreProfile null,
                    // which is a valid state for the checks below.
                    if (!string.IsNullOrEmpty(pDeviceProfile.CoreProfileVersion))
                    {
                        pCoreProfile = getCoreProfile(pDeviceProfile.CoreProfileVersion);
                        if (pCoreProfile != null)
                        {
                            for (int i = 0; i < pCoreProfile.AssemblyList.Count; i++)
                            {
                                AssemblyVersion pAssemblyVersion = pCoreProfile.AssemblyList[i];

                                if (!pCoreAndDeviceAssemblies.ContainsKey(pAssemblyVersion.Name.ToLower()))
                                {
                                    pCoreAndDeviceAssemblies.Add(pAssemblyVersion.Name.ToLower(), pAssemblyVersion);
                                }
                            }
                        }
                    }

                    // The InternalVersion is zero. Every assembly that is configured must exist in the eCLR.
                    if (compareVersions(pDeviceProfile.InternalVersion, "0.0.0", 3) == 0)
                    {
                        // In this zero-version branch only names are checked: each expected core
                        // or device assembly must appear in the resource list, whatever its
                        // version or IsNative flag.
                        List<AssemblyVersion> pExpectedAssemblyVersions = new List<AssemblyVersion>(pCoreAndDeviceAssemblies.Values);

                        for (int i = 0; i < pExpectedAssemblyVersions.Count; i++)
                        {
                            AssemblyVersion pExpectedAssemblyVersion = pExpectedAssemblyVersions[i];
                            bool bDefined = false;

                            for (int j = 0; j < m_pCurrentResourceProfile.AssemblyList.Count; j++)
                            {
                                AssemblyVersion pCurrentAssemblyVersion = m_pCurrentResourceProfile.AssemblyList[j];
                                if (pExpectedAssemblyVersion.Name.ToLower() == pCurrentAssemblyVersion.Name.ToLower())
                                {
                                    bDefined = true;
                                    break;
                                }
                            }

                            if (bDefined)
                                continue;

                            String sMessage = String.Format("ERROR: Inconsistent resource settings! The assembly '{0}' is not defined in current resource settings.",
                                                pExpectedAssemblyVersion.Name.ToLower());
                            m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                            bOK = false;

                        }//for

                        // Returns here, so tool versions and unexpected extra resource assemblies
                        // are not checked for a zero-version device profile.
                        return bOK;

                    }// if

                    //-- check core profile version
                    bool bCorePrl = !string.IsNullOrEmpty(pDeviceProfile.CoreProfileVersion) && pCoreProfile != null;
                    // The combined test fails only when the device profile names a core version
                    // that getCoreProfile could not find.
                    bool bNotCorePrl = string.IsNullOrEmpty(pDeviceProfile.CoreProfileVersion) && pCoreProfile == null;
                    if (bCorePrl || bNotCorePrl)
                    {
                        // First direction: each assembly listed in the resource settings must be
                        // found in the device or core profile with the same three-component
                        // version and IsNative flag.
                        for (int i = 0; i < m_pCurrentResourceProfile.AssemblyList.Count; i++)
                        {
                            AssemblyVersion pCurrentAssemblyVersion = m_pCurrentResourceProfile.AssemblyList[i];

                            bool bFound = false;
                            bool bMatches = false;
                            string sFoundVersion = null;
                            // The device list is searched first; a name hit with the wrong version
                            // still sets bFound, so the error below reports a mismatch rather than
                            // an unknown assembly.
                            for (int j = 0; j < pDeviceProfile.AssemblyList.Count; j++)
                            {
                                AssemblyVersion pDeviceAssemblyVersion = pDeviceProfile.AssemblyList[j];
                                if (pCurrentAssemblyVersion.Name.ToLower() == pDeviceAssemblyVersion.Name.ToLower())
                                {
                                    bFound = true;
                                    // sFoundVersion holds the version of the last name hit, so
                                    // when both lists contain the name, the message shows the core
                                    // profile's version.
                                    sFoundVersion = pDeviceAssemblyVersion.Version;

                                    if (compareVersions(pCurrentAssemblyVersion.Version,
                                        pDeviceAssemblyVersion.Version, 3) == 0 &&
                                        pCurrentAssemblyVersion.IsNative == pDeviceAssemblyVersion.IsNative)
                                    {
                                        bMatches = true;
                                        break;
                                    }

                                }//if
                            }//for

                            // The core list is searched only when the device list had no full
                            // match; e.g. resource A 1.0.0 against device A 1.1.0 and core A 1.0.0
                            // still matches through the core.
                            if (!bMatches && pCoreProfile != null)
                            {
                                for (int j = 0; j < pCoreProfile.AssemblyList.Count; j++)
                                {
                                    AssemblyVersion pCoreAssemblyVersion = pCoreProfile.AssemblyList[j];
                                    if (pCurrentAssemblyVersion.Name.ToLower() == pCoreAssemblyVersion.Name.ToLower())
                                    {
                                        bFound = true;
                                        sFoundVersion = pCoreAssemblyVersion.Version;

                                        if (compareVersions(pCurrentAssemblyVersion.Version,
                                            pCoreAssemblyVersion.Version, 3) == 0 &&
                                            pCurrentAssemblyVersion.IsNative == pCoreAssemblyVersion.IsNative)
                                        {
                                            bMatches = true;
                                            break;
                                        }

                                    }//if
                                }//for
                            }//if

                            if (bMatches)
                                continue;

                            // An assembly found only with another version or IsNative flag gets
                            // the version message; a name found nowhere gets the "not defined"
                            // message.
                            if (bFound)
                            {
                                String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the assembly '{0}, version={1}' does not match to the version that is defined in the core/device configuration ('version={2}').",
                                    pCurrentAssemblyVersion.Name.ToLower(),
                                    pCurrentAssemblyVersion.Version, sFoundVersion);

                                m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                            }
                            else
                            {
                                String sMessage = String.Format("ERROR: Inconsistent resource settings! The assembly '{0}' is not defined.",
                                    pCurrentAssemblyVersion.Name.ToLower());

                                m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                            }

                            bOK = false;

                        }//for


                        // Second direction: every expected core or device assembly must appear in
                        // the resource list with the same name, three-component version and
                        // IsNative flag.
                        List<AssemblyVersion> pAssemblyVersions = new List<AssemblyVersion>(pCoreAndDeviceAssemblies.Values);

                        for (int i = 0; i < pAssemblyVersions.Count; i++)
                        {
                            AssemblyVersion pAssemblyVersion = pAssemblyVersions[i];
                            bool bDefined = false;
                            for (int j = 0; j < m_pCurrentResourceProfile.AssemblyList.Count; j++)
                            {
                                AssemblyVersion pAssemblyListItem = m_pCurrentResourceProfile.AssemblyList[j];
                                if (pAssemblyVersion.Name.ToLower() == pAssemblyListItem.Name.ToLower() &&
                                    compareVersions(pAssemblyVersion.Version, pAssemblyListItem.Version, 3) == 0 &&
                                    pAssemblyVersion.IsNative == pAssemblyListItem.IsNative)
                                {
                                    bDefined = true;
                                    break;
                                }

                            }//for

                            if (bDefined)
                                continue;

                            String sMessage = String.Format("ERROR: Inconsistent resource settings! The assembly '{0}' is not defined in current resource settings.",
                                pAssemblyVersion.Name.ToLower());
                            m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                            bOK = false;

                        }//for


                        // CIL generator: the device profile's entry takes priority; the core
                        // profile's entry is used only when the device has none, and having
                        // neither is an error.
                        if (m_pCurrentResourceProfile.CilGeneratorVersion != null)
                        {
                            if (pDeviceProfile.CilGeneratorVersion != null)
                            {
                                if (compareVersions(m_pCurrentResourceProfile.CilGeneratorVersion.Version,
                                    pDeviceProfile.CilGeneratorVersion.Version, 3) != 0)
                                {
                                    String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the CIL generator ('version={0}') does not match to the version that is defined in the device configuration ('version={1}').",
                                        m_pCurrentResourceProfile.CilGeneratorVersion.Version,
                                        pDeviceProfile.CilGeneratorVersion.Version);

                                    m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                                    bOK = false;
                                }
                            }
                            else if (pCoreProfile != null && pCoreProfile.CilGeneratorVersion != null)
                            {
                                if (compareVersions(m_pCurrentResourceProfile.CilGeneratorVersion.Version,
                                    pCoreProfile.CilGeneratorVersion.Version, 3) != 0)
                                {
                                    String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the CIL generator ('version={0}') does not match to the version that is defined in the core configuration ('version={1}').",
                                        m_pCurrentResourceProfile.CilGeneratorVersion.Version,
                                        pCoreProfile.CilGeneratorVersion.Version);

                                    m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                                    bOK = false;
                                }

                            }
                            else
                            {
                                m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! There is no valid configuration for the CIL generator.", ErrorSeverity.Information);
                                bOK = false;
                            }

                        }// if
                        else
                        {
                            m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! There is no valid configuration for the CIL generator.", ErrorSeverity.Information);
                            bOK = false;
                        }



                        // The CIL compiler is compared only with the device profile,
                        // case-insensitively on prefix, processor type and programming model and
                        // on three version components; with no device entry any resource compiler
                        // is accepted.
                        if (m_pCurrentResourceProfile.CilCompilerVersion != null)
                        {
                            if (pDeviceProfile.CilCompilerVersion != null)
                            {
                                if (m_pCurrentResourceProfile.CilCompilerVersion.Prefix.ToLower() != pDeviceProfile.CilCompilerVersion.Prefix.ToLower() ||
                                    m_pCurrentResourceProfile.CilCompilerVersion.ProcessorType.ToLower() != pDeviceProfile.CilCompilerVersion.ProcessorType.ToLower() ||
                                    m_pCurrentResourceProfile.CilCompilerVersion.ProgrammingModel.ToLower() != pDeviceProfile.CilCompilerVersion.ProgrammingModel.ToLower() ||
                                    compareVersions(m_pCurrentResourceProfile.CilCompilerVersion.Version, pDeviceProfile.CilCompilerVersion.Version, 3) != 0)
                                {
                                    String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the CIL compiler ('prefix={0}, proctype={1}, programmingmodel={2}, version={3}') does not match to the version that is defined in the device configuration ('prefix={4}, proctype={5}, programmingmodel={6}, version={7}').",
                                        m_pCurrentResourceProfile.CilCompilerVersion.Prefix.ToLower(),
                                        m_pCurrentResourceProfile.CilCompilerVersion.ProcessorType.ToLower(),
                                        m_pCurrentResourceProfile.CilCompilerVersion.ProgrammingModel.ToLower(),
                                        m_pCurrentResourceProfile.CilCompilerVersion.Version,
                                        pDeviceProfile.CilCompilerVersion.Prefix.ToLower(),
                                        pDeviceProfile.CilCompilerVersion.ProcessorType.ToLower(),
                                        pDeviceProfile.CilCompilerVersion.ProgrammingModel.ToLower(),
                                        pDeviceProfile.CilCompilerVersion.Version
                                        );

                                    m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                                    bOK = false;
                                }
                            }

                        }// if
                        else
                        {
                            m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! There is no valid configuration for the CIL compiler.", ErrorSeverity.Information);

                            bOK = false;
                        }


                        // Meta dump tool follows the generator rule: device entry first, core
                        // entry as fallback, an error when neither or the resource lacks one.
                        if (m_pCurrentResourceProfile.MetaDumpVersion != null)
                        {
                            if (pDeviceProfile.MetaDumpVersion != null)
                            {
                                if (compareVersions(m_pCurrentResourceProfile.MetaDumpVersion.Version, pDeviceProfile.MetaDumpVersion.Version, 3) != 0)
                                {
                                    String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the meta dump tool ('filename={0}, version={1}') does not match to the version that is defined in the device configuration ('filename={2}, version={3}').",
                                        m_pCurrentResourceProfile.MetaDumpVersion.FileName.ToLower(),
                                        m_pCurrentResourceProfile.MetaDumpVersion.Version,
                                        pDeviceProfile.MetaDumpVersion.FileName.ToLower(),
                                        pDeviceProfile.MetaDumpVersion.Version);

                                    m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                                    bOK = false;
                                }
                            }
                            else if (pCoreProfile != null && pCoreProfile.MetaDumpVersion != null)
                            {
                                if (compareVersions(m_pCurrentResourceProfile.MetaDumpVersion.Version, pCoreProfile.MetaDumpVersion.Version, 3) != 0)
                                {
                                    String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the meta dump tool ('filename={0}, version={1}') does not match to the version that is defined in the core configuration ('filename={2}, version={3}').",
                                                m_pCurrentResourceProfile.MetaDumpVersion.FileName.ToLower(),
                                                m_pCurrentResourceProfile.MetaDumpVersion.Version,
                                                pCoreProfile.MetaDumpVersion.FileName.ToLower(),
                                                pCoreProfile.MetaDumpVersion.Version);

                                    m_pErrorLogger.AddMessage(sMessage);
                                    bOK = false;
                                }
                            }
                            else
                            {
                                m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! There is no valid configuration for the meta dump tool.", ErrorSeverity.Information);
                                bOK = false;
                            }

                        }// if
                        else
                        {
                            m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! There is no valid configuration for the meta dump tool.", ErrorSeverity.Information);
                            bOK = false;
                        }



                        // Image builder uses the same order: device entry, then core entry, and an
                        // error when no version is configured on either side.
                        if (m_pCurrentResourceProfile.ImageBuilderVersion != null)
                        {
                            if (pDeviceProfile.ImageBuilderVersion != null)
                            {
                                if (compareVersions(m_pCurrentResourceProfile.ImageBuilderVersion.Version, pDeviceProfile.ImageBuilderVersion.Version, 3) != 0)
                                {
                                    String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the image builder tool ('filename={0}, version={1}') does not match to the version that is defined in the device configuration ('filename={2}, version={3}').",
                                        m_pCurrentResourceProfile.ImageBuilderVersion.FileName.ToLower(),
                                        m_pCurrentResourceProfile.ImageBuilderVersion.Version,
                                        pDeviceProfile.ImageBuilderVersion.FileName.ToLower(),
                                        pDeviceProfile.ImageBuilderVersion.Version);

                                    m_pErrorLogger.AddMessage(sMessage, ErrorSeverity.Information);
                                    bOK = false;
                                }
                            }
                            else if (pCoreProfile != null && pCoreProfile.ImageBuilderVersion != null)
                            {
                                if (compareVersions(m_pCurrentResourceProfile.ImageBuilderVersion.Version, pCoreProfile.ImageBuilderVersion.Version, 3) != 0)
                                {
                                    String sMessage = String.Format("ERROR: Inconsistent resource settings! The version of the image builder tool ('filename={0}, version={1}') does not match to the version that is defined in the core configuration ('filename={2}, version={3}').",
                                            m_pCurrentResourceProfile.ImageBuilderVersion.FileName.ToLower(),
                                            m_pCurrentResourceProfile.ImageBuilderVersion.Version,
                                            pCoreProfile.ImageBuilderVersion.FileName.ToLower(),
                                            pCoreProfile.ImageBuilderVersion.Version);

                                    m_pErrorLogger.AddMessage(sMessage);
                                    bOK = false;
                                }
                            }
                            else
                            {
                                m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! There is no valid configuration for the image builder tool.", ErrorSeverity.Information);
                                bOK = false;
                            }

                        }// if
                        else
                        {
                            m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! There is no valid configuration for the image builder tool.", ErrorSeverity.Information);
                            bOK = false;
                        }

                    }
                    else
                    {
                        // Reached when the device profile names a core version that does not
                        // exist, so none of the assembly or tool checks ran.
                        m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! The implied core profile does not exist.");
                        bOK = false;
                    }
                }
                else
                {
                    // The resource's DeviceProfileVersion matched no loaded device profile, so
                    // nothing else was checked.
                    m_pErrorLogger.AddMessage("ERROR: Inconsistent resource settings! The device profile does not exist.");

                    bOK = false;
                }
            }

            return bOK;
        }

        
        #endregion
    }
}
