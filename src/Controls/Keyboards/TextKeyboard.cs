/*
 * An on-screen keyboard. Its keys never take the focus, and type into the text box that has it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dispatcher.Controls.Keyboards
{
    public class TextKeyboard : WrapPanel
    {
        private const string Keys = "1234567890qwertyuiopasdfghjklzxcvbnm@._-";

        public TextKeyboard()
        {
            foreach (var key in Keys)
            {
                // Each key replaces the selection with its character, or inserts it at the caret
                // when nothing is selected.
                AddKey(key.ToString(), box => box.SelectedText = key.ToString());
            }

            AddKey("←", box =>
            {
                // With no selection, backspace selects the character before the caret and deletes
                // it. With a selection, it deletes just that. At the start of the box it does
                // nothing.
                if (box.SelectionLength == 0 && box.CaretIndex > 0)
                {
                    box.Select(box.CaretIndex - 1, 1);
                }

                box.SelectedText = string.Empty;
            });
        }

        private void AddKey(string text, Action<TextBox> type)
        {
            // Focusable=false keeps the focus in the text box, so Keyboard.FocusedElement still
            // names the box when the key is tapped.
            var key = new Button { Content = text, Focusable = false, MinWidth = 60, Margin = new Thickness(2) };
            key.Click += (sender, e) =>
            {
                if (Keyboard.FocusedElement is TextBox box)
                {
                    type(box);
                    // Puts the caret after the inserted text and drops the selection. Typing at
                    // caret 3 leaves the caret at 4.
                    box.CaretIndex = box.SelectionStart + box.SelectionLength;
                }
            };
            Children.Add(key);
        }
    }
}
