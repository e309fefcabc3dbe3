using System;
using System.Collections;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is the Interpreter GSD object 'ValueItem'.
    /// </summary>
    public class ValueItem : GsdObject, GSDI.IValueItem
    {
        #region member variables

        /// <summary>
        /// Value accepts an object of any type, since no type check is made. It stays null when the
        /// hash has no "Value" key.
        /// </summary>
        private object m_Value;
        private string m_Text;
        private string m_TextID;
        #endregion member variables

        #region c'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public ValueItem() : base()
        {
            m_Text      = string.Empty;
            m_TextID    = string.Empty;
        }

        #endregion c'tor

        #region public properties

        public object Value
        {
            get {return m_Value;}
        }

        public string Text
        {
            get {return m_Text;}
        }
        #endregion public properties

        #region protected member functions

        /// <summary>
        /// This method is responsible to fill the ValueItem defaults into its fields.
        /// </summary>
        /// <param name="hash">The hashtable with the ValueItem defaults.</param>
        /// <returns>The result of the filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool  Result = true;
            string token = string.Empty;
            try
            {
                if (hash == null)
                    throw new FillException("The input hashtable parameter couldn't be 'null'!");

                token = "Value";
                // A key that is present with a null value stores null, and the serializer then
                // writes an empty string for it.
                if (hash.ContainsKey(token))
                    m_Value = hash[token];
                
                token = "Text";
                if (hash.ContainsKey(token) && hash[token] is string)
                    m_Text = hash[token] as string;
                
                token = "TextID";
                if (hash.ContainsKey(token) && hash[token] is string)
                    m_TextID = hash[token] as string;
            }
            catch (FillException)
            {
                Result = false; 
            }
            return Result;
        }

        /// <summary>
        /// This method is responsible for serializing the ValueItem object in a interpreter understandable
        /// transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">
        /// The XmlTextWriter wich is used to write the wished informations in the hierarchy 
        /// the serialize function of all involved classes
        /// </param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type","ValueItem");
            SerializeMembers(option,ref writer);
            writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the ValueItem member variables
        /// in a interpreter understandable transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter wich is used to write the wished informations.</param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            string val = string.Empty;

            // Value is written through ToString, so the original type is lost in the output. For
            // example, 5 as an int and "5" as a string both serialize as "5".
            if (m_Value != null)
                val = m_Value.ToString();

            Export.WriteStringProperty(ref writer,"Value",val);
            Export.WriteStringProperty(ref writer,"Text", m_Text);
            Export.WriteStringProperty(ref writer,"TextID",m_TextID);
            return true;
        }
      #endregion protected member functions


      /// <summary>
      /// Implementation of Equals to check equality of the appropriate class members.
      /// This method is neccessary because ArrayList does not sort the inputed items.
      /// </summary>
      /// <param name="obj"></param>
      /// <returns>True if successful, otherwise false</returns>
      public override bool Equals(object obj)
      {
          bool retVal = false;

          // Inputed object must be type Value Item.
          // Secondly all class members must be equal, that this method returns true.
          if (obj != null && obj.GetType () == typeof(ValueItem))
          {
              ValueItem _valItem1 = this;
              ValueItem _valItem2 = obj as ValueItem;

              // Equality uses only Value and Text. TextID is ignored, so two items that differ
              // only in TextID compare equal.
              if (!_valItem1.Value.Equals(_valItem2.Value))
                  return false;

              if (!_valItem1.Text.Equals(_valItem2.Text, StringComparison.Ordinal))
                  return false;

              retVal = true;
          }

          return retVal;
      }

      /// <summary>
      /// GetHashCode around Value and Text.
      /// </summary>
      /// <returns></returns>
      public override int GetHashCode()
      {
          // The hash code combines the same two fields that Equals compares, which keeps equal
          // items producing equal hashes. It throws when Value is null.
          int code = 17;
          code = code * 23 + Value.GetHashCode();
          code = code * 23 + Text.GetHashCode();
          return code;
      }
    }; // class ValueItem
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
