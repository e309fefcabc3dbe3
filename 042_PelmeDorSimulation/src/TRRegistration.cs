// The add-in's factory manager finds this plug-in's factory by the host resource's processor type.
[assembly: PelmeDor.TR(Name = "Simulation", Type = typeof(PelmeDor.Simulation.SimulatorTRFactory))]
