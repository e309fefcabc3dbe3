using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using GSDI = Interpreter.Gsd;
/*! \file Module.cs
 * \brief Device.Module class provides access to GSD process data.
 */
namespace PnConfigLib.Gsd.Interpreter.Common
{
   /// <summary>
   /// The <code>{b21789c0-9d26-11d4-92f7-0080c799fd0e}</code> module class provides access to module process data.
   /// </summary>
   public class Module : ModuleObject, GSDI.IModule, GSDI.IModule2, GSDI.IModule3, GSDI.IModule4, GSDI.ICompatibility
      {
      /// <summary>
      /// Fill leaves each of these lists null when the hash has no entry for it, and the array
      /// getters then return null rather than an empty array.
      /// </summary>
      ArrayList m_VirtualSubmodules;                      // (i) 0.n [array of VirtualSubmoduleObject] Object [access: r]
      ArrayList m_SystemDefinedSubmodulesArrayList;       // (i) 0.n [array of IDispatch]   Array of system defined submodules supported by this module [access: r]
      ArrayList m_Subslots;                               // (i) 0.n - Object [Access: r]
      string    m_RequiredSchemaVersion;


      List<uint>              m_PhysicalSubslots;
      ArrayList               m_PhysicalSubmodules;

      SortedList              m_SubmodulePlugDataDictionary;
      SortedList              m_SubmoduleQuickFinder;

      public Module () : base()
         {
         m_RequiredSchemaVersion = String.Empty;
         }


      /// <summary>
      /// Retrieves a collection of <see cref="VirtualSubmoduleObject"/> defined for the module in the GSDML device description.
      /// </summary>
      public virtual System.Array VirtualSubmodules
         {
         get
            {
            // ToArray copies the list, so a caller changing the returned array does not change the
            // module.
            return ((m_VirtualSubmodules == null) ? null : m_VirtualSubmodules.ToArray());
            }
         }

      /// <summary>
      /// Physical submodules belonging to this module. Do not confuse with virtual
      /// submodules which are not provided by this interface.
      /// </summary>
      /// <example>
      /// Multiple instances of the DigIn8DO8 example submodule which is available on the DX-500.
      /// </example>
      public virtual System.Array PhysicalSubmodules { get { return ((m_PhysicalSubmodules == null) ? null : m_PhysicalSubmodules.ToArray()); } }

      /// <summary>
      /// Retrieves a collection of <see cref="SystemDefinedSubmoduleObject"/>. 
      /// These are the system defined submodules supported for the module in the GSDML device description.
      /// </summary>
      public virtual System.Array SystemDefinedSubmodulesArray
         {
         get { return ((m_SystemDefinedSubmodulesArrayList == null) ? null : m_SystemDefinedSubmodulesArrayList.ToArray()); } 
         }

      /// <summary>
      /// Retrieves a collection of Subslots. 
      /// These are the Subslots configured for the given device in the GSDML device description.
      /// </summary>
      public virtual System.Array Subslots
         {
         get { return ((m_Subslots == null) ? null : m_Subslots.ToArray()); } 
         }

      /// <summary>
      /// Retrieves a collection of physical Subslots. 
      /// These are all physical Subslots configured for the given module in the GSD.
      /// </summary>
      public virtual System.Array PhysicalSubslots
         {
         // The uints are boxed through an ArrayList so the result is an object array like the
         // other collection getters.
         get { return ((m_PhysicalSubslots == null) ? null : new ArrayList(m_PhysicalSubslots).ToArray()); }
         }


      /// <summary>
      /// Returns the plug data belonging to the module. Submodules plugged at this module
      /// may point to these plug data instances.
      /// SubmodulePlugData currently only available for PROFINET™ IO. For existing PA Profiles without
      /// explicit plug data, submodules are combined to a combined plug model.
      /// </summary>
      public virtual IDictionary SubmodulePlugDataDictionary { get { return m_SubmodulePlugDataDictionary; } }

      
      /// <summary>
      /// Whether the module provides a specific system defined submodule. 
      /// </summary>
      /// <param name="lType"></param>
      /// <returns></returns>
      public virtual bool HasSystemDefinedSubmodules (GSDI.SystemDefinedSubmoduleTypes lType)
         {
         if (this.SystemDefinedSubmodulesArray == null)
                return false;

         foreach (SystemDefinedSubmoduleObject item in this.SystemDefinedSubmodulesArray)
            switch (lType)
               {
               case GSDI.SystemDefinedSubmoduleTypes.GSDAll: return true;
               case GSDI.SystemDefinedSubmoduleTypes.GSDPort: if (item is PortSubmodule) return true; break;

               default: if (item is PortSubmodule) return true; break;
               }

         return false;
         }


