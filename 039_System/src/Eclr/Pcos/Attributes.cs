using System;
using Eclr;
using Eclr.Pcos;

namespace Eclr.Pcos
{
    #region Attributes part 2

    /// <summary>
    /// This attribute is used to identify as an invisible variable. This means the variable will not be visible in COSMIC.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class INVAttribute : System.Attribute 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="INVAttribute"/> class.
        /// </summary>
        public INVAttribute() { }
    }

    /// <summary>
    /// This attribute is used to identify as an invisible variable. This means the variable will not be visible in COSMIC.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class INVISIBLEAttribute : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="INVISIBLEAttribute"/> class.
        /// </summary>
        public INVISIBLEAttribute() { }
    }

    /// <summary>
    /// This attribute gives the  Dereferencing option in Monitoring Table to resolve the values 
    /// assigned to parameters such as pointer, object reference etc at runtime.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class REFAttribute : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="REFAttribute"/> class.
        /// </summary>
        public REFAttribute() { }
    }

    /// <summary>
    /// This attribute is used to mark the variable to be HMI accessible. This will show the variable in Monitoring tables in  COSMIC
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables)]
    [PlcVisibleAttribute(true)]
    public class HMIAttribute : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HMIAttribute"/> class.
        /// </summary>
        public HMIAttribute() { }
    }

    /// <summary>
    /// This attribute is used to mark the variables to be read only accessible.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class ReadOnlyAttribute : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyAttribute"/> class.
        /// </summary>
        public ReadOnlyAttribute() { }
    }

    /// <summary>
    /// This attribute applies on Boolean based datatype to indicate the positive logic and hold the text to be displayed for it 
    /// in tooltips of  HMI. The value 1 means “true” logic.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables)]
    [PlcVisibleAttribute(true)]
    public class TrueLabelAttribute : System.Attribute
    {
        /// <summary>
        /// Text shown for the true state. It is not checked for null or empty.
        /// </summary>
        string label;
        /// <summary>
        /// Gets the label for the true logic.
        /// </summary>
        public String Label { get { return label; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrueLabelAttribute"/> class.
        /// </summary>
        /// <param name="label">The label for true logic.</param>
        public TrueLabelAttribute(String label) { this.label = label; }
    }

    /// <summary>
    /// This attribute will indicate the negative logic and hold the text to be displayed for it in tooltips of HMI. 
    /// The value 0 means “false” logic.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables)]
    [PlcVisibleAttribute(true)]
    public class FalseLabelAttribute : System.Attribute
    {
        /// <summary>
        /// Text shown for the false state. It is not checked for null or empty.
        /// </summary>
        string label;
        /// <summary>
        /// Gets the label for the false logic.
        /// </summary>
        public String Label { get { return label; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="FalseLabelAttribute"/> class.
        /// </summary>
        /// <param name="label">The label for false logic.</param>
        public FalseLabelAttribute(String label) { this.label = label; }
    }

    /// <summary>
    /// This attribute is used to specify a string to indicate the unit to be shown in the tooltip of HMI. 
    /// This can be applied to the REAL, LREAL data types only.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class UnitsAttribute : System.Attribute
    {
        /// <summary>
        /// The unit text is stored as given.
        /// </summary>
        string unitsString;
        /// <summary>
        /// Gets the units string.
        /// </summary>
        public String UnitsString { get { return unitsString; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitsAttribute"/> class.
        /// </summary>
        /// <param name="unitsString">The units string.</param>
        public UnitsAttribute(String unitsString) { this.unitsString = unitsString; }
    }

    /// <summary>
    /// This attribute is the permissible limit indicates the engineering guidelines for the variable. Its applicable for the REAL, LREAL variables.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class EURangeAttribute : System.Attribute
    {
        float minRange;
        float maxRange;

        /// <summary>
        /// Gets the minimum range.
        /// </summary>
        public float MinRange { get { return minRange; } }

        /// <summary>
        /// Gets the maximum range.
        /// </summary>
        public float MaxRange { get { return maxRange; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="EURangeAttribute"/> class.
        /// </summary>
        /// <param name="minRange">The minimum range.</param>
        /// <param name="maxRange">The maximum range.</param>
        public EURangeAttribute(float minRange, float maxRange)
        {
            // The order of the range is not checked; min may be larger than max.
            this.minRange = minRange;
            this.maxRange = maxRange;
        }
    }

    /// <summary>
    /// This attribute is a measure of instrument range which indicate the measure of the range of an instrument in real system. 
    /// Its applicable for the REAL, LREAL variables.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class InstrumentRangeAttribute : System.Attribute
    {
        float minRange;
        float maxRange;

        /// <summary>
        /// Gets the minimum value of the instrument.
        /// </summary>
        public float MinRange { get { return minRange; } }

        /// <summary>
        /// Gets the maximum range of the instrument.
        /// </summary>
        public float MaxRange { get { return maxRange; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentRangeAttribute"/> class.
        /// </summary>
        /// <param name="minRange">The minimum value of the instrument.</param>
        /// <param name="maxRange">The maximum value of the instrument.</param>
        public InstrumentRangeAttribute(float minRange, float maxRange)
        {
            // The order of the range is not checked here either.
            this.minRange = minRange;
            this.maxRange = maxRange;
        }
    }

    /// <summary>
    /// This attribute is used to initiate an alarm. 
    /// This can be applied to the variable on which monitoring check is done to initiate an alarm.
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class AlarmLimitsAttribute : System.Attribute
    {
        /// <summary>
        /// This simulation considers the last low limit of the alarm set. This value has to be less than Low limit.
        /// </summary>
        public float Low { get; set; }

        /// <summary>
        /// This simulation considers the last high limit that the alarm has been set. This value has to be greater than the Low limit.
        /// </summary>
        public float High { get; set; }


        /// <summary>
        /// This can be used on a datatype or the instance. This simulation considers the first low limit at or below which the alarm is set. 
        /// This value has to be less than Low.
        /// </summary>
        public float LowLow { get; set; }

        /// <summary>
        /// This simulation considers the first High limit at and above which the alarm is set. This value has to be greater than the High limit.
        /// </summary>
        public float HighHigh { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmLimitsAttribute"/> class.
        /// </summary>
        public AlarmLimitsAttribute() { }
    }

    /// <summary>
    /// This attribute is used to identity the auto generated variables of the match code. 
    /// </summary>
    [PragmaUsageAttribute(PragmaTargets.Variables, Hidden = true)]
    [PlcVisibleAttribute(true)]
    public class AutogeneratedAttribute : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutogeneratedAttribute"/> class.
        /// </summary>
        public AutogeneratedAttribute() { }
    }

    #endregion Attributes part 2
}
