using System.Windows.Forms;
using Xunit;

namespace Program.Tests.Controls
{
    /// <summary>
    /// Each box takes the keystrokes that make what its name says and refuses the others.
    /// </summary>
    [Collection("Windows Forms")]
    public class TextBoxControlsTests
    {
        private static string Typed(TextBox box, string keys)
        {
            using (box)
            {
                ControlInput.Type(box, keys);
                return box.Text;
            }
        }

        [Fact]
        public void IntegerBoxTakesOnlyAWholeNumber()
        {
            Assert.Equal("-125", Typed(new IntegerBox(), "-12a.5-"));
            Assert.Equal("214748364", Typed(new IntegerBox(), "2147483648"));
        }

        [Fact]
        public void IPAddressBoxTakesADottedIPv4Address()
        {
            Assert.Equal("192.168.30.15", Typed(new IPAddressBox(), "192.168.300..1.5"));
        }
    }
}
