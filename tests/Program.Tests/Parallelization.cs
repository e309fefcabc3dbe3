// TorvoLin.TAppManager.TApp is one static app a process (the device manager's and the add-in's tests
// both set it), and the stand-in runtime's log and memory are shared: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
