// The add-in's factory manager finds this plug-in's factory by the host resource's processor type.
[assembly: PelmeDor.TR(Name = "P700", Type = typeof(PelmeDor.P700.P700TRFactory))]