      /// <summary>
      /// Retrieves all or specific (depending on selected type) system defined submodules supported by the module.
      /// </summary>
      public virtual System.Array GetSystemDefinedSubmodules (GSDI.SystemDefinedSubmoduleTypes lType)
         {
         ArrayList list = null;

         if (this.SystemDefinedSubmodulesArray == null)
                return null;

         // GSDAll returns the full copied array without filtering.
         if (lType == GSDI.SystemDefinedSubmoduleTypes.GSDAll)
                return this.SystemDefinedSubmodulesArray;

         list = new ArrayList();

         foreach (SystemDefinedSubmoduleObject item in this.SystemDefinedSubmodulesArray)
            {
            switch (lType)
               {
               case GSDI.SystemDefinedSubmoduleTypes.GSDPort: { if (item is PortSubmodule) list.Add(item); break; }
               }
            }

         // Returns null instead of an empty array when nothing matches, the same as the getters do
         // for absent data.
         return ((list.Count == 0) ? null : list.ToArray());
         }


      /// <summary>
      /// Module based on SubmodulePlugDataModel only.
      /// </summary>
      /// <param name="bstrModuleGsdID"></param>
      /// <returns></returns>
      public virtual ModulePlugData GetSubmodulePlugData(string bstrModuleGsdID)
         {
         // The ID is looked up with its whitespace collapsed, so an ID given with extra spaces
         // finds the same entry.
         string normalizedModuleGsdID = Help.CollapseWhitespace(bstrModuleGsdID);

         if (m_SubmodulePlugDataDictionary != null)
            {
            if (m_SubmodulePlugDataDictionary.ContainsKey (normalizedModuleGsdID))
                     return (m_SubmodulePlugDataDictionary [normalizedModuleGsdID] as ModulePlugData);
            }

         return null;
         }

     
      /// <summary>
      /// Populate object members.
      /// </summary>
      internal override bool Fill(Hashtable hash)
         {
         bool ok = true;

         if (hash == null)
                throw new FillException ("The input hashtable parameter must not be 'null'!");

         Help.FillArrayListVariable(hash, "VirtualSubmodules", ref m_VirtualSubmodules);

         Help.FillArrayListVariable(hash, "SystemDefinedSubmodules", ref m_SystemDefinedSubmodulesArrayList);

         Help.FillArrayListVariable(hash, "Subslots", ref m_Subslots);

         Help.FillStringVariable(hash, "RequiredSchemaVersion", ref m_RequiredSchemaVersion);
         
         Help.FillUintListVariable(hash, "PhysicalSubslots", ref m_PhysicalSubslots);
         Help.FillArrayListVariable(hash, "Submodules", ref m_PhysicalSubmodules);

         Help.FillSortedListVariable(hash, "SubmodulePlugData", ref m_SubmodulePlugDataDictionary);

         if (m_PhysicalSubmodules != null)
            {
            // Each physical submodule is keyed by its GsdID. SortedList.Add throws on a duplicate
            // or null key, so two submodules with the same GsdID make Fill fail.
            foreach (ModuleObject module in m_PhysicalSubmodules)
               {
               if (m_SubmoduleQuickFinder == null)
                        m_SubmoduleQuickFinder = new SortedList ();

               m_SubmoduleQuickFinder.Add (module.GsdID, module);
               }


            if (m_SubmoduleQuickFinder != null)
               {
               m_SubmoduleQuickFinder.TrimToSize ();
               // The list is rebuilt from the sorted values, so PhysicalSubmodules comes out in
               // ascending GsdID order, not in the order they were read.
               m_PhysicalSubmodules = new ArrayList (m_SubmoduleQuickFinder.Values);
               }

            }

         // The base members (GsdID, IdentNumber, Info, Graphics) are filled after the module's own
         // lists.
         base.Fill(hash);

         return ok;
         }


      /// <summary>
      /// transform the object into its representation as xml node including child nodes.
      /// </summary>
      internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
         {
         // A module is one "gsdobj" element typed "Module". The base members are written inside it
         // before the module's own lists.
         writer.WriteStartElement("gsdobj");
         writer.WriteAttributeString("type", "Module");

         SerializeMembers(option, ref writer);

         writer.WriteEndElement();
         return true;
         }


      /// <summary>
      /// transform the object members to their representation xml node including child nodes.
      /// </summary>
      internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
         {
         // The base members must come first so the XML layout matches the Fill order of base and
         // derived data.
         base.SerializeMembers(option, ref writer);

         Export.WriteComplexObjectListProperty(option, ref writer, "VirtualSubmodules", m_VirtualSubmodules);

         Export.WriteSimpleObjectListProperty(option, ref writer, "SystemDefinedSubmodules", m_SystemDefinedSubmodulesArrayList);

         Export.WriteSimpleObjectListProperty(option, ref writer, "Subslots", m_Subslots);

         Export.WriteStringProperty(ref writer, "RequiredSchemaVersion", m_RequiredSchemaVersion);

         Export.WriteDictionaryListProperty(option, ref writer, "SubmodulePlugData", m_SubmodulePlugDataDictionary);

         return true;
         }


      } // class end    
  } // namespace PnConfigLib.Gsd.Interpreter.Common
