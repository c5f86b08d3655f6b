/*
 * What the payments server answered when the current non-cash payment was started.
 */
using Garvifen.BusinessObjects.Payments;
using Interfaces.ClientService;

namespace Dispatcher.Context
{
    public class NCPContext : INCPContext
    {
        public long? NCPId { get; set; }

        public string ClientMessage { get; set; }

        public string DataResult { get; set; }

        public PaymentMethod PayMethod { get; set; }
    }
}
