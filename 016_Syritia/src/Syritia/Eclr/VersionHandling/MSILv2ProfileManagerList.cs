/*
 * Keeps MSILv2ProfileManager instances in a two-level table keyed first by configuration name and
 * then by resource name, with both keys lowercased so lookups ignore case. Add fills the table and
 * rejects a second manager for the same pair, Remove drops one entry, and ExistsProfileManager and
 * GetProfileManager look up a single pair. The two process-type queries instead scan every entry
 * of every configuration and compare the lowercased result of GetProcType. A null name or process
 * type argument causes a NullReferenceException at the first ToLower call.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Eclr.VersionHandling
{
    // -------------------------------------------------------------------
    // CLASS: MSILv2ProfileManagerList
    // -------------------------------------------------------------------
    public class MSILv2ProfileManagerList
    {
        #region Constructor


        // -------------------------------------------------------------------
        // CONSTRUCTOR: MSILv2ProfileManagerList
        // -------------------------------------------------------------------
        public MSILv2ProfileManagerList( )
        {
            // Created here so every method can use the table without null checks; it starts empty,
            // so the scans return false or an empty array until something is added.
            m_pProfileManagerTable = new Dictionary<string, Dictionary<string, MSILv2ProfileManager>>();
        }

        #endregion Constructor

        #region Public methods


        // -------------------------------------------------------------------
        // PARAM:  IN/OUT: -
        // RETURN: true, if the proccess type exists.
        //
        // METHOD: ExistsProfileManagerForProcType
        // -------------------------------------------------------------------
        public bool        ExistsProfileManagerForProcType( String sProcType )
        {
            // Lowercased once so each entry's process type is compared the same way, e.g. 'ABC'
            // matches a manager reporting 'abc'.
            String               sLocProcType  = sProcType.ToLower();

            foreach (KeyValuePair<String, Dictionary<String, MSILv2ProfileManager>>   pProfilesForConfigs  in m_pProfileManagerTable)
            {
                foreach (KeyValuePair<String, MSILv2ProfileManager>  pProfileManagerEntry  in pProfilesForConfigs.Value)
                {
                    // Returns on the first match; when nothing matches, every entry of every
                    // configuration is visited.
                    if (pProfileManagerEntry.Value.GetProcType().ToLower() == sLocProcType)
                        return true;
                }
            }

            return false;
        }


        // -------------------------------------------------------------------
        // PARAM:  IN/OUT: -
        // RETURN: True, if such a profile manager has be already added.
        //
        // METHOD: ExistsProfileManager
        // -------------------------------------------------------------------
        public bool        ExistsProfileManager( String sConfigurationName, String sResourceName )
        {
            String               sLocConfigName    = sConfigurationName.ToLower();
            String               sLocResourceName  = sResourceName.ToLower();

            // An unknown configuration yields false without touching the inner table.
            if (m_pProfileManagerTable.ContainsKey(sLocConfigName) == true)
                return  m_pProfileManagerTable[sLocConfigName].ContainsKey(sLocResourceName);

            return false;
        }


        // -------------------------------------------------------------------
        // PARAM:  IN/OUT: -
        // RETURN: -
        //
        // METHOD: Add
        // -------------------------------------------------------------------
        public void        Add( String sConfigurationName, String sResourceName, MSILv2ProfileManager pProfileManager )
        {
            // Keys are stored lowercased: adding ('Cfg', 'Res') stores under 'cfg'/'res', and a
            // later Add of ('CFG', 'res') reaches the duplicate branch.
            String               sLocConfigName    = sConfigurationName.ToLower();
            Dictionary<String, MSILv2ProfileManager>  pProfileManagerTable;
            String               sLocResourceName  = sResourceName.ToLower();

            // If the configuration is not included yet, add it
            if (false == m_pProfileManagerTable.ContainsKey(sLocConfigName))
            {
                pProfileManagerTable = new Dictionary<string, MSILv2ProfileManager>();
                m_pProfileManagerTable.Add(sLocConfigName, pProfileManagerTable);
            }

            // Re-read from the outer table so the same path serves both a newly created and an
            // existing configuration.
            pProfileManagerTable = m_pProfileManagerTable[sLocConfigName];

            // The exception message shows the names as passed, not their lowercased keys, and the
            // existing manager is left in place when it is thrown.
            if (false == pProfileManagerTable.ContainsKey(sLocResourceName))
                pProfileManagerTable.Add(sLocResourceName, pProfileManager);
            else
                throw new ArgumentException(
                    String.Format(
                        "There exists already a profile manager for " +
                        "the configuration '{0}' / resource '{1}'!",
                        sConfigurationName, sResourceName
                    )
                );
        }


        // -------------------------------------------------------------------
        // PARAM:  IN/OUT: -
        // RETURN: -
        //
        // METHOD: Remove
        // -------------------------------------------------------------------
        public void        Remove( String sConfigurationName, String sResourceName )
        {
            String               sLocConfigName    =  sConfigurationName.ToLower();
            Dictionary<String, MSILv2ProfileManager>  pProfileManagerTable;
            String               sLocResourceName  =  sResourceName.ToLower();

            // If the configuration is not included yet, add it
            if (false == m_pProfileManagerTable.ContainsKey(sLocConfigName))
            {
                // Removing from an unknown configuration still leaves an empty inner table under
                // that name, for which ExistsProfileManager then reports false for every resource.
                pProfileManagerTable = new Dictionary<string, MSILv2ProfileManager>();
                m_pProfileManagerTable.Add(sLocConfigName, pProfileManagerTable);
            }

            pProfileManagerTable = m_pProfileManagerTable[sLocConfigName];

            // A missing resource is ignored, and the inner table stays even after its last entry
            // is removed.
            if (pProfileManagerTable.ContainsKey(sLocResourceName) == true)
                pProfileManagerTable.Remove(sLocResourceName);
        }


        // -------------------------------------------------------------------
        // PARAM:  IN/OUT: -
        // RETURN: The profile manager for this config / resource
        //
        // METHOD: GetProfileManager
        // -------------------------------------------------------------------
        public MSILv2ProfileManager GetProfileManager( String sConfigurationName, String sResourceName )
        {
            MSILv2ProfileManager pProfileManager = null;

            // Going through ExistsProfileManager ensures both keys are present before the indexers
            // run, which would otherwise throw KeyNotFoundException; on a miss the method returns
            // null.
            if (ExistsProfileManager(sConfigurationName, sResourceName) == true)
                pProfileManager = m_pProfileManagerTable[sConfigurationName.ToLower()][sResourceName.ToLower()];

            return pProfileManager;
        }


        // -------------------------------------------------------------------
        // PARAM:  IN/OUT: -
        // RETURN: The profile manager instances for a process type
        //
        // METHOD: GetProfileManagersForProcType
        // -------------------------------------------------------------------
        public MSILv2ProfileManager[]  GetProfileManagersForProcType( String sProcType )
        {
            MSILv2ProfileManager             pPmProc;
            List<MSILv2ProfileManager>       pPmList   = new List<MSILv2ProfileManager>();
            // Lowercased to match the comparison used in ExistsProfileManagerForProcType.
            String                    sLocProcType   =  sProcType.ToLower();

            foreach (KeyValuePair<String, Dictionary<String, MSILv2ProfileManager>>   pProfilesForConfigs  in m_pProfileManagerTable)
            {
                foreach (KeyValuePair<String, MSILv2ProfileManager>  pProfileManagerEntry  in pProfilesForConfigs.Value)
                {
                    pPmProc = pProfileManagerEntry.Value;

                    // Unlike the existence check, this collects every match instead of stopping at
                    // the first.
                    if (pPmProc.GetProcType().ToLower() == sLocProcType)
                        pPmList.Add(pPmProc);
                }
            }

            // The array order follows dictionary enumeration order, and it is empty rather than
            // null when nothing matches.
            return pPmList.ToArray();
        }


        #endregion Public methods

        #region Data structures


        // -------------------------------------------------------------------
        // MEMBERS
        // -------------------------------------------------------------------
        private Dictionary<String, Dictionary<String, MSILv2ProfileManager>>       m_pProfileManagerTable;


        #endregion Data structures
    }
}
