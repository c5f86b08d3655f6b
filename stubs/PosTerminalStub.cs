/*
 * Stand-in for the card terminal with one card on it. A purchase waits a few seconds for the "PIN"
 * (Abort ends the wait as failed), then is approved within the card's balance or declined.
 */
using System;
using System.Threading;
using Interfaces.PosTerminal;
using Interfaces.PosTerminal.Enums;
using Interfaces.PosTerminal.Events;
using Interfaces.PosTerminal.Models;

namespace Stubs
{
    /// <summary>
    /// Simulates a terminal. Purchase reports WairingForPin and waits up to five seconds for Abort,
    /// which declines it with AbortedCode. Above 10000 for amount plus commission, it declines with
    /// InsufficientFundsCode. Otherwise it approves. Confirm succeeds only for data marked
    /// Approved.
    /// </summary>
    public class PosTerminalStub : IPosPaymentManager
    {
        public const decimal CardBalance = 10000m;

        // Response codes: the program's text table holds their messages.
        public const int InsufficientFundsCode = 2051;
        public const int AbortedCode = 2008;

        private static readonly TimeSpan PinWait = TimeSpan.FromSeconds(5);

        private readonly ManualResetEventSlim _aborted = new ManualResetEventSlim();

        public event EventHandler<PaymentStateEventArgs> PaymentStateChanged;

        public void Open()
        {
            Raise(PosOperationStatus.NotInitialized);
        }

        public PaymentOperationResult Purchase(decimal amount, decimal commission)
        {
            Raise(PosOperationStatus.WairingForPin);

            var data = new PaymentOperationData();
            data.Values["CardNumber"] = "************4242";

            if (_aborted.Wait(PinWait))
            {
                return Decline(data, AbortedCode, "Операция прервана.");
            }

            Raise(PosOperationStatus.Processing);

            if (amount + commission > CardBalance)
            {
                return Decline(data, InsufficientFundsCode, "Недостаточно средств на карте.");
            }

            data.Values["AuthCode"] = Random.Shared.Next(100000, 1000000).ToString();
            data.Values["Rrn"] = DateTime.Now.ToString("yyMMddHHmmss");
            data.Values["OperationResult"] = "Approved";
            Raise(PosOperationStatus.ApprovedOrCompleted);

            return new PaymentOperationResult { Result = true, Data = data };
        }

        public PaymentOperationResult Confirm(PaymentOperationData data)
        {
            return new PaymentOperationResult { Result = data?.Value("OperationResult") == "Approved", Data = data };
        }

        public void Abort()
        {
            _aborted.Set();
        }

        public void Dispose()
        {
            Abort();
        }

        private PaymentOperationResult Decline(PaymentOperationData data, int responseCode, string errorDescription)
        {
            data.Values["OperationResult"] = "Declined";
            data.ErrorDescription = errorDescription;
            Raise(PosOperationStatus.Declined);

            return new PaymentOperationResult { ResponseCodeUid = responseCode, Data = data };
        }

        private void Raise(PosOperationStatus status)
        {
            PaymentStateChanged?.Invoke(this, new PaymentStateEventArgs(status));
        }
    }
}
