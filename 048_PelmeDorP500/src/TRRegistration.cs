// The add-in's factory manager finds this plug-in's factory by the host resource's processor type.
[assembly: PelmeDor.TR(Name = "P500", Type = typeof(PelmeDor.P500.P500TRFactory))]
