using MD_SW_ConnectSW;
using SolidWorks.Interop.sldworks;
using Xunit;

// ConnectSW holds the handed-in SolidWorks in a static field that every test sets.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TestSW2.Tests
{
    public class ConnectSWTests
    {
        [Fact]
        public void HandedInSolidWorksIsReturnedVisibleAndAttached()
        {
            SldWorksClass swApp = new SldWorksClass();
            ConnectSW.iSwApp = swApp;
            swApp.Visible = false;

            Assert.Same(swApp, ConnectSW.iSwApp);
            Assert.True(swApp.Visible);
            Assert.True(ConnectSW.GetActiveSldWorks());
        }
    }
}
