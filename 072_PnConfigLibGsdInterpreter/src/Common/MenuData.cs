using System.Collections;
using GSDI;
using System;
using System.Linq;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    ///<summary>
    ///This class is used to store a menu with sub locations by user interface description.
    ///</summary>
    public class MenuData : GsdObject, IMenuData
    {
        private string m_MenuItemID;
        private string m_Name;
        private string m_NameTextId;
        private ArrayList m_MenuRefs;
        private ArrayList m_ParamRefs;

        ///<summary>
        ///Initializes a new IMenuData instance with default values.
        ///</summary>
        public MenuData()
        {
            // m_NameTextId has no default here and stays null unless Fill finds it.
            m_MenuItemID = string.Empty;
            m_Name = string.Empty;
            m_MenuRefs = null;
            m_ParamRefs = null;
        }

        ///<summary>
        ///Menu-ID.
        ///</summary>
        public string MenuItemID { get => this.m_MenuItemID; }

        ///<summary>
        /// Name of the selectable item in the menu.
        ///</summary>
        public string Name { get => this.m_Name; }

        ///<summary>
        ///References of the selectable submenus that belongs to the 
        ///current menu 
        ///</summary>
        public virtual Array MenuRefs { get => (this.m_MenuRefs != null) ? this.m_MenuRefs.ToArray() : null; }

        ///<summary>
        ///References of the selectable parameters 
        ///</summary>
        public virtual Array ParamRefs { get => (this.m_ParamRefs != null) ? this.m_ParamRefs.ToArray() : null; }

        ///<summary>
        ///The method fills the MenuData class with the GSD file data 
        ///</summary>
        ///<param name="hash">
        ///A hash table which contains all menu data from the GSD file which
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
                string s = "MenuItemID";
                if (hash.ContainsKey(s) && (hash[s] is string))
                    this.m_MenuItemID = hash[s] as string;
                s = "Name";
                if ((hash.ContainsKey(s)) && (hash[s] is string))
                    this.m_Name = hash[s] as string;
                s = "NameTextID";
                // NameTextID is stored but is not written by SerializeMembers and is not compared
                // in Equals or GetHashCode.
                if ((hash.ContainsKey(s)) && (hash[s] is string))
                    this.m_NameTextId = hash[s] as string;
                s = "MenuRefs";
                if ((hash.ContainsKey(s)) && (hash[s] is ArrayList))
                    this.m_MenuRefs = hash[s] as ArrayList;

                s = "ParamRefs";
                if ((hash.ContainsKey(s)) && (hash[s] is ArrayList))
                    this.m_ParamRefs = hash[s] as ArrayList;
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
        ///Options is of the SerializeOptions type to specify which data shall be serialized.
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
            writer.WriteAttributeString("type", "MenuData");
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
            Export.WriteStringProperty(ref writer, "MenuItemID", this.m_MenuItemID);
            Export.WriteStringProperty(ref writer, "Name", this.m_Name);
            // MenuRefs and ParamRefs may be null here when Fill found no list.
            Export.WriteArrayStringProperty(ref writer, "MenuRefs", (ArrayList)this.m_MenuRefs, true);
            Export.WriteArrayStringProperty(ref writer, "ParamRefs", (ArrayList)this.m_ParamRefs, true);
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
            // Equality requires the exact type MenuData; a derived instance never equals a base
            // one.
            if (obj.GetType() != typeof(MenuData)) { return false; }
            MenuData a = this as MenuData;
            MenuData b = obj as MenuData;
            if (a.MenuItemID != b.MenuItemID) { return false; }
            if (a.Name != b.Name) { return false; }
            // A null MenuRefs on this instance skips the check, so it equals an object that has
            // refs; the comparison is not symmetric.
            if (this.MenuRefs != null)
            {
                if (b.MenuRefs == null || b.MenuRefs.Length != this.MenuRefs.Length) { return false; }
                for (int i = 0; i < this.MenuRefs.Length; i++)
                {
                    // Elements are compared with their own Equals; a null element throws
                    // NullReferenceException.
                    if (!a.MenuRefs.GetValue(i).Equals(b.MenuRefs.GetValue(i)))
                        return false;
                }
            }
            if (this.ParamRefs != null)
            {
                if (b.ParamRefs == null || b.ParamRefs.Length != this.ParamRefs.Length) { return false; }
                for (int i = 0; i < this.ParamRefs.Length; i++)
                {
                    if (!a.ParamRefs.GetValue(i).Equals(b.ParamRefs.GetValue(i)))
                        return false;
                }
            }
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
            // Each property access copies the list into a new array. Name and MenuItemID must not
            // be null here, or GetHashCode throws.
            int hash = 23;
            // Arithmetic is unchecked by default, so overflow wraps instead of throwing.
            hash = hash * 17 + this.MenuItemID.GetHashCode();
            hash = hash * 17 + this.Name.GetHashCode();
            if (MenuRefs != null)
            {
                foreach (object obj in MenuRefs)
                {
                    hash = hash * 17 + obj.GetHashCode();
                }
            }
            if (ParamRefs != null)
            {
                foreach (object obj in ParamRefs)
                {
                    hash = hash * 17 + obj.GetHashCode();
                }
            }
            return hash;
        }
    }
}
