// The add-in's factory manager finds this plug-in's factory by the host resource's processor type.
[assembly: PelmeDor.TR(Name = "P600", Type = typeof(PelmeDor.P600.P600TRFactory))]
