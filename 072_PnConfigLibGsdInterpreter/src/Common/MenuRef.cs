using System.Collections;
using GSDI;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    ///<summary>
    ///Contains a menu reference with NameId and Id of the menu definition.
    ///</summary>
    public class MenuRef : GsdObject, IMenuRef
    {
        private string m_MenuRefID;
        private string m_Name;
        /// <summary>
        /// m_NameTextID defaults to null and is neither serialized nor compared.
        /// </summary>
        private string m_NameTextID;

        ///<summary>
        ///Initializes a new IMenuRef instance with default values.
        ///</summary>
        public MenuRef()
        {
            this.m_MenuRefID = string.Empty;
            this.m_Name = string.Empty;
        }

        ///<summary>
        ///Reference ID is the ID of the menu definition .
        ///</summary>
        public string MenuRefID { get => this.m_MenuRefID; set => this.m_MenuRefID = value; }

        ///<summary>
        ///Text ID of the menu reference.
        ///</summary>
        public string Name { get => this.m_Name; set => this.m_Name = value; }

        ///<summary>
        ///The method fills the MenuRef class with the GSD file data 
        ///</summary>
        ///<param name="hash">
        ///A hash table which contains all menu reference data from the GSD file which
        ///could be found while interpreting. It is a collection of key-value pairs. 
        ///A class member will only be filled if the corresponding 
        ///key is found in the collection and if the value, which is assigned to this key, is of
        ///the expected type.
        ///</param>
        ///<returns>
        ///The function returns the value of false if the input parameter is null or
        ///if an error occurred while trying to set the values. Otherwise true is returned. 
        ///</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool result = true;
            try
            {
                if (hash == null) throw new FillException("The input hashtable parameter couldn't be 'null'!");
                string s = "MenuRefID";
                if (hash.ContainsKey(s) && (hash[s] is string))
                    this.m_MenuRefID = hash[s] as string;
                s = "Name";
                if (hash.ContainsKey(s) && (hash[s] is string))
                    this.m_Name = hash[s] as string;
                s = "NameTextID";
                if (hash.ContainsKey(s) && (hash[s] is string))
                    this.m_NameTextID = hash[s] as string;
            }
            catch (FillException)
            {
                result = false;
            }
            return result;
        }

        ///<summary>
        ///The Serialize method creates an XML node inside the assigned file to store 
        ///the object data.
        ///</summary>
        ///<param name="option">
        ///Options defines which data shall be serialized.
        ///</param>
        ///<param name="writer">
        ///The XML file to which the data should be written.
        ///</param>
        ///<returns>
        ///True is returned in any case.
        ///</returns>
        internal override bool Serialize(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            writer.WriteStartElement("gsdobj");
            writer.WriteAttributeString("type", "MenuRef");
            SerializeMembers(option, ref writer);
            writer.WriteEndElement();
            return true;
        }

        ///<summary>
        ///This method should only be overwritten in inherited classes if you need to add additional members to the serialize method. If you overwrite this method you have to call also this method of the base class.
        ///</summary>
        ///<param name="option">
        ///A member of the SerializeOptions enumeration which specifies the type of serialization.
        ///</param>
        ///<param name="writer">
        ///An instance of the System.Xml.XmlTextWriter class to which the file shall be written.
        ///</param>
        ///<returns>
        ///The method returns a value of true after successful execution. Otherwise false is returned.
        ///</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            Export.WriteStringProperty(ref writer, "MenuRefID", this.m_MenuRefID);
            Export.WriteStringProperty(ref writer, "Name", this.m_Name);
            return true;
        }

        ///<summary>
        ///In addition to the standard Equals-Methode of object this
        ///method compare the member variables.
        ///</summary>
        ///<param name="obj">any object for comparison</param>
        ///<returns>true if both object contains in all members the same data.
        ///Otherwise false is returned.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            // Requires the exact type MenuRef, so derived instances never compare equal.
            if (obj.GetType() != typeof(MenuRef)) { return false; }
            MenuRef a = this as MenuRef;
            MenuRef b = obj as MenuRef;
            // Only MenuRefID and Name decide equality, matching the fields used in GetHashCode.
            if (a.MenuRefID != b.MenuRefID) { return false; }
            if (a.Name != b.Name) { return false; }
            return true;
        }

        ///<summary>
        ///Returns the hashcode with help of the hashcodes of all members.
        ///</summary>
        ///<returns>
        ///Returns the value of the calculated hash code.
        ///</returns>
        public override int GetHashCode()
        {
            int hash = 23;
            // Throws NullReferenceException if either property was set to null through its setter.
            hash = hash * 17 + this.MenuRefID.GetHashCode();
            hash = hash * 17 + this.Name.GetHashCode();
            return hash;
        }
    }
}
