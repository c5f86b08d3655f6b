/*
 * Raised by the card terminal when its status changes.
 */
using System;
using Interfaces.PosTerminal.Enums;

namespace Interfaces.PosTerminal.Events
{
    public class PaymentStateEventArgs : EventArgs
    {
        public PaymentStateEventArgs(PosOperationStatus operationStatus)
        {
            OperationStatus = operationStatus;
        }

        public PosOperationStatus OperationStatus { get; }
    }
}
