/*
 * The amount page of one client service, bound to a new OneServiceAmountEnterViewModel.
 */
using Dispatcher.Xaml.NCP.ViewModels;

namespace Dispatcher.Xaml.NCP
{
    public partial class OneServiceAmountEnter
    {
        public OneServiceAmountEnter()
        {
            InitializeComponent();
            DataContext = new OneServiceAmountEnterViewModel();
        }
    }
}
