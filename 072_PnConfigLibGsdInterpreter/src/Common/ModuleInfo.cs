using System;
using System.Collections;
using System.Xml;
using GSDI = Interpreter.Gsd;
/*! \file ModuleInfo.cs
 * \brief Device.ModuleInfo class provides access to module information.
 */
namespace PnConfigLib.Gsd.Interpreter.Common
{
   /// <summary>
   /// The <code>{b21789c2-9d26-11d4-92f7-0080c799fd0e}</code> ModuleInfo object provided by <see cref="ModuleObject.Info"/> property.
   /// </summary>
   public class ModuleInfo : GsdObject, GSDI.IModuleInfo
      {
      /// <summary>
      /// Holds the descriptive texts, category data and release data of a module or submodule,
      /// shared through ModuleObject.Info.
      /// </summary>
      string m_Name;                            // [string] Name of the I/O data object [access: r]
      string m_NameTextID;                      // [string] Reference to the name of the module a DPM displays in a selection window. [access: r]
      string m_InfoText;                        // [string] 
      string m_InfoTextID;                      // [string] Text/Reference to the page or file where additional information can be found [access: r]

      string m_Category;                        // [string] 
      string m_CategoryGsdID;                   // [string] 
      string m_CategoryTextId;                  // [string] Can be used by configuration tools to categorize the module in order pick lists
      string m_CategoryInfoText;                // [string]
      string m_CategoryInfoTextId;              // [string] Can be used to localize the category via language dependent .lts file.

      string m_SubCategory1;                    // [string] 
      string m_SubCategory1GsdID;               // [string] 
      string m_SubCategory1TextId;              // [string] Can be used by configuration tools to further categorize the module in order pick lists such as STEP 7 HW-Cat.
      string m_SubCategory1InfoText;            // [string] Can be used by configuration tools to present information on the module in free text.
      string m_SubCategory1InfoTextId;          // [string] Can be used to localize the category via language dependent .lts file.

      string m_VendorName;                      // [string] Vendor name of the configuration object [access: r]
      string m_OrderNumber;                     // [string] Order number [access: r]
      string m_HardwareRelease;                 // [string] Hardware release [access: r]
      string m_SoftwareRelease;                 // [string] Software release [access: r]
      string m_MainFamily;
      GSDI.MainFamilies m_MainFamilyAsEnum;
      string m_ProductFamily;

      /// <summary>
      /// Every string starts empty, so a key missing from the hash leaves "" rather than null.
      /// </summary>
      public ModuleInfo ()
         {
         m_Name                   = String.Empty;                              
         m_NameTextID             = String.Empty;                              
         m_InfoText               = String.Empty;                              

         m_Category               = String.Empty;                              
         m_CategoryGsdID          = String.Empty;                              
         m_CategoryTextId         = String.Empty;                              
         m_CategoryInfoText       = String.Empty;                              
         m_CategoryInfoTextId     = String.Empty;                              

         m_SubCategory1           = String.Empty;                              
         m_SubCategory1GsdID      = String.Empty;                              
         m_SubCategory1TextId     = String.Empty;                              
         m_SubCategory1InfoText   = String.Empty;                              
         m_SubCategory1InfoTextId = String.Empty;                              

         m_VendorName             = String.Empty;                              
         m_OrderNumber            = String.Empty;                              
         m_HardwareRelease        = String.Empty;                              
         m_SoftwareRelease        = String.Empty;                              
         m_MainFamily             = String.Empty;
         // GSDMfGeneral stays the value unless Fill finds a MainFamilies value in the hash.
         m_MainFamilyAsEnum       = GSDI.MainFamilies.GSDMfGeneral;
         m_ProductFamily          = String.Empty;
         m_InfoTextID             = String.Empty;                              
         }



      /// <summary>
      /// Name of the I/O data object [access: r]
      /// </summary>
      public string Name  { get { return m_Name; } }


      /// <summary>
      /// Reference to the name of the module a DPM displays in a selection window. [access: r]
      /// </summary>
      public string NameTextID  { get { return m_NameTextID; } }


      /// <summary>
      /// Text/Reference to the page or file where additional information can be found [access: r]
      /// </summary>
      public string InfoTextID { get { return m_InfoTextID; } }


      /// <summary>
      /// Vendor name of the configuration object [access: r]
      /// </summary>
      public string VendorName  { get { return m_VendorName; } }


      /// <summary>
      /// Order number [access: r]
      /// </summary>
      public string OrderNumber  { get { return m_OrderNumber; } }
      /// <summary>
      /// Hardware release [access: r]
      /// </summary>
      public string HardwareRelease  { get { return m_HardwareRelease; } }
      /// <summary>
      /// Software release [access: r]
      /// </summary>
      public string SoftwareRelease  { get { return m_SoftwareRelease; } }

      /// <summary>
      /// MainFamily. Important for PROFINET™ IO. 
      /// </summary>
      public string MainFamily  { get { return m_MainFamily; } }

      /// <summary>
      /// ProductFamily
      /// </summary>
      public string ProductFamily  { get { return m_ProductFamily; } }

