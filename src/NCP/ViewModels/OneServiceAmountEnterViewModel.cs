/*
 * Backs the single-service amount entry page of a non-cash payment. The entered amount lives in
 * the client service's UserMoneyInput. The Next command starts the NCP on a background thread with
 * that amount and the service's commission, properties and pay id. When the server accepts, the
 * router for the current payment method loads the next page. If the page is left without that
 * success, the entered amount is cleared and the POS payment manager is disposed.
 */
using Garvifen.BusinessObjects.NonCashPayments;
using System;
using System.Linq;
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Helpers;
using Dispatcher.Helpers.Router;
using Interfaces.PosTerminal;
using Utilities;
using RelayCommand = Dispatcher.Controls.Commands.RelayCommand;

namespace Dispatcher.Xaml.NCP.ViewModels
{
    public class OneServiceAmountEnterViewModel : NcpBase, IUninitializableModel
    {
        /// <summary>
        /// Resolved lazily, so it is only created when Uninitialize needs to dispose it.
        /// </summary>
        private readonly Lazy<IPosPaymentManager> _posPaymentManager =
            new Lazy<IPosPaymentManager>(DependencyManager.Resolve<IPosPaymentManager>);

        /// <summary>
        /// Set only by the StartNcp success callback. It tells Uninitialize that the page is being
        /// left forward, so the input must be kept.
        /// </summary>
        private bool _success;

        public OneServiceAmountEnterViewModel()
        {
            // Starts from any amount already stored under that key; a missing or non-decimal value
            // gives 0.
            PayAmount = ClientService["ClientService.UserMoneyInput"] as decimal? ?? 0m;

            NextCommand = new RelayCommand(o =>
            {
                // The validation window is shown on the calling thread before the background work
                // starts. StartNcp closes the dialog window on success.
                UIDispatcher.ShowValidationWindow();

                ExecuteNextCommand(); // асинхронно выполняем команду
            });
        }

        public RelayCommand NextCommand { get; }

        /// <summary>
        /// Both bounds are inclusive, and a missing bound counts as 0. For example, PayMin 10 and
        /// PayMax 500 accept amounts from 10 to 500.
        /// </summary>
        public bool CanValidate =>
            ClientService.Service.Service.PayMin.GetValueOrDefault() <= PayAmount && ClientService.Service.Service.PayMax.GetValueOrDefault() >= PayAmount;

        public decimal PayAmount
        {
            get => ClientService.UserMoneyInput.GetValueOrDefault();
            // The setter writes straight into the client service, then raises notifications for
            // the amount and for the values derived from it.
            set
            {
                ClientService.UserMoneyInput = value;
                NotifyPropertyChanged(); // PayAmount
                NotifyPropertyChanged(nameof(CanValidate)); // validate button enable (PayAmount inclusive MinSum and MaxSum)
                NotifyPropertyChanged(nameof(PaySumWithCommission));
                NotifyPropertyChanged(nameof(TotalCashSum));
            }
        }

        private void ExecuteNextCommand()
        {
            Run.OnBackgroundThread(() =>
            {
                var args = new InStartNcpArgs
                {
                    PayAmount = PayAmount,
                    CommAmount = ClientService.CommissionByPaySum,
                    PayMethodId = (int) ClientServiceContext.PayMethod,
                    ServiceId = ClientService.ServiceId,
                    PayId = GetPayId(ClientService),
                    Props = ClientService.Properties.ToDictionary(pair => pair.Key, pair => (object) pair.Value)
                };

                // The router is chosen before the server call, from the payment method current at
                // that point.
                var router = RouterFactory.GetRouter(ClientServiceContext.PayMethod);

                StartNcp(args, () =>
                {
                    _success = true;

                    router.LoadNextPage(UIDispatcher.CurrentPage);
                });
            });
        }

        public void Uninitialize()
        {
            // After a successful start the amount is kept for the pages that follow.
            if (_success)
            {
                return;
            }

            ClientService.UserMoneyInput = null;
            _posPaymentManager.Value?.Dispose();
        }
    }
}
