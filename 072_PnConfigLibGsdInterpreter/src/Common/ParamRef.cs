using System;
using System.Collections;
using System.Xml;
using GSDI = Interpreter.Gsd;
/*! \file ParamRef.cs
 * \brief ParamRef class provides access to reference to a specific E_x_Index_r/E_x_Index object.
 */
namespace PnConfigLib.Gsd.Interpreter.Common
{
   /// <summary>
   /// The <code>{B21789AE-9D26-11d4-92F7-0080C799FD0E}</code>  instance of class ParamRef provides access to reference to a specific 
   /// E_x_Index_r/E_x_Index object.
   /// </summary>
   /// <seealso cref="RefData"/>
   public class ParamRef : GsdObject, GSDI.IParamRef
      {
      /// <summary>
      /// A reference to one E_x_Index_r/E_x_Index object, identified by ID and name.
      /// </summary>
      string m_ParamRefID;   // ID of this ParamRef.
      string m_Name;         // [string] Name referring to this ParamRef ID.
      string m_NameTextID;   // Text dictionary name of id.

      public ParamRef()
         {
         m_ParamRefID                  = String.Empty;
         m_Name                        = String.Empty;
         }


      /// <summary>
      /// ID of this <see cref="ParamRef"/>.
      /// </summary>
      public string ParamRefID
         {
         get { return m_ParamRefID; }
         set { m_ParamRefID = value; }
         }


      /// <summary>
      /// Name referring to this ParamRef ID.
      /// </summary>
      public string Name
         {
         get { return m_Name; }
         set { m_Name = value; }
         }


      /// <summary>
      ///  fills the ParamRef member variables from the contents of the assigend <see cref="Hashtable"/>
      ///  which is filled while parsing the xml document.
      /// </summary>
      internal override bool Fill(Hashtable hash)
         {
         bool fillSuccess = true;

         try
            {
            // A null hash throws FillException, which the catch turns into a false return.
            if (hash == null) 
                   throw new FillException ("The input hashtable parameter couldn't be 'null'!");

            // Values that are not strings are ignored, leaving the previous value.
            string key = "ParamRefID"; if (hash.ContainsKey(key) && (hash[key] is String)) 
                                                     m_ParamRefID = hash[key] as String;

            key = "Name"; if (hash.ContainsKey(key) && (hash[key] is String)) 
                                       m_Name = hash[key] as String;

            key = "NameTextID"; if (hash.ContainsKey(key) && (hash[key] is String)) 
                                          m_NameTextID = hash[key] as String;

      
            }
         catch (FillException)
            {
            fillSuccess = false;
            }
            
         return fillSuccess;
         }


      /// <summary>
      /// transform the object into its representation as xml node including child nodes.
      /// </summary>
      internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
         {
         writer.WriteStartElement("gsdobj");
         writer.WriteAttributeString("type", "ParamRef");

         SerializeMembers(option, ref writer);

         writer.WriteEndElement();
         return true;
         }


      /// <summary>
      /// transform the object members to their representation xml node including child nodes.
      /// </summary>
      internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
         {
         // Only the ID and the name are written.
         Export.WriteStringProperty      (ref writer, "ParamRefID",    m_ParamRefID);
         Export.WriteStringProperty      (ref writer, "Name",          m_Name);

         return true;
         }

      #region Equals override. GetHashCode override
      /// <summary>
      /// Overriden base-class method in order to provide compare and hash functionality.
      /// </summary>
      public override bool Equals(object obj)
         {
         if (obj == null)
            return false;

         // An exact type match is required, so derived instances never compare equal.
         if (obj.GetType() != typeof(ParamRef)) 
            return false;

         ParamRef paramRef1 = (ParamRef)this;
         ParamRef paramRef2 = (ParamRef)obj;

         // Equality uses only ParamRefID and Name, ordinal string comparison; NameTextID is not
         // part of it.
         if (paramRef1.ParamRefID != paramRef2.ParamRefID) return false;
         if (paramRef1.Name != paramRef2.Name) return false;

         return true;
         }


      /// <summary>
      /// Returns the HashCode for this ParamRef.
      /// </summary>
      public override int GetHashCode()
         {
         // The hash is built as hash*17 + fieldHash over the same two fields as Equals. Both
         // fields have public setters, so changing one changes the hash of an object already
         // stored in a hashed collection.
         const int idm = 17;

         int hash = 23;

         hash = hash * idm + ParamRefID.GetHashCode();
         hash = hash * idm + Name.GetHashCode();

         return hash;
         }

      #endregion
      } // class end    
   } // namespace 
