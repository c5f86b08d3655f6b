/*
 * The payment session of the current customer: the client services, the NCP context and the
 * chosen payment method, and the loading of a service's amount page.
 */
using Dispatcher.Helpers;
using Dispatcher.Xaml.NCP;
using Garvifen.BusinessObjects.Payments;
using Garvifen.BusinessObjects.Stores;
using Interfaces.ClientService;

namespace Dispatcher.Context
{
    public class ClientServiceContext
    {
        public static INCPContext NCPContext { get; private set; } = new NCPContext();

        public static PaymentMethod PayMethod { get; set; }

        public static bool IsMultiService => ClientServiceManager.ClientServices.Count > 1;

        public static void LoadService(StoreItem service, bool keepContext)
        {
            if (!keepContext)
            {
                ModuleContext.ClientServiceContext.ClearContext();
                ClientServiceManager.AddVariable(ClientServiceManager.CreateVariable(service));
            }

            UIDispatcher.LoadPage(() => new OneServiceAmountEnter(), fromStartPage: true);
        }

        public void ClearContext()
        {
            ClientServiceManager.ClientServices.Clear();
            NCPContext = new NCPContext();
        }

        public void RemoveInvalidServices()
        {
            ClientServiceManager.ClientServices.RemoveAll(clientService => !clientService.IsValid);
        }
    }
}
