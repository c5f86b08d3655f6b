/*
 * The base of the kiosk's pages: initializes its model when loaded and uninitializes its data
 * context when unloaded.
 */
namespace Dispatcher.Controls
{
    public class Page : System.Windows.Controls.Page
    {
        public Page()
        {
            Loaded += (sender, e) => InitializeOnLoad?.Initialize();
            Unloaded += (sender, e) => (DataContext as IUninitializableModel)?.Uninitialize();
        }

        public IInitializableModel InitializeOnLoad { get; set; }
    }
}
