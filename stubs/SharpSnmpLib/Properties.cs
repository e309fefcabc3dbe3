// Stand-in for Lextm.SharpSnmpLib: the test project's stand-in agent reads and writes messages with the same BER code.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Program.Tests")]
