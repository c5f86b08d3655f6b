/*
 * Loads the SMS confirmation page's XAML and binds it to a new SmsConfirmViewModel.
 */
using Dispatcher.Xaml.NCP.ViewModels;

namespace Dispatcher.Xaml.NCP
{
    public partial class SMSConfirm
    {
        public SMSConfirm()
        {
            InitializeComponent();
            DataContext = new SmsConfirmViewModel();
        }
    }
}
