/*! \file Observer.cs
 * \brief Observer GSD object
 */
namespace PnConfigLib.Gsd.Interpreter.Common
{
      using System;
      using System.Xml;
      using System.Collections;
      using GSDI = global::Interpreter.Gsd;

      /// <summary>
      /// Observer is a predefined class of submodules that provides specific functionality, e.g. supervision of
      /// PROFIBUS communication.
      /// Only TCP-IP supervision is currently defined. Observers are only defined for PROFINET™ IO.
      /// </summary>
   public class Observer : GsdObject, GSDI.IObserver
      {
      /// <summary>
      /// Holds the enum's default value until Fill finds an ObserverTypes value under "Type".
      /// </summary>
      GSDI.ObserverTypes    m_Type;   

      /// <summary>
      /// Observer is a predefined class of submodules that provides specific
      /// functionality, e.g. supervision of PROFIBUS communication.
      /// </summary>
      public Observer()
         {
         }

      
      /// <summary>
      /// Type of Observer.
      /// </summary>
      public GSDI.ObserverTypes Type { get { return m_Type; } }


      /// <summary>
      ///  fills the IObserver member variables from the contents of the assigend <see cref="Hashtable"/>
      ///  which is filled while parsing the xml document.
      /// </summary>
      /// <param name="hash">hash table filled with all IModuleObject relevant content.</param>
      /// <returns>is initialization successfull</returns>
      internal override bool Fill(Hashtable hash)
         {
         bool ok = true;

         // A null hash throws FillException inside the try. The catch turns it into a false return
         // instead of an exception.
         try
            {
            if (hash == null) 
                   throw new FillException ("The input hashtable parameter couldn't be 'null'!");

                  string key = "Type";
                  // A value of another type is ignored and the type keeps its current value.
                  if (hash.ContainsKey(key) && (hash[key] is GSDI.ObserverTypes)) 
                                    m_Type = (GSDI.ObserverTypes) hash[key];
            }
         catch (FillException)
            {
            ok = false;
            }
            
         return ok;
         }


      /// <summary>
      /// transform the object into its representation as xml node including child nodes.
      /// </summary>
      internal override bool Serialize(SerializeOptions option, ref XmlTextWriter writer)
         {
         writer.WriteStartElement("gsdobj");
         writer.WriteAttributeString("type", "Observer");

         SerializeMembers(option, ref writer);

         writer.WriteEndElement();
         return true;
         }


      /// <summary>
      /// transform the object members to their representation xml node including child nodes.
      /// </summary>
      internal override bool SerializeMembers(SerializeOptions option, ref XmlTextWriter writer)
         {
         // Written by enum name, with "ObserverTypes" as the type label.
         Export.WriteEnumProperty(ref writer, "Type", m_Type.ToString(), "ObserverTypes");

         return true;
         }

      } // class end    
   } // namespace
