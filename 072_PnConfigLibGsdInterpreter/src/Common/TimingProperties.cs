using System;
using System.Collections;
using System.Collections.Generic;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is the Interpreter GSD object 'TimingProperties'.
    /// </summary>
    public class TimingProperties : GsdObject, GSDI.ITimingProperties, GSDI.ITimingProperties2
    {
        #region member variables

        private List<uint>  m_SendClock;
        private List<uint>  m_ReductionRatio;
        private List<uint>  m_ReductionRatioPow2;
        private List<uint>  m_ReductionRatioNonPow2;
        private uint        m_PreferredSendclock;
        private uint        m_MaxReductionRatioIsochroneMode;

        #endregion member variables

        #region c'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public TimingProperties() : base()
        {
            // MaxReductionRatioIsochroneMode defaults to 1, so it stays at 1 when the
            // "@MaxReductionRatioIsochroneMode" key is absent.
            m_PreferredSendclock               = 0;
            m_MaxReductionRatioIsochroneMode   = 1;
        }

        #endregion c'tor

        #region public properties

        /// <summary>
        /// This method returns a list containing possible SendClock values.
        /// </summary>
        /// <returns>list of SendClock values</returns>
        public virtual Array SendClock
        {
            get
            {
                // A new array is built on each get, so callers cannot change the stored list. The
                // property returns null, not an empty array, when SendClock was never filled.
                return m_SendClock != null ?
                       new ArrayList(m_SendClock).ToArray() :
                       null;
            }
        }

        /// <summary>
        /// This method returns a list containing possible ReductionRatio values.
        /// that are pow2.
        /// </summary>
        /// <returns>list of ReductionRatio values</returns>
        public virtual Array ReductionRatioPow2
        {
            get
            {
                // This merges the dedicated Pow2 list with the generic ReductionRatio list, skips
                // duplicates and sorts the result. For example, Pow2 {8,2} plus generic {2,4}
                // gives {2,4,8}.
                ArrayList arr = new ArrayList();
                // Unlike SendClock, the result is never null. It is an empty array when neither
                // list was filled.
                if (m_ReductionRatioPow2 != null)
                {
                    arr.AddRange(m_ReductionRatioPow2);
                }
                if (m_ReductionRatio != null)
                {
                    foreach (uint ui in m_ReductionRatio)
                    {
                        // Each Contains call scans the whole list, so the merge costs time
                        // proportional to the product of the two list lengths.
                        if (!arr.Contains(ui))
                        {
                            arr.Add(ui);
                        }
                    }
                }
                arr.Sort();
                return arr.ToArray();
            }
        }

        /// <summary>
        /// This method returns a list containing possible ReductionRatio values.
        /// that are non pow2.
        /// </summary>
        /// <returns>list of ReductionRatio values</returns>
        public virtual Array ReductionRatioNonPow2
        {
            get
            {
                ArrayList arr = new ArrayList();
                if (m_ReductionRatioNonPow2 != null)
                {
                    arr.AddRange(m_ReductionRatioNonPow2);
                }
                if (m_ReductionRatio != null)
                {
                    // The generic list is merged into the NonPow2 result as well, so a value given
                    // only under ReductionRatio appears in both this result and the Pow2 result.
                    foreach (uint ui in m_ReductionRatio)
                    {
                        if (!arr.Contains(ui))
                        {
                            arr.Add(ui);
                        }
                    }
                }
                arr.Sort();
                return arr.ToArray();
            }
        }

        #endregion public properties

        #region protected member functions

        /// <summary>
        /// This method is responsible to fill the TimingProperties defaults into its fields.
        /// </summary>
        /// <param name="hash">The hashtable with the TimingProperties defaults.</param>
        /// <returns>The result of the filling.</returns>
        internal override bool  Fill(Hashtable hash)
        {
            // This throws instead of returning false, unlike Slot and ValueItem, so a caller must
            // expect a FillException here.
            if (hash == null)
                throw new FillException("The input hashtable parameter must not be 'null'!");

            // Get the TimingProperties properties.
            Help.FillUintListVariable(hash,"SendClock",                              ref m_SendClock);
            Help.FillUintListVariable(hash,"ReductionRatio",                         ref m_ReductionRatio);
            Help.FillUintListVariable(hash,"ReductionRatioPow2",                     ref m_ReductionRatioPow2);            
            Help.FillUintListVariable(hash,"ReductionRatioNonPow2",                  ref m_ReductionRatioNonPow2);
            Help.FillUintVariable(    hash,"PreferredSendClock",                     ref m_PreferredSendclock);
            Help.FillUintVariable(    hash,"@MaxReductionRatioIsochroneMode",        ref m_MaxReductionRatioIsochroneMode);

            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the TimingProperties object in a interpreter understandable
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
            writer.WriteAttributeString("type","TimingProperties");
            SerializeMembers(option,ref writer);
            writer.WriteEndElement();
            return true;
        }

        /// <summary>
        /// This method is responsible for serializing the TimingProperties member variables
        /// in a interpreter understandable transport format
        /// </summary>
        /// <param name="option">One of the values of SerializeOptions</param>
        /// <param name="writer">The XmlTextWriter wich is used to write the wished informations.</param>
        /// <returns>true if it succeed, false if it fails</returns>
        internal override bool SerializeMembers(SerializeOptions option, ref System.Xml.XmlTextWriter writer)
        {
            // Only the four lists are serialized. PreferredSendClock and
            // MaxReductionRatioIsochroneMode are not part of the transport output.
            Export.WriteArrayUint32Property( ref writer,"ReductionRatio", m_ReductionRatio,true);
            Export.WriteArrayUint32Property( ref writer,"SendClock", m_SendClock,true);
            Export.WriteArrayUint32Property( ref writer, "ReductionRatioPow2", m_ReductionRatioPow2, true);
            Export.WriteArrayUint32Property( ref writer, "ReductionRatioNonPow2", m_ReductionRatioNonPow2, true);
            return true;
        }
        #endregion protected member functions
    }; // class TimingProperties
} // EOF namespace PnConfigLib.Gsd.Interpreter.Common
