/*
 * Takes the money of the current client services and records each step of their payments in the
 * payment database under their pay ids.
 */
using System;
using Garvifen.BusinessObjects.PR;
using Interfaces.ClientService;
using Interfaces.DB;
using Interfaces.PaymentReceiver;

namespace Dispatcher.Context
{
    public class PaymentsReceiver : IPaymentsReceiver
    {
        /// <summary>
        /// The name under which every step writes its state row.
        /// </summary>
        public const string StateParam = "PaymentState";

        private readonly IDBPaymentContext _paymentContext;

        public PaymentsReceiver(IDBPaymentContext paymentContext)
        {
            _paymentContext = paymentContext;
        }

        public PrState State { get; private set; }

        public void SetState(PrState state)
        {
            State = state;
        }

        public void OpenAllCurrentItems()
        {
            RecordAll(clientService =>
            {
                // A client service with no pay id first gets a kiosk lock, which sets PayId, so
                // its Opened row is written under that id. A service that already has one keeps
                // it.
                if (clientService.PayId == 0)
                {
                    new RequisitesValidator().SetNewKioskLock(clientService);
                }

                return "Opened";
            });
        }

        public void PayAllCurrentItems(bool result)
        {
            RecordAll(clientService =>
            {
                if (result)
                {
                    // On success, each service's cash sum and total sum both become its amount
                    // plus commission. On failure they are left unchanged.
                    clientService.TotalCashSum = clientService.UserMoneyCash = clientService.PaySumWithCommission;
                }

                return result ? "Paid" : "NotPaid";
            });
        }

        public void CloseAllCurrentItems(bool cancel, bool success)
        {
            // cancel takes precedence: cancel=true writes Canceled whatever success is.
            RecordAll(clientService => cancel ? "Canceled" : success ? "Completed" : "Failed");
        }

        /// <summary>
        /// Runs the three steps in order. Opening first gives new services a pay id before Paid and
        /// Completed are recorded under it.
        /// </summary>
        public void PayClientServices()
        {
            OpenAllCurrentItems();
            PayAllCurrentItems(true);
            CloseAllCurrentItems(cancel: false, success: true);
        }

        /// <summary>
        /// Applies the step to each current client service and records the returned state under the
        /// service's pay id. The step runs before the insert, so the open step can set the pay id
        /// first. An empty list records nothing.
        /// </summary>
        private void RecordAll(Func<IClientService, string> step)
        {
            foreach (var clientService in ClientServiceManager.ClientServices)
            {
                var state = step(clientService);
                _paymentContext.InsertPaymentParam(clientService.PayId, StateParam, state);
            }
        }
    }
}
