/*
 * The card (POS) terminal: a purchase, its confirmation, and the statuses it goes through.
 */
using System;
using Interfaces.PosTerminal.Events;
using Interfaces.PosTerminal.Models;

namespace Interfaces.PosTerminal
{
    public interface IPosPaymentManager : IDisposable
    {
        event EventHandler<PaymentStateEventArgs> PaymentStateChanged;

        void Open();

        PaymentOperationResult Purchase(decimal amount, decimal commission);

        PaymentOperationResult Confirm(PaymentOperationData data);

        void Abort();
    }
}
