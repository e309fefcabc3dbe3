using System;
using System.Collections;
using System.Xml;
using GSDI = Interpreter.Gsd;
/*! \file ParameterRecordData.cs
 * \brief ParameterRecordData class provides defined access to the ParameterRecordData objects in a slot.
 */
namespace PnConfigLib.Gsd.Interpreter.Common
{
   /// <summary>
   /// The <code>{b21789b2-9d26-11d4-92f7-0080c799fd0e}</code>  provides access to ParameterRecordData objects in a slot.
   /// </summary>
   /// <seealso cref="RecordData"/>
   public class ParameterRecordData : RecordData, GSDI.IParameterRecordData
      {
      /// <summary>
      /// Refs and MenuItems stay null when the description has no such element; Equals treats null
      /// and empty as different.
      /// </summary>
      ArrayList              m_Refs;              // (i) 0.n [array of RefData] Array of references
      uint                   m_TransferSequence;  // (i) 0.1 [uint] Transfer sequence number
      ArrayList              m_MenuItems;         // (i) 0.n [List<MenuData>] Menu items used as value for references

      public ParameterRecordData () : base()
         {
         m_TransferSequence = 0;
         }
      

      /// <summary>
      /// Refs object [access: r]
      /// Returns null if there is no Refs element in the GSDML description.
      /// </summary>
      public virtual Array Refs  { get { return ((m_Refs == null) ? null : m_Refs.ToArray()); } }


      /// <summary>
      /// MenuItems are available as choice values for references in ParameterRecordData.
      /// </summary>
      public virtual Array MenuItems  { get { return ((m_MenuItems == null) ? null : m_MenuItems.ToArray()); } }


      /// <summary>
      /// Transfer sequence to take into account if consecutive subindices of a diagnostic alarm
      /// are mandatory.
      /// </summary>
      public uint TransferSequence  { get { return m_TransferSequence; } }


      #region Private methods for implementing Equals

      /// <summary>
      /// Two null Consts arrays are equal; null against non-null is not. Elements are compared in
      /// order, so the same items in a different order differ.
      /// </summary>
      static bool CompareConsts(ParameterRecordData prd1, ParameterRecordData prd2)
         {
         Array constArray1 = prd1.Consts;
         Array constArray2 = prd2.Consts;

         if ((constArray1 == null && constArray2 != null) ||
             (constArray1 != null && constArray2 == null))
            return false;

         if (constArray1 != null)
            {
            if (constArray1.Length != constArray2.Length)
               return false;

            for (int i = 0; i < constArray1.Length; i++)
               {
               if (!constArray1.GetValue(i).Equals(constArray2.GetValue(i)))
                  return false;
               }
            }

         return true;
         }
      #endregion


      #region Equals override. GetHashCode override
      /// <summary>
      /// Overriden base-class method in order to provide compare and hash functionality.
      /// </summary>
      public override bool Equals(object obj)
         {
         if (obj == null)
            return false;

         // An exact type match is required, so an instance of a derived class never equals a
         // ParameterRecordData.
         if (obj.GetType() != typeof(ParameterRecordData))
            return false;

         ParameterRecordData prd1 = (ParameterRecordData)this;
         ParameterRecordData prd2 = (ParameterRecordData)obj;

         // Index, Length and TransferSequence are compared first because they are cheap and rule
         // out most mismatches.
         if (prd1.Index != prd2.Index)
            return false;

         if (prd1.Length != prd2.Length)
            return false;

         if (prd1.TransferSequence != prd2.TransferSequence)
            return false;

         Array refArray1 = prd1.Refs;
         Array refArray2 = prd2.Refs;

         if (refArray1 == null && refArray2 != null)
            return false;
         else if (refArray1 != null && refArray2 == null)
            return false;
         else if (refArray1 != null)
            {
            if (refArray1.Length != refArray2.Length)
               return false;

            // Order matters: the same refs in a different order are not equal. Each ref's own
            // Equals decides.
            for (int i = 0; i < refArray1.Length; i++)
               {
               if (!refArray1.GetValue(i).Equals(refArray2.GetValue(i)))
                  return false;
               }
            }

         Array menuArray1 = prd1.MenuItems;
         Array menuArray2 = prd2.MenuItems;

         if (menuArray1 == null && menuArray2 != null)
            return false;
         else if (menuArray1 != null && menuArray2 == null)
            return false;
         else if (menuArray1 != null)
            {
            if (menuArray1.Length != menuArray2.Length)
               return false;

            for (int i = 0; i < menuArray1.Length; i++)
               {
               if (!menuArray1.GetValue(i).Equals(menuArray2.GetValue(i)))
                  return false;
               }
            }

         if (!CompareConsts(prd1, prd2))
            return false;

         return true;
         }


      /// <summary>
      /// Returns the HashCode for this ParameterRecordData.
      /// </summary>
      public override int GetHashCode()
         {
         // Each field is folded in as hash*11 + fieldHash. Starting from 19 with a field hash of 5
         // gives 19*11+5 = 214. Overflow wraps in the default unchecked context.
         const int idm = 11;

         int hash = 19;

         // Uses the same fields as Equals, so equal records produce equal hashes.
         hash = hash*idm + Index.GetHashCode();
         hash = hash*idm + Length.GetHashCode();
         hash = hash*idm + TransferSequence.GetHashCode();

         if (Refs != null)
            {
            foreach (RefData refData in Refs)
               hash = hash*idm + refData.GetHashCode();
            }

         // MenuItems is an optional element.
         if (MenuItems != null)
            {
            foreach (MenuData menu in MenuItems)
               hash = hash*idm + menu.GetHashCode();
            }

         if (Consts != null)
            {
            foreach (ConstData constData in Consts)
               hash = hash*idm + constData.GetHashCode();
            }

         return hash;
         }
      #endregion


      #region XML

      /// <summary>
      /// Populate communication element members from hashtable values.
      /// </summary>
      /// <param name="hash"></param>
      internal override bool Fill(Hashtable hash)
         {
         bool ok = true;

         string key = string.Empty;

         // A value that is not an ArrayList is ignored and the field stays null.
         key = "Refs"; if (hash.ContainsKey(key) && (hash[key] is ArrayList)) 
                                m_Refs = (ArrayList) hash[key];

         key = "MenuItems"; if (hash.ContainsKey(key) && (hash[key] is ArrayList)) 
                                m_MenuItems = (ArrayList) hash[key];

         // Only a UInt32 is accepted; any other numeric type leaves the sequence at 0.
         key = "TransferSequence"; if (hash.ContainsKey(key) && (hash[key] is UInt32)) 
                                m_TransferSequence = (UInt32) hash[key];

         // The result of the base Fill is what the caller gets, so a failure there is reported
         // even though the fields above were already set.
         ok = base.Fill(hash);

         return ok;
         }


      /// <summary>
      /// Serializes this object in XML format and write to external output file.
      /// </summary>
      /// <param name="option"></param>
      /// <param name="writer"> current XmlWriter</param>
      internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
         {
         writer.WriteStartElement("gsdobj");
         writer.WriteAttributeString("type", "ParameterRecordData");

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
         // Base record members are written before TransferSequence, Refs and MenuItems.
         base.SerializeMembers(option, ref writer);

         Export.WriteUint32Property                 (ref writer, "TransferSequence"     , m_TransferSequence);
         Export.WriteSimpleObjectListProperty       (option, ref writer, "Refs"         , m_Refs);
         Export.WriteSimpleObjectListProperty       (option, ref writer, "MenuItems"    , m_MenuItems);

         return true;
         }
      #endregion


      } // class end    
   } // namespace 
