using System;
using System.Collections;
using System.Xml;
using GSDI = Interpreter.Gsd;
/*! \file ModuleObject.cs
 * \brief ModuleObject is the basis for Module and VirtualSubmoduleObject.
 */
namespace PnConfigLib.Gsd.Interpreter.Common
{
   /// <summary>
   /// the module obect provides the basis for module and virutal submodule
   /// </summary>
   public abstract class ModuleObject : GsdObject, GSDI.IModuleObject
      {
      // Protected members
      string     m_GsdID;              // (i) 0.1 [string]  GSD-ID [access: r]
      /// <summary>
      /// Stays 0 when the description gives no ident number.
      /// </summary>
      uint       m_IdentNumber;        // [long]  Ident number [access: r]
      
      // Support for GSD-TR V1.0
      ArrayList  m_Graphics;           // (i) 0.n [array of Graphic]  GraphicsArray object [access: r]
      /// <summary>
      /// Built by Fill to look up graphics by their Type; it stays null when there are no graphics.
      /// </summary>
      Hashtable  m_GraphicsQuickFinder;
      

      ModuleInfo m_Info;               // (i) 0.1 [object]  ModuleInfo object [access: r]

      // GSD7 additions:
      string     m_CompatibilityVersion;// VersionCode as defined in VirtualSubmoduleCheck
      bool       m_IsCompatible;        // Is the submodule fully compatible?

      /// <summary>
      /// constructor initializes all members
      /// </summary>
      protected ModuleObject ()
         {
         m_Graphics              = null;
         m_GsdID                 = String.Empty;
         m_IdentNumber           = 0;
         
         m_Info                  = null;
         
         // These defaults ("V2.0", fully compatible) apply when the description gives no
         // compatibility data.
         m_CompatibilityVersion  = "V2.0";
         m_IsCompatible          = true;
         }

      /// <summary>
      /// GSD ID of the module. [access: r]
      /// </summary>
      public string GsdID 
         { 
         get { return m_GsdID; } 
         }


      /// <summary>
      /// Profile specific identnumber of the module.
      /// </summary>
      /// <example>
      /// IdentNumber=0x1009020  for  module 'Input 8 byte + Diagnosis  (address constant)'
      /// IdentNumber=0xF33      for  module 'Input 8 byte'
      /// </example>
      public uint IdentNumber 
         {
         get { return m_IdentNumber; } 
         }


      /// <summary>
      /// <see cref="ModuleInfo"/> object provided by ModuleObject. [access: r]
      /// </summary>
      public virtual ModuleInfo Info 
         { 
         get { return m_Info; } 
         }


      // Populate object members
      internal override bool Fill(Hashtable hash)
         {
         bool ok = true;

         Help.FillStringVariable (hash, "GsdID" , ref m_GsdID);
         Help.FillUintVariable   (hash, "IdentNumber" , ref m_IdentNumber);
         Help.FillArrayListVariable (hash, "Graphics", ref m_Graphics);

         string key = "Info";
         // An Info entry of another type is ignored and Info stays null.
         if (hash.ContainsKey(key) && hash[key] is ModuleInfo)
                  m_Info = hash[key] as ModuleInfo;

         // GSD7 additions:
         Help.FillStringVariable (hash, "CompatibilityVersion" , ref m_CompatibilityVersion);
         Help.FillBoolVariable   (hash, "IsCompatible" , ref m_IsCompatible);
         
         if (m_Graphics != null)
            {
            foreach (Graphic graphic in m_Graphics)
               {
               // The table is created only when there is at least one graphic, with that capacity.
               if (m_GraphicsQuickFinder == null) 
                  m_GraphicsQuickFinder = new Hashtable(m_Graphics.Count);
            
               // Hashtable.Add throws on a duplicate Type, so two graphics of the same Type make
               // Fill fail.
               m_GraphicsQuickFinder.Add (graphic.Type, graphic);
               }
            }

         return true;
         }

      // Serialization
      internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
         {
         // Writes no element of its own; derived classes open the "gsdobj" element and call
         // SerializeMembers.
         SerializeMembers(option, ref writer);

         return true;
         }

      internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
         {
         Export.WriteStringProperty  (ref writer, "GsdID",                    m_GsdID);
         Export.WriteUint32Property  (ref writer, "IdentNumber",              m_IdentNumber);
         
         Export.WriteSimpleObjectProperty       (option, ref writer, "Info",               m_Info);
         Export.WriteSimpleObjectListProperty   (option, ref writer, "Graphics", m_Graphics);

         // GSD7 additions:
         Export.WriteStringProperty(ref writer, "CompatibilityVersion",       m_CompatibilityVersion);
         Export.WriteBooleanProperty(ref writer, "IsCompatible",              m_IsCompatible);         

         return true;
         }

      } // class end
   } // namespace PnConfigLib.Gsd.Interpreter.Common
