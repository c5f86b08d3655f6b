/*
 * A text box that takes the keyboard focus when it is loaded.
 */
using System.Windows.Controls;

namespace Dispatcher.Controls.Inputs
{
    public class ExtTextBox : TextBox
    {
        public ExtTextBox()
        {
            Loaded += (sender, e) => Focus();
        }
    }
}
