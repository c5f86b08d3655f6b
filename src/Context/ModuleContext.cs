/*
 * The parts of the payment module that the view models share.
 */
using Interfaces.PaymentReceiver;
using Utilities;

namespace Dispatcher.Context
{
    public static class ModuleContext
    {
        public static ConnectionManager ConnectionManager { get; } = new ConnectionManager();

        public static RequisitesValidator RequisitesValidator { get; } = new RequisitesValidator();

        /// <summary>
        /// Resolved on every read, so it returns whatever the registered factory gives; the start
        /// registers one shared instance. Reading it before registration throws
        /// KeyNotFoundException.
        /// </summary>
        public static IPaymentsReceiver PaymentsReceiver => DependencyManager.Resolve<IPaymentsReceiver>();

        public static ClientServiceContext ClientServiceContext { get; } = new ClientServiceContext();
    }
}
