/*
 * Gives the router of the pages that a payment method goes through.
 */
using Garvifen.BusinessObjects.Payments;

namespace Dispatcher.Helpers.Router
{
    public static class RouterFactory
    {
        public static PageRouter GetRouter(PaymentMethod payMethod)
        {
            return new PageRouter(payMethod);
        }
    }
}
