using System;
using System.IO;
using Xunit;

namespace Program.Tests.Runtime
{
    /// <summary>Blocks of the generated applications (025, 030, 040, 047, 049, 077, 078, 081, 085), run through the stand-in runtime.</summary>
    public class ApplicationTests
    {
        static string[] Run(int exitCode, params string[] args)
        {
            var output = new StringWriter();
            Assert.Equal(exitCode, global::Runtime.Program.Run(args, output));
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void PulseToggles()
        {
            string[] cycles = Run(0, "JalsaRix.Pulse1Hz", "PULSE_1HZ", "Enable=TRUE", "--cycles", "21", "--cycle", "T#50ms");
            Assert.StartsWith("cycle 10: P1HZ=FALSE", cycles[9]);     // 450 ms
            Assert.StartsWith("cycle 11: P1HZ=TRUE", cycles[10]);     // 500 ms
            Assert.StartsWith("cycle 20: P1HZ=TRUE", cycles[19]);
            Assert.StartsWith("cycle 21: P1HZ=FALSE", cycles[20]);    // 1 s
        }
    }
}
