/*
 * The client of the payments server: non-cash payments and the kiosk locks of the pay ids.
 */
using System;
using Garvifen.BusinessObjects.NonCashPayments;

namespace Interfaces
{
    public interface IPaymentsService : IDisposable
    {
        StartNcpResult StartNcp(InStartNcpArgs args);

        ConfirmNcpResult ConfirmNcp(InConfirmNcpArgs args);

        long NewKioskLock(int serviceId);

        void CloseKioskLock(long kioskLockId);
    }
}
