/*
 * The client services of the current session; the current one is the last added.
 */
using System.Collections.Generic;
using System.Linq;
using Garvifen.BusinessObjects.Stores;
using Interfaces.ClientService;

namespace Dispatcher.Context
{
    public static class ClientServiceManager
    {
        public static List<IClientService> ClientServices { get; } = new List<IClientService>();

        public static IClientService CurrentItem => ClientServices.LastOrDefault();

        public static IClientService CreateVariable(StoreItem service)
        {
            return new ClientService(service);
        }

        public static void AddVariable(IClientService clientService)
        {
            ClientServices.Add(clientService);
        }
    }
}
