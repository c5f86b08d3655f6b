/*
 * How a payment is made and how the customer is notified of it.
 */
namespace Garvifen.BusinessObjects.Payments
{
    public enum PaymentMethod
    {
        BankCard,
        Sms
    }

    public enum NotificationType
    {
        Email
    }
}