      /// <summary>
      /// There is no null check on hash here; a null hash fails on the first lookup.
      /// </summary>
      internal override bool Fill(Hashtable hash)
         {
         bool ok    = true;
         string key = string.Empty;

         Help.FillStringVariable(hash, "Name",                     ref m_Name                    );
         Help.FillStringVariable(hash, "NameTextID",               ref m_NameTextID              );
         Help.FillStringVariable(hash, "InfoText",                 ref m_InfoText                );
         Help.FillStringVariable(hash, "InfoTextID",               ref m_InfoTextID              );
         Help.FillStringVariable(hash, "Category",                 ref m_Category                );
         Help.FillStringVariable(hash, "CategoryTextId",           ref m_CategoryTextId          );
         Help.FillStringVariable(hash, "CategoryGsdID",            ref m_CategoryGsdID           );
         Help.FillStringVariable(hash, "CategoryInfoText",         ref m_CategoryInfoText        );
         Help.FillStringVariable(hash, "CategoryInfoTextId",       ref m_CategoryInfoTextId      );
         Help.FillStringVariable(hash, "SubCategory1",             ref m_SubCategory1            );
         Help.FillStringVariable(hash, "SubCategory1GsdID",        ref m_SubCategory1GsdID       );
         Help.FillStringVariable(hash, "SubCategory1TextId",       ref m_SubCategory1TextId      );
         Help.FillStringVariable(hash, "SubCategory1InfoText",     ref m_SubCategory1InfoText    );
         Help.FillStringVariable(hash, "SubCategory1InfoTextId",   ref m_SubCategory1InfoTextId  );
         Help.FillStringVariable(hash, "OrderNumber",              ref m_OrderNumber             );
         Help.FillStringVariable(hash, "HardwareRelease",          ref m_HardwareRelease         );
         Help.FillStringVariable(hash, "SoftwareRelease",          ref m_SoftwareRelease         );
         Help.FillStringVariable(hash, "MainFamily",               ref m_MainFamily              );
         Help.FillStringVariable(hash, "ProductFamily",            ref m_ProductFamily           );
         Help.FillStringVariable(hash, "VendorName",               ref m_VendorName              );

         // An entry of any other type is ignored and the previous value is kept.
         key     = "MainFamilyAsEnum"; 
         if (hash.ContainsKey(key) && (hash[key] is GSDI.MainFamilies)) 
                          m_MainFamilyAsEnum = (GSDI.MainFamilies) hash[key];

         return ok;
         }


      // Serialization
      /// <summary>
      /// transform the object into its representation as xml node including child nodes.
      /// </summary>
      internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
         {
         // Wraps the members in a "gsdobj" element typed "ModuleInfo" so a reader can tell which
         // class to build.
         writer.WriteStartElement("gsdobj");
         writer.WriteAttributeString("type", "ModuleInfo");

         SerializeMembers(option, ref writer);

         writer.WriteEndElement();
         return true;
         }


      /// <summary>
      /// transform the object members to their representation xml node including child nodes.
      /// </summary>
      internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
         {
         // Properties are written in this fixed order; readers that expect that order depend on
         // it.
         Export.WriteStringProperty(ref writer, "Name",                   m_Name);
         Export.WriteStringProperty(ref writer, "NameTextID",             m_NameTextID);
         Export.WriteStringProperty(ref writer, "InfoText",               m_InfoText);
         Export.WriteStringProperty(ref writer, "Category",               m_Category);
         Export.WriteStringProperty(ref writer, "CategoryGsdID",          m_CategoryGsdID);
         Export.WriteStringProperty(ref writer, "CategoryInfoText",       m_CategoryInfoText);
         Export.WriteStringProperty(ref writer, "CategoryInfoTextId",     m_CategoryInfoTextId);
         Export.WriteStringProperty(ref writer, "SubCategory1",           m_SubCategory1);
         Export.WriteStringProperty(ref writer, "SubCategory1GsdID",      m_SubCategory1GsdID);
         Export.WriteStringProperty(ref writer, "SubCategory1InfoText",   m_SubCategory1InfoText);
         Export.WriteStringProperty(ref writer, "SubCategory1InfoTextId", m_SubCategory1InfoTextId);
         Export.WriteStringProperty(ref writer, "VendorName",             m_VendorName);
         Export.WriteStringProperty(ref writer, "OrderNumber",            m_OrderNumber);
         Export.WriteStringProperty(ref writer, "HardwareRelease",        m_HardwareRelease);
         Export.WriteStringProperty(ref writer, "SoftwareRelease",        m_SoftwareRelease);
         Export.WriteStringProperty(ref writer, "MainFamily",             m_MainFamily);
         // The enum is written by its name, with "MainFamilies" as the type label, not as a
         // number.
         Export.WriteEnumProperty  (ref writer, "MainFamilyAsEnum",       m_MainFamilyAsEnum.ToString(), "MainFamilies");
         Export.WriteStringProperty(ref writer, "ProductFamily",          m_ProductFamily);

         return true;
         }

      } // class end
   } // namespace PnConfigLib.Gsd.Interpreter.Common
