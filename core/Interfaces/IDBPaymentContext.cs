/*
 * The kiosk's payment database: named parameters stored for a pay id.
 */
namespace Interfaces.DB
{
    public interface IDBPaymentContext
    {
        void InsertPaymentParam(long payId, string name, string value);
    }
}
