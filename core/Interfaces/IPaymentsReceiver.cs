/*
 * Takes the money of the current client services: opens their payments, pays and closes them.
 */
using Garvifen.BusinessObjects.PR;

namespace Interfaces.PaymentReceiver
{
    public interface IPaymentsReceiver
    {
        void SetState(PrState state);

        void OpenAllCurrentItems();

        void PayAllCurrentItems(bool result);

        void CloseAllCurrentItems(bool cancel, bool success);

        void PayClientServices();
    }
}
