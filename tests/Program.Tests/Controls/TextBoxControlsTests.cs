using System.Globalization;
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
        public void UnsignedIntegerBoxRefusesTheSign()
        {
            Assert.Equal("4096", Typed(new UnsignedIntegerBox(), "-40x96"));
        }

        [Fact]
        public void NumberBoxTakesOneDecimalSeparator()
        {
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            Assert.Equal("-12" + separator + "75", Typed(new NumberBox(), "-12" + separator + "7" + separator + "5e"));
        }

        [Fact]
        public void VariableNameBox2TakesOnlyAVariableName()
        {
            Assert.Equal("Motor_1Speed", Typed(new VariableNameBox2(), "1Motor__1 Speed#"));
        }

        [Fact]
        public void VariableNameBoxAlsoTakesTheNumberPlaceholder()
        {
            Assert.Equal("Var_#", Typed(new VariableNameBox(), "#Var_ #"));
        }

        [Fact]
        public void VariableAddressBoxTakesAreaOffsetAndBit()
        {
            Assert.Equal("IX0.31", Typed(new VariableAddressBox(), "%IX0.3.1"));
        }

        [Fact]
        public void IPAddressBoxTakesADottedIPv4Address()
        {
            Assert.Equal("192.168.30.15", Typed(new IPAddressBox(), "192.168.300..1.5"));
        }
    }
}
