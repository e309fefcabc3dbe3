/*
 * Delegate for a radio button click that passes the sender and a bool state.
 */
namespace System.Windows.Forms
{
    public delegate void RadioButtonClickedHandler(object sender, bool state);
}
