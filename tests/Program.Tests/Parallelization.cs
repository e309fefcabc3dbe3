// TorvoLin.TAppManager.TApp is one static app a process: the device manager's tests and the
// add-in's tests both set it, so the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
