// TorvoLin.TAppManager.TApp is one static app a process (the device manager's and the add-in's tests
// both set it), and the stand-in runtime's log and memory are shared: the test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The task toolkit keeps the GUI stack and language helper of the first app that asks (one app a process in
// the program); each test reads those of its own app.
[assembly: Program.Tests.ToolkitOfTheTestsApp]

namespace Program.Tests
{
    public class ToolkitOfTheTestsAppAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(System.Reflection.MethodInfo methodUnderTest)
        {
            // A stack whose window is gone (its app has shut down) is read again from the test's own app; a live
            // one stays, since tasks of earlier tests may still tick on it.
            var type = typeof(TorvoLin.Common.TATK.TATKConfiguration);
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
            var stack = (TorvoLin.IGUIStack)type.GetField("__GUIStack", flags).GetValue(null);
            if (stack != null && (stack.RootGUI == null || stack.RootGUI.IsDisposed))
            {
                type.GetField("__GUIStack", flags).SetValue(null, null);
                type.GetField("__LanguageHelper", flags).SetValue(null, null);
            }
        }
    }
}
