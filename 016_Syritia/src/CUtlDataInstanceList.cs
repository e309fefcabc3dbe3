/*
 * CUtlDataInstance is one node in a tree of data instances. Each node holds a level, type and name
 * strings, data and code instance numbers, a variable handle and a task name, plus links to its
 * parent and children. CUtlDataInstanceList keeps a flat list of such nodes. It finds a node by
 * data instance number or by position, or collects every node that shares a code instance number.
 * It also holds a default task name copied from a native string.
 */
using System;
using System.Collections.Generic;

// Storing the dynamic structure of the application for vmp applications.

public class CUtlDataInstance
{
    /// <summary>
    /// Null for a root node; Init sets it and GetParent returns it unchanged.
    /// </summary>
    private CUtlDataInstance m_pParent;
    private uint m_ulLevel; 
    private string m_sPouType;
    private uint m_ulDataInstanceNum;
    private uint m_ulCodeInstanceNum;
    private uint m_ulVarHandle;
    private string m_sPouInstanceName;
    private string m_sPouTypeName;
    private string m_sTaskName;
    /// <summary>
    /// Grows through the children's Init calls, not through this node's own Init.
    /// </summary>
    private List<CUtlDataInstance> m_pChildren;

    /// <summary>
    /// Copies every argument into the fields. When pParent is not null, it appends this node to the
    /// parent's child list, so calling it twice with the same parent adds the node twice. Always
    /// returns 0.
    /// </summary>
    public int Init(CUtlDataInstance pParent, uint ulLevel, string sPouType,
                                uint ulDataInstanceNum, uint ulCodeInstanceNum, uint ulVarHandle,
                                string sPouInstanceName, string sPouTypeName, string sTaskName)
    {
        m_pParent               = pParent;
        m_ulLevel               = ulLevel;
        m_sPouType              = sPouType;
        m_ulDataInstanceNum     = ulDataInstanceNum;
        m_ulCodeInstanceNum     = ulCodeInstanceNum;
        m_ulVarHandle           = ulVarHandle;
        m_sPouInstanceName      = sPouInstanceName;
        m_sPouTypeName          = sPouTypeName;
        m_sTaskName             = sTaskName;

        if (pParent != null)
        {
            pParent.m_pChildren.Add(this);        
        }

        return 0;
    }

    public CUtlDataInstance GetParent()
    {
        return m_pParent;
    }

    public uint GetLevel()
    {
        return m_ulLevel;
    }
    public string GetPouType()
    {
        return m_sPouType;
    }
    public uint GetDataInstanceNum()
    {
        return m_ulDataInstanceNum;
    }
    public uint GetCodeInstanceNum()
    {
        return m_ulCodeInstanceNum;
    }
    public string GetInstName()
    {
        return m_sPouInstanceName;
    }
    public string GetTypeName()
    {
        return m_sPouTypeName;
    }
    public string GetTaskName()
    {
        return m_sTaskName;
    }

    /// <summary>
    /// Returns the node's own list, not a copy, so changes the caller makes show up in the tree.
    /// </summary>
    public List<CUtlDataInstance> GetChildren()
    {
        return m_pChildren;
    }
}

public class CUtlDataInstanceList
{
    /// <summary>
    /// The lookup methods search this list in order, and GetDataInstanceByIndex uses its positions.
    /// </summary>
    private List<CUtlDataInstance> m_zListOfDataInstances;
    private List<uint> m_zListOfProgInstNum;
    private List<uint> m_zListOfFunctInstNum;
    private string m_sDefaultTaskName;
    private bool m_bInitialized;
    private int bExistFunctInstFile;

    public CUtlDataInstanceList()
    {
        m_bInitialized          = false;
        bExistFunctInstFile     = 0;
        m_zListOfDataInstances  = new List<CUtlDataInstance>();
        m_zListOfProgInstNum    = new List<uint>();
        m_zListOfFunctInstNum   = new List<uint>();
    }

    public bool IsInitialized()
    {
        return m_bInitialized;
    }

    /// <summary>
    /// Linear search that returns the first node with a matching data instance number, or null if
    /// none matches. When numbers repeat, later nodes are never returned.
    /// </summary>
    public CUtlDataInstance GetDataInstanceByNum(uint ulDataInstanceNum)
    {
        CUtlDataInstance pFound = null;

        foreach (CUtlDataInstance pDataInstance in m_zListOfDataInstances)
        {
            if (pDataInstance.GetDataInstanceNum() == ulDataInstanceNum)
            {
                pFound = pDataInstance;
                break;
            }
        }

        return pFound;
    }

    public CUtlDataInstance GetDataInstanceByIndex(uint ulIndex)
    {
        CUtlDataInstance pDataInstance = null;

        // The bounds check comes first, so the cast to int cannot overflow, and an index at or
        // past Count returns null.
        if (ulIndex < m_zListOfDataInstances.Count)
        {
            pDataInstance = m_zListOfDataInstances[(int)ulIndex];
        }

        return pDataInstance;
    }

    /// <summary>
    /// Appends every node whose code instance number matches to the caller's list without clearing
    /// it first. It always returns 0, so the caller sees an empty result only because the list did
    /// not grow.
    /// </summary>
    public int GetDataInstanceByCodeInstanceNum(List<CUtlDataInstance> zListOfDataInstances, uint ulCodeInstanceNum)
    {
        foreach (CUtlDataInstance pDataInstance in m_zListOfDataInstances)
        {
            if (pDataInstance.GetCodeInstanceNum() == ulCodeInstanceNum)
            {
                zListOfDataInstances.Add(pDataInstance);
            }
        }

        return 0;
    }

    /// <summary>
    /// Copies the characters at the pointer Module1.fdi returns into a new managed string,
    /// replacing any earlier default. Always returns 0.
    /// </summary>
    public unsafe int AddDefaultTaskName(NativeString* sTaskName)
    {
        m_sDefaultTaskName = new string(Module1.fdi((StringPointer*)sTaskName));
        return 0;
    }

    public uint GetNumOfDataInstances()
    {
        return (uint)m_zListOfDataInstances.Count;
    }
}
