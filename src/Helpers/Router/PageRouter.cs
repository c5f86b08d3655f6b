/*
 * The order of the pages of one payment method: after the amount page, the card page for BankCard
 * and the SMS confirmation page for Sms.
 */
using Dispatcher.Controls;
using Dispatcher.Xaml.NCP;
using Garvifen.BusinessObjects.Payments;

namespace Dispatcher.Helpers.Router
{
    public class PageRouter
    {
        private readonly PaymentMethod _payMethod;

        public PageRouter(PaymentMethod payMethod)
        {
            _payMethod = payMethod;
        }

        public void LoadNextPage(Page current)
        {
            if (current is OneServiceAmountEnter)
            {
                UIDispatcher.LoadPage(() => _payMethod == PaymentMethod.Sms ? new SMSConfirm() : (Page) new PosPay());
            }
        }
    }
}
