/*
 * Holds string constants instead of an enum, so values are compared as plain strings; the five
 * constants cover slots, sub-slots, their physical forms and slave devices.
 */
namespace PelmeDor.Common
{
    /// <summary>
    /// PROFINET位置类别枚举
    /// </summary>
    public static class ProfiNetPositionCategoryEnum
    {
        public const string PhysicalSubSlot = "ProfiNetPhysicalSubSlot";
        public const string SubSlot = "ProfiNetSubSlot";
        public const string PhysicalSlot = "ProfiNetPhysicalSlot";
        public const string Slot = "ProfiNetSlot";
        public const string Slave = "ProfiNetSlaveDevice";
    }
}
