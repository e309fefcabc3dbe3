using System;
using System.Collections.Generic;

namespace Syritia.Eclr
{
    // -------------------------------------------------------------------
    // CLASS: RemoteDebugIfWrapper
    // 
    // DESCRIPTION: Implements remote debug interface for dotnet components
    // -------------------------------------------------------------------
    public partial class RemoteDebugIfWrapper : IDisposable
    {
        // -------------------------------------------------------------------
        // MEMBERS
        // -------------------------------------------------------------------
        private unsafe COnlRemoteDebugIf* m_pOnlRemoteDebugIf = null;
        // Dictionary for all forced variables
        private Dictionary<string, ForceListEntry> m_pForcedVariableList;
        // List for all data blocks, which are *not* ApplicationObjects.
        private CUtlDataInstanceList     m_pDataInstanceList;
        /// <summary>
        /// Set once by Dispose. Every public getter checks it and throws ObjectDisposedException
        /// afterwards.
        /// </summary>
        private bool                     m_bDisposed;

        // -------------------------------------------------------------------
        private struct ForceListEntry
        {
            public string sVariableName;
            public string sInstancePath;
            public string sAddress;
        }

        // -------------------------------------------------------------------
        // Class  RemoteDebugIfWrapper
        // Method Dispose
        // 
        // Description: Standard Dispose.
        // -------------------------------------------------------------------
        public virtual void Dispose()
        {
            // Dispose can be called more than once, and only the first call has any effect.
            if (m_bDisposed == false)
            { 
                // Clear the list for variable instances
                if (m_pDataInstanceList != null)
                    m_pDataInstanceList = null;

                m_bDisposed = true;
                // Finalization is suppressed, so no finalizer runs after an explicit Dispose.
                GC.SuppressFinalize(this);
            }
        }

        // -------------------------------------------------------------------
        // Class  RemoteDebugIfWrapper
        // Method GetVariableName
        // 
        // Description: Returns the variable name for given variable
        // 
        // Parameters: IN:  Variable path.
        //                         
        // Return value: Variable name.
        // -------------------------------------------------------------------
        public string GetVariableName( string sDotNetPath )
        {
            // A disposed wrapper throws here, before the cache is touched.
            if (m_bDisposed)
                throw new ObjectDisposedException(null);

            string sVariableName = string.Empty;

            // A null or empty path returns an empty string without any lookup.
            if ( string.IsNullOrEmpty(sDotNetPath) == false )
            {
                // Is the data already cached?
                if (false == m_pForcedVariableList.ContainsKey(sDotNetPath))
                {
                    // No, read variable
                    ForceListEntry  pEntry = new ForceListEntry();

                    // Only successful lookups are cached. A failed lookup caches nothing and is
                    // retried on the next call, returning an empty string.
                    if ( getListEntry(sDotNetPath, ref pEntry) == true )
                    {
                        // Add it to the list of forced variables
                        m_pForcedVariableList.Add(sDotNetPath, pEntry);
                        sVariableName = pEntry.sVariableName;
                    }
                }
                else
                {
                    ForceListEntry  pEntry = m_pForcedVariableList[sDotNetPath];
                    sVariableName = pEntry.sVariableName;
                }
            }

            return sVariableName;
        }

        // -------------------------------------------------------------------
        // Class  RemoteDebugIfWrapper
        // Method GetInstancePath
        // 
        // Description: Returns type related Instance path
        // 
        // Parameters: IN:  Variable path.
        //                         
        // Return value: Instance path.
        // -------------------------------------------------------------------
        public string GetInstancePath( string sDotNetPath )
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(null);

            // A null or empty path, or a failed lookup, both give an empty string.
            string sInstancePath = string.Empty;

