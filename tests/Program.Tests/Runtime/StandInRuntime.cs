using System;
using System.IO;
using Xunit;

namespace Program.Tests.Runtime
{
    /// <summary>Runs blocks through the stand-in runtime as from its command line.</summary>
    static class StandInRuntime
    {
        /// <summary>The output lines of a run that ends with the given exit code.</summary>
        public static string[] Run(int exitCode, params string[] args)
        {
            var output = new StringWriter();
            Assert.Equal(exitCode, global::Runtime.Program.Run(args, output));
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
