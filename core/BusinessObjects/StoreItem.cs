/*
 * An entry of the kiosk's service catalog: the service and the commission taken on it.
 */
namespace Garvifen.BusinessObjects.Stores
{
    public class StoreItem
    {
        public Service Service { get; set; }

        public decimal CommissionPercent { get; set; }
    }
}
