/*
 * The amounts of several services paid together by card. An empty amount is taken back from what
 * was entered before a failed payment.
 */
using System.Linq;
using Dispatcher.Context;
using Dispatcher.Controls.Commands;
using Dispatcher.Helpers;
using Dispatcher.Xaml.NCP;
using Garvifen.BusinessObjects.Payments;

namespace Dispatcher.Xaml.Pages
{
    public partial class MultipleServices
    {
        public MultipleServices()
        {
            InitializeComponent();

            foreach (var clientService in ClientServiceManager.ClientServices.Where(cs => cs.UserMoneyInput == null))
            {
                clientService.UserMoneyInput = clientService["ClientService.UserMoneyInput"] as decimal?;
            }

            Services.ItemsSource = ClientServiceManager.ClientServices.ToList();
            NextCommand = new RelayCommand(o =>
            {
                ClientServiceContext.PayMethod = PaymentMethod.BankCard;
                UIDispatcher.LoadPage(() => new PosPay());
            });
            DataContext = this;
        }

        public RelayCommand NextCommand { get; }
    }
}
