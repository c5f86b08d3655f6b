/*
 * The keys of the data that the card terminal returns with a payment.
 */
namespace Garvifen.BusinessObjects.DataKeys
{
    public static class PosDataKeys
    {
        public static readonly string[] PaymentInfoKeys = { "CardNumber", "AuthCode", "Rrn", "OperationResult" };
    }
}
