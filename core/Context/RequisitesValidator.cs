/*
 * Takes and closes the kiosk lock of a client service on the payments server. The first lock also
 * gives the payment its pay id, which stays after the lock is closed.
 */
using Interfaces.ClientService;

namespace Dispatcher.Context
{
    public class RequisitesValidator
    {
        public void SetNewKioskLock(IClientService clientService)
        {
            using (var ps = new ConnectionManager().PaymentsService)
            {
                clientService.KioskLockId = ps.NewKioskLock(clientService.ServiceId);
            }

            if (clientService.PayId == 0)
            {
                clientService.PayId = clientService.KioskLockId;
            }
        }

        // Null closes the lock of the current client service.
        public static void CloseKioskLock(IClientService clientService)
        {
            clientService = clientService ?? ClientServiceManager.CurrentItem;

            if (clientService == null || clientService.KioskLockId == 0)
            {
                return;
            }

            using (var ps = new ConnectionManager().PaymentsService)
            {
                ps.CloseKioskLock(clientService.KioskLockId);
            }

            clientService.KioskLockId = 0;
        }
    }
}