            if ( string.IsNullOrEmpty(sDotNetPath) == false )
            {
                // Is the data already cached?
                if (false == m_pForcedVariableList.ContainsKey(sDotNetPath))
                {                    // No, read variable
                    ForceListEntry  pEntry = new ForceListEntry();

                    // On success the whole entry is cached, so later calls to GetVariableName and
                    // GetAddress for the same path reuse it.
                    if ( getListEntry(sDotNetPath, ref pEntry) == true )
                    {
                        // Add it to the list of forced variables
                        m_pForcedVariableList.Add(sDotNetPath, pEntry);
                        sInstancePath = pEntry.sInstancePath;
                    }
                }
                else
                {
                    ForceListEntry  pEntry = m_pForcedVariableList[sDotNetPath];
                    sInstancePath = pEntry.sInstancePath;
                }
            }

            return sInstancePath;
        }

        // -------------------------------------------------------------------
        // Class  RemoteDebugIfWrapper
        // Method GetAddress
        // 
        // Description: Returns address for given variable
        // 
        // Parameters: IN:  Variable path.
        //                         
        // Return value: Address.
        // -------------------------------------------------------------------
        public string GetAddress( string sDotNetPath )
        {
            if (m_bDisposed)
                throw new ObjectDisposedException(null);

            // A null or empty path, or a failed lookup, both give an empty string.
            string sAddress = string.Empty;

            if ( string.IsNullOrEmpty(sDotNetPath) == false )
            {
                // Is the data already cached?
                if (false == m_pForcedVariableList.ContainsKey(sDotNetPath))
                {
                    // No, read variable
                    ForceListEntry  pEntry = new ForceListEntry();

                    // The cache is shared with the name and instance-path getters, so any one of
                    // them fills it for the others.
                    if ( getListEntry(sDotNetPath, ref pEntry) == true )
                    {
                        // Add it to the list of forced variables
                        m_pForcedVariableList.Add(sDotNetPath, pEntry);
                        sAddress = pEntry.sAddress;
                    }
                }
                else
                {
                    ForceListEntry  pEntry = m_pForcedVariableList[sDotNetPath];
                    sAddress = pEntry.sAddress;
                }
            }

            return sAddress;
        }

        // -------------------------------------------------------------------
        // Class  RemoteDebugIfWrapper
        // Method collectVarNameItems
        // 
        // Description: Fills the given string list with the variable items
        // -------------------------------------------------------------------
        private int collectVarNameItems( String sVariableName, List<String> pItemList )
        {
            int           iCurrentIdx;
            int           iIndexCounter;
            // Stays -1 when the name is empty, the list is null, or the name has no '[' or '.'. In
            // those cases nothing is added to the list.
            int           iIndexLast = -1;

            if ( String.IsNullOrEmpty(sVariableName) == false    &&
                 pItemList != null )
            {
                // Both '[' and '.' mark the end of a path item.
                iCurrentIdx = sVariableName.IndexOfAny(new char[2] { '[', '.' });

                if (iCurrentIdx != -1)
                {
                    for( iIndexCounter = 0; iCurrentIdx != -1; iCurrentIdx = sVariableName.IndexOfAny(new char[2] { '[', '.' }, iIndexLast) )
                    {
                        // Each item is trimmed of spaces and then of ']' and '\0'. For example,
                        // "a[3].b" gives "a", "3" and "b".
                        String sName = sVariableName.Substring(iIndexCounter, iCurrentIdx - iIndexCounter).Trim().Trim(new char[]{']','\0'});
                        pItemList.Add(sName);

                        // The next search starts one past the separator, and the next item begins
                        // there.
                        iIndexLast = iCurrentIdx + 1;
                        iIndexCounter = iIndexLast;
                    }

                    // The text after the last separator becomes the final item.
                    String sLastName = sVariableName.Substring(iIndexCounter).Trim().Trim(new char[]{']','\0'});
                    pItemList.Add(sLastName);

                    // On success the return value is the total count of items in the list,
                    // including any entries it held before.
                    iIndexLast = pItemList.Count;
                }
            }

            return iIndexLast;
        }
    }
}
