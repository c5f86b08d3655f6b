/*
 * Opens the clients of the payments server; each is meant for one call and then disposed.
 */
using Interfaces;
using Utilities;

namespace Dispatcher.Context
{
    public class ConnectionManager
    {
        public IPaymentsService PaymentsService => DependencyManager.Resolve<IPaymentsService>();
    }
}
