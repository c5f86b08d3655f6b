/*
 * These helpers run the server calls that start and confirm a non-cash payment, and work out the
 * payment id those calls carry. StartNcp and ConfirmNcp each open a PaymentsService for a single
 * call. They invoke the caller's success callback only when the result reports success; otherwise
 * they show the server's message or a fixed fallback message. StartNcp also stores the server's
 * NCP id, message and data in the shared NCP context, which SMS confirmation later reads. Both
 * calls block, so the derived view models run them on a background thread.
 */
using Interfaces.ClientService;
using Garvifen.BusinessObjects.NonCashPayments;
using Garvifen.BusinessObjects.Payments;
using System;
using Dispatcher.Commands;
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Helpers;

namespace Dispatcher.Xaml.NCP.ViewModels
{
    public class NcpBase : PageVM
    {
        /// <summary>
        /// Static, so every derived view model reads and writes the same NCP context object.
        /// </summary>
        protected static INCPContext NcpContext => ClientServiceContext.NCPContext;

        /// <summary>
        /// Read again on every access, so it always gives the client service that is current at
        /// that moment.
        /// </summary>
        protected static IClientService ClientService => ClientServiceManager.CurrentItem;

        protected static void StartNcp(InStartNcpArgs args, Action onSuccessCallback)
        {
            try
            {
                Logger.InfoFormat("Валидация рекзизитов {0}...", args);

                using (var ps = ModuleContext.ConnectionManager.PaymentsService)
                {
                    var result = ps.StartNcp(args);
                    Logger.InfoFormat("Результат валидации: {0}", result);

                    // These are stored before the result is checked, so the NCP id and message are
                    // kept even when validation fails.
                    NcpContext.NCPId = result.NcpId;
                    NcpContext.ClientMessage = result.ClientDisplayMessage;
                    NcpContext.DataResult = result.DataResult;

                    if (result.Result)
                    {
                        // The payment method is taken from the server result. The dialog window is
                        // closed before the callback runs.
                        NcpContext.PayMethod = (PaymentMethod) result.PaymentMethod;
                        UIDispatcher.CloseDialogWindow();
                        onSuccessCallback();
                    }
                    else if (!string.IsNullOrEmpty(result.ClientDisplayMessage))
                    {
                        // On failure the customer is sent back to the previous page before the
                        // message is shown. A server message is appended; without one, fixed
                        // message 1755 is shown.
                        WindowCommands.LoadPreviousPage.Execute(null);
                        UIDispatcher.ShowTextMessageBox(result.ClientDisplayMessage, timeout: 20, append: true);
                    }
                    else
                    {
                        WindowCommands.LoadPreviousPage.Execute(null);
                        UIDispatcher.ShowTextMessageBox(1755, timeout: 20);
                    }
                }
            }
            catch (Exception ex)
            {
                // The success callback runs inside this try, so an exception thrown by it also
                // ends here and sends the customer back with the validation error.
                Logger.Error(ex.Message, ex);
                WindowCommands.LoadPreviousPage.Execute(null);
                UIDispatcher.ShowValidationErrorMessage();
            }
        }

        /// <summary>
        /// Unlike StartNcp, a failed confirmation does not navigate away, so the customer stays on
        /// the current page. It also writes nothing to the NCP context.
        /// </summary>
        protected static void ConfirmNcp(InConfirmNcpArgs args, Action onSuccessCallback)
        {
            try
            {
                using (var ps = ModuleContext.ConnectionManager.PaymentsService)
                {
                    var result = ps.ConfirmNcp(args);

                    if (result.Result)
                    {
                        onSuccessCallback();
                    }
                    else if (!string.IsNullOrEmpty(result.ClientDisplayMessage))
                    {
                        UIDispatcher.ShowTextMessageBox(result.ClientDisplayMessage, timeout: 20, append: true);
                    }
                    else 
                    {
                        UIDispatcher.ShowTextMessageBox(1756, timeout: 20);
                    }
                }
            }
            catch (Garvifen.BusinessObjects.Exceptions.StatusCodeException ex)
            {
                // Status-code failures are logged by message only, and other exceptions with their
                // stack trace; both show the same validation error.
                Logger.Error(ex.Message);
                UIDispatcher.ShowValidationErrorMessage();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
                UIDispatcher.ShowValidationErrorMessage();
            }
        }

        /// <summary>
        /// Prefers KioskLockId when it is non-zero, otherwise PayId. If that id is zero or
        /// negative, a new kiosk lock is requested and the ids are read again. Example: KioskLockId
        /// 0 and PayId 0 trigger SetNewKioskLock; the result is then the new KioskLockId if it
        /// became non-zero, else PayId.
        /// </summary>
        protected static long GetPayId(IClientService clientService)
        {
            var id = clientService.KioskLockId != 0 ? clientService.KioskLockId : clientService.PayId;

            if (id <= 0)
            {
                ModuleContext.RequisitesValidator.SetNewKioskLock(clientService);
            }

            return clientService.KioskLockId == 0 ? clientService.PayId : clientService.KioskLockId;
        }
    }
}
