/*
 * A code typed in three groups of two characters; Text is the whole code and binds two-way. A full
 * group moves the focus on to the next.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dispatcher.Controls.Inputs
{
    public class TreepleGroupedInput : StackPanel
    {
        /// <summary>
        /// BindsTwoWayByDefault lets a plain Binding on Text carry the typed code back to the model
        /// without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text),
            typeof(string), typeof(TreepleGroupedInput),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The first group is an ExtTextBox, so the focus lands on it when the control loads.
        /// </summary>
        private readonly TextBox[] _groups = { new ExtTextBox(), new TextBox(), new TextBox() };

        public TreepleGroupedInput()
        {
            Orientation = Orientation.Horizontal;

            foreach (var group in _groups)
            {
                group.MaxLength = 2;
                group.Width = 80;
                group.Margin = new Thickness(5);
                group.TextChanged += (sender, e) =>
                {
                    // Rebuilds the whole code from all three groups on any change: "12", "34" and
                    // "5" give "12345". Setting Text from outside does not fill the groups back.
                    Text = string.Concat(_groups.Select(g => g.Text));

                    // A group that reaches two characters passes the focus to the next focusable
                    // element. From the last group, that is whatever follows this control.
                    if (group.Text.Length == group.MaxLength)
                    {
                        group.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    }
                };
                Children.Add(group);
            }
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
