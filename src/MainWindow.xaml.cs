/*
 * The kiosk's window: a frame for the pages, Back and Next for the current page's model, and a
 * dialog area over them.
 */

namespace Dispatcher
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();

            // The history of pages is UIDispatcher's, so the frame keeps no journal.
            PageFrame.Navigated += (sender, e) => PageFrame.RemoveBackEntry();
        }
    }
}
