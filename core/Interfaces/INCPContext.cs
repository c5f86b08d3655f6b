/*
 * What the payments server answered when the current non-cash payment was started.
 */
using Garvifen.BusinessObjects.Payments;

namespace Interfaces.ClientService
{
    public interface INCPContext
    {
        long? NCPId { get; set; }

        string ClientMessage { get; set; }

        string DataResult { get; set; }

        PaymentMethod PayMethod { get; set; }
    }
}
