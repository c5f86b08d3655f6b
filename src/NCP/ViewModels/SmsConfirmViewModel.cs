/*
 * Confirms a started non-cash payment with the code the customer received by SMS. Next shows the
 * validation window and sends the code with the stored NCP id on a background thread. On success
 * the cash sums are set to the total with commission, the client services are paid and the final
 * page loads. A rejected code leaves the customer on this page.
 */
using Garvifen.BusinessObjects.NonCashPayments;
using Dispatcher.Context;
using Dispatcher.Helpers;
using RelayCommand = Dispatcher.Controls.Commands.RelayCommand;

namespace Dispatcher.Xaml.NCP.ViewModels
{
    public class SmsConfirmViewModel : NcpBase
    {
        private string _smsCode;

        public SmsConfirmViewModel()
        {
            NextCommand = new RelayCommand(o =>
            {
                UIDispatcher.ShowValidationWindow();

                ConfirmNCP(SmsCode); // выполняем команду
            });
        }

        public RelayCommand NextCommand { get; }


        public string SmsCode
        {
            get => _smsCode;
            set
            {
                _smsCode = value;
                NotifyPropertyChanged();
            }
        }


        private void ConfirmNCP(string code)
        {
            Run.OnBackgroundThread(() =>
            {
                var args = new InConfirmNcpArgs
                {
                    NcpId = NcpContext.NCPId ?? 0,
                    SmsCode = code
                };

                ConfirmNcp(args, () =>
                {
                    // The chained assignment copies PaySumWithCommission into TotalCashSum and
                    // UserMoneyCash; for example, 102 sets both to 102.
                    ClientService.UserMoneyCash = ClientService.TotalCashSum = ClientService.PaySumWithCommission;

                    ModuleContext.PaymentsReceiver.PayClientServices();

                    UIDispatcher.LoadFinalPage(ClientServiceManager.ClientServices);
                });
            });
        }
    }
}
