using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using GSDI = Interpreter.Gsd;
/*! \file ModulePlugData.cs
 * \brief Module Plug Data object.
 */
namespace PnConfigLib.Gsd.Interpreter.Common
{
   /// <summary>
   /// ModulePlugData as defined in the GSD7 device description. Provides plug rules concerning which slots
   /// a device or module can be used in.
   /// </summary>
   public class ModulePlugData : GsdObject, GSDI.IModulePlugData
      {
      /// <summary>
      /// Each list is either filled directly or parsed lazily from its matching string form below.
      /// </summary>
      List<uint>                 m_AllowedInSlots;
      List<uint>                 m_UsedInSlots;
      List<uint>                 m_FixedInSlots;

      string                     m_AllowedInSlotsString;
      string                     m_UsedInSlotsString;
      string                     m_FixedInSlotsString;

      // Flag set when PD object is serialised from SubmodulePlugData model
      // used to strip unnecessary XML information
      bool                       m_SubmodulePlugDataModel;

      public ModulePlugData ()
         {
         // Starts false; only Fill can set it, from "SubmodulePlugDataModel".
         m_SubmodulePlugDataModel = false;
         }

      
      #region Public members

      /// <summary>
      /// List of slot numbers that this module/submodule can be plugged into.
      /// </summary>
      public virtual Array AllowedInSlots
         {
         get 
            { 
            // A list already filled or parsed is returned as a copy, so callers cannot change the
            // cached slots.
            if (m_AllowedInSlots != null)
               {
               return (new ArrayList(m_AllowedInSlots)).ToArray();
               }
            else if (!string.IsNullOrEmpty(m_AllowedInSlotsString))
               {
               // The string is parsed once and cached; later calls use the list.
               m_AllowedInSlots = ValueListHelper.SeparateUnsignedValueList(m_AllowedInSlotsString);
               return (new ArrayList(m_AllowedInSlots)).ToArray();
               }
            else
               return null; 
            } 
         }


      /// <summary>
      /// List of slot numbers that this module contains.
      /// </summary>
      public virtual Array UsedInSlots
         {
         get 
            { 
            if (m_UsedInSlots != null)
               {
               return (new ArrayList(m_UsedInSlots)).ToArray();
               }
            else if (!string.IsNullOrEmpty(m_UsedInSlotsString))
               {
               m_UsedInSlots = ValueListHelper.SeparateUnsignedValueList(m_UsedInSlotsString);
               return (new ArrayList(m_UsedInSlots)).ToArray();
               }
            else
               return null; 
            } 
         }


      /// <summary>
      /// List of slot numbers that this module is mandatory in.
      /// </summary>
      public virtual Array FixedInSlots
         { 
         get 
            { 
            if (m_FixedInSlots != null)
               {
               return (new ArrayList(m_FixedInSlots)).ToArray();
               }
            else if (!string.IsNullOrEmpty(m_FixedInSlotsString))
               {
               m_FixedInSlots = ValueListHelper.SeparateUnsignedValueList(m_FixedInSlotsString);
               return (new ArrayList(m_FixedInSlots)).ToArray();
               }
            else
               return null; 
            } 
         }
      #endregion


      /// <summary>
      /// Populate communication element members from hashtable values.
      /// </summary>
      /// <param name="hash"></param>
      internal override bool Fill(Hashtable hash)
         {
         bool ok = true;

         Help.FillUintListVariable (hash, "AllowedInSlots", ref m_AllowedInSlots);
         Help.FillUintListVariable (hash, "UsedInSlots",    ref m_UsedInSlots);
         Help.FillUintListVariable (hash, "FixedInSlots",   ref m_FixedInSlots);

         Help.FillStringVariable (hash, "AllowedInSlotsString", ref m_AllowedInSlotsString);
         Help.FillStringVariable (hash, "UsedInSlotsString",    ref m_UsedInSlotsString);
         Help.FillStringVariable (hash, "FixedInSlotsString",   ref m_FixedInSlotsString);

         Help.FillBoolVariable   (hash, "SubmodulePlugDataModel",     ref m_SubmodulePlugDataModel);

         return ok;
         }


      /// <summary>
      /// Serializes this object in XML format and write to external output file.
      /// </summary>
      internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
         {
         writer.WriteStartElement("gsdobj");
         writer.WriteAttributeString("type", "ModulePlugData");

         SerializeMembers(option, ref writer);

         writer.WriteEndElement();

         return true;
         }


      /// <summary>
      /// Create XML representation of object.
      /// </summary>
      /// <param name="option"></param>
      /// <param name="writer"></param>
      internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
         {
         // The getter is called first because it parses the string into the list. Without that
         // call m_AllowedInSlots could still be null here while its string holds slots.
         if (AllowedInSlots != null)
            Export.WriteArrayUint32Property(ref writer, "AllowedInSlots", new ArrayList(m_AllowedInSlots), true);
         if (UsedInSlots != null)
            Export.WriteArrayUint32Property(ref writer, "UsedInSlots", new ArrayList(m_UsedInSlots), true);
         if (FixedInSlots != null)
            Export.WriteArrayUint32Property(ref writer, "FixedInSlots", new ArrayList(m_FixedInSlots), true);

         // The string forms are written as well, next to the parsed lists.
         Export.WriteStringProperty(ref writer, "AllowedInSlotsString", m_AllowedInSlotsString);
         Export.WriteStringProperty(ref writer, "UsedInSlotsString",    m_UsedInSlotsString);
         Export.WriteStringProperty(ref writer, "FixedInSlotsString",   m_FixedInSlotsString);

         return true;
         }
      } // class ModulePlugData end
   } // namespace
