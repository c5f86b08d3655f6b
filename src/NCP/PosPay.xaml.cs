/*
 * The card payment page. Its PosPayViewModel is set as InitializeOnLoad and DataContext, so the
 * payment starts when the page is loaded.
 */
using Dispatcher.Xaml.NCP.ViewModels;

namespace Dispatcher.Xaml.NCP
{
    public partial class PosPay
    {
        public PosPay()
        {
            InitializeOnLoad = new PosPayViewModel();
            DataContext = InitializeOnLoad;
            InitializeComponent();
        }
    }
}
