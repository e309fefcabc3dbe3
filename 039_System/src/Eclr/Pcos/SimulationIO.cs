namespace Eclr.Pcos
{
    using System;

    /// <summary>
    /// The simulation I/O of a resource that runs in the simulator: the values a cycle writes, in
    /// groups of slots. The runtime hands them to the simulator; these bodies do nothing.
    /// </summary>
    public class SimulationIO
    {
        public void BeginWriteAll()
        {
        }

        public void BeginWriteGroup(Int32 group)
        {
        }

        public void WriteInt16(Int32 slot, Int16 value)
        {
        }

        public void EndWriteGroup()
        {
        }

        public void EndWriteAll()
        {
        }
    }
}
