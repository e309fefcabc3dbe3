/*
 * Runs blocks and programs of generated applications through Run from StandInRuntime, which
 * asserts the exit code and returns one output line per cycle.
 */
using System;
using System.Linq;
using Xunit;
using static Program.Tests.Runtime.StandInRuntime;

namespace Program.Tests.Runtime
{
    /// <summary>Blocks of the generated applications (025, 030, 040, 047, 049, 077, 078, 081, 085), run through the stand-in runtime.</summary>
    public class ApplicationTests
    {
        [Fact]
        public void PulseToggles()
        {
            // Cycle n runs at (n-1)*50 ms, so cycle 10 is at 450 ms and cycle 21 at 1 s, and the
            // output flips at each half second.
            string[] cycles = Run(0, "JalsaRix.Pulse1Hz", "PULSE_1HZ", "Enable=TRUE", "--cycles", "21", "--cycle", "T#50ms");
            Assert.StartsWith("cycle 10: P1HZ=FALSE", cycles[9]);     // 450 ms
            Assert.StartsWith("cycle 11: P1HZ=TRUE", cycles[10]);     // 500 ms
            Assert.StartsWith("cycle 20: P1HZ=TRUE", cycles[19]);
            Assert.StartsWith("cycle 21: P1HZ=FALSE", cycles[20]);    // 1 s
        }

        [Fact]
        public void ProgramUnpacksWordThroughItsBlockInstance()
        {
            // 16#8005 sets bits 0, 2 and 15, and the program lists D1 to D15 before D0.
            Assert.Equal("cycle 1: D1=FALSE D2=TRUE D3=FALSE D4=FALSE D5=FALSE D6=FALSE D7=FALSE D8=FALSE D9=FALSE D10=FALSE D11=FALSE D12=FALSE D13=FALSE D14=FALSE D15=TRUE D0=TRUE",
                Run(0, "JalsaRix.FirstResource.Test", "test", "result=16#8005").Single());
        }

        [Fact]
        public void SimulationResourceRunsItsTaskProgramEachCycle()
        {
            // The count shown is one ahead of the cycle number in every cycle.
            Assert.Equal(new[] { "cycle 1: CYCLE_COUNT=2", "cycle 2: CYCLE_COUNT=3", "cycle 3: CYCLE_COUNT=4" },
                Run(0, "JalsaRix.Simulation", "__SIMULATION", "--cycles", "3"));
        }
    }
}
