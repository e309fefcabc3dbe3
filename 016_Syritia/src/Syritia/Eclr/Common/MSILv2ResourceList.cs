/*
 * Keeps a two-level lookup of resource records, keyed first by lowercased configuration name and
 * then by lowercased resource name, so every lookup ignores case while each stored record keeps
 * the casing it was added with. Add creates the inner map for a configuration on demand and throws
 * on a duplicate. Remove does nothing when the resource is absent. GetResourceInfo asks
 * ExistsResourceInfo first and returns null instead of throwing for an unknown pair.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Syritia.Eclr.Common
{
    /// <summary>
    /// One resource record; both names keep the casing passed to Add, not the lowercased form used
    /// as keys.
    /// </summary>
    public class T_ResourceInfo
    {
        public string sConfigurationName;
        public string sResourceName;
        public string sPathOfFiles;
    }

    public class MSILv2ResourceList
    {
        /// <summary>
        /// Outer key is the lowercased configuration name, inner key the lowercased resource name;
        /// both levels are built only by Add and Remove.
        /// </summary>
        private Dictionary<string, Dictionary<string, T_ResourceInfo>> m_pResourceInfos;

        public MSILv2ResourceList()
        {
            m_pResourceInfos = new Dictionary<string, Dictionary<string, T_ResourceInfo>>(); 
        }

        /// <summary>
        /// The result is marshaled as a one-byte boolean for callers outside managed code.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ExistsResourceInfo(string sConfigurationName, string sResourceName)
        {
            // Lowercasing matches the keys Add stores, so "Conf1"/"Res" and "CONF1"/"res" find the
            // same entry; a null name throws NullReferenceException here.
            string sConfigurationNameLc = sConfigurationName.ToLower();
            string sResourceNameLc = sResourceName.ToLower();

            // The configuration is checked first because indexing a missing key would throw
            // KeyNotFoundException.
            if (m_pResourceInfos.ContainsKey(sConfigurationNameLc))
            {
                return (m_pResourceInfos[sConfigurationNameLc].ContainsKey(sResourceNameLc));
            }
            else
            {
                return false;
            }
        }

        public void Add(string sConfigurationName, string sResourceName, string sPathOfFiles)
        {
            T_ResourceInfo pResourceInfo;
            string sConfigurationNameLc = sConfigurationName.ToLower();
            Dictionary<string, T_ResourceInfo> pResources;
            string sResourceNameLc = sResourceName.ToLower();

            // The first resource added to a configuration creates that configuration's inner map.
            if (!(m_pResourceInfos.ContainsKey(sConfigurationNameLc)))
            {
                Dictionary<string, T_ResourceInfo> pResources1 = new Dictionary<string, T_ResourceInfo>();
                m_pResourceInfos.Add(sConfigurationNameLc, pResources1);
            }

            pResources = m_pResourceInfos[sConfigurationNameLc];

            if (!(pResources.ContainsKey(sResourceNameLc)))
            {
                pResourceInfo = new T_ResourceInfo();
                pResourceInfo.sConfigurationName = sConfigurationName;
                pResourceInfo.sResourceName = sResourceName;
                pResourceInfo.sPathOfFiles = sPathOfFiles;

                pResources.Add(sResourceNameLc, pResourceInfo);
            }
            else
            {
                // Duplicates are judged case-insensitively, so adding "RES" after "Res" in the
                // same configuration throws ArgumentException and leaves the existing record
                // unchanged.
                throw new ArgumentException(string.Format("There exists already the resource Info for " 
                                            + "the configuration '{0}' / resource '{1}'!", sConfigurationName, sResourceName));
            }
        }

        public void Remove(string sConfigurationName, string sResourceName)
        {
            string sConfigurationNameLc = sConfigurationName.ToLower();
            Dictionary<string, T_ResourceInfo> pResources;
            string sResourceNameLc = sResourceName.ToLower();

            if (!(m_pResourceInfos.ContainsKey(sConfigurationNameLc)))
            {
                Dictionary<string, T_ResourceInfo> pResources1 = new Dictionary<string, T_ResourceInfo>();
                m_pResourceInfos.Add(sConfigurationNameLc, pResources1);
            }

            pResources = m_pResourceInfos[sConfigurationNameLc];

            // Removing a resource that is not present is a silent no-op.
            if (pResources.ContainsKey(sResourceNameLc))
            {
                pResources.Remove(sResourceNameLc);
            }
        }

        public T_ResourceInfo GetResourceInfo(string sConfigurationName, string sResourceName)
        {
            T_ResourceInfo pResourceInfo = null;

            // The existence check guards the double index below; an unknown pair yields null.
            if (ExistsResourceInfo(sConfigurationName, sResourceName))
            {
                pResourceInfo = m_pResourceInfos[sConfigurationName.ToLower()][sResourceName.ToLower()];
            }

            return pResourceInfo;
        }
    }
}
