using System.Collections;
using GSDI = GSDInterfaces.Common;

namespace PnConfigLib.Gsd.Interpreter.Common
{
    /// <summary>
    /// This class is the Interpreter GSD object 'SystemRedundancy'.
    /// </summary>
    public class SystemRedundancy : GsdObject, GSDI.ISystemRedundancy
    {
        #region member variables

        private GSDI.RedundancyDeviceTypes m_DeviceType;
        private uint m_MaxSwitchOverTime;
        private bool m_PrimaryArOnBothNapsSupported;
        private bool m_RedundancyAlarmSupported;
        private uint m_NumberOfSrArSets;
        private bool m_RtInputOnBackupArSupported;
        private bool m_IsMinRdht;
        private uint m_MinRdht;
        private bool m_DataInvalidOnBackupArSupported;
        private uint m_S2MaxInputOnBackupDelay;
        private uint m_R2MaxInputOnBackupDelay;
        #endregion member variables

        #region c'tor
        /// <summary>
        /// C'tor
        /// </summary>
        public SystemRedundancy() : base()
        {
            m_DeviceType = GSDI.RedundancyDeviceTypes.GSDDeviceTypeNone;
            // NumberOfSrArSets starts at 1 and DeviceType starts at None, and both keep these
            // values when the hash lacks their keys. All other fields start at their zero values.
            m_NumberOfSrArSets = 1;
            m_PrimaryArOnBothNapsSupported = false;
        }
        #endregion c'tor
        #region protected member functions

        /// <summary>
        /// This method is responsible to fill the SystemRedundancy defaults into its fields.
        /// It will be used by the Interpreter Configure function.
        /// </summary>
        /// <param name="hash">The hashtable with the SystemRedundancy defaults.</param>
        /// <returns>The result of the filling.</returns>
        internal override bool Fill(Hashtable hash)
        {
            bool Result = true;

            // Get the SystemRedundancy properties.
            const string cDeviceType = "DeviceType";
            // DeviceType is taken only when the hash holds the enum type itself, so a raw number
            // stored under this key is ignored.
            if (hash.ContainsKey(cDeviceType) && hash[cDeviceType] is GSDI.RedundancyDeviceTypes)
                m_DeviceType = (GSDI.RedundancyDeviceTypes)hash[cDeviceType];
            Help.FillUintVariable(hash, "MaxSwitchOverTime", ref m_MaxSwitchOverTime);
            Help.FillUintVariable(hash, "NumberOfSrArSets", ref m_NumberOfSrArSets);
            Help.FillBoolVariable(hash, "PrimaryArOnBothNapsSupported", ref m_PrimaryArOnBothNapsSupported);
            Help.FillBoolVariable(hash, "RedundancyAlarmSupported", ref m_RedundancyAlarmSupported);
            Help.FillBoolVariable(hash, "RT_InputOnBackupAR_Supported", ref m_RtInputOnBackupArSupported);
            Help.FillBoolVariable(hash, "DataInvalidOnBackupAR_Supported", ref m_DataInvalidOnBackupArSupported);
            Help.FillUintVariable(hash, "S2MaxInputOnBackupDelay", ref m_S2MaxInputOnBackupDelay);
            Help.FillUintVariable(hash, "R2MaxInputOnBackupDelay", ref m_R2MaxInputOnBackupDelay);
            Help.FillUintVariable(hash, "MinRDHT", ref m_MinRdht);
            Help.FillBoolVariable(hash, "IsMinRDHT", ref m_IsMinRdht);

            // Result is never changed, so this Fill always returns true unless a helper throws.
            return Result;
        }
        #endregion protected member functions
    }// class SystemRedundancy
} // namespace PnConfigLib.Gsd.Interpreter.Common
