/*
 * Drives a card-terminal payment for all current client services. Initialize subscribes to
 * terminal state events and, on a background thread, starts the NCP for the summed amounts; on
 * success StartPay runs. StartPay opens the payment items, runs Purchase and records the terminal
 * data per service, then runs Confirm and closes the items. Exit then either loads the final page
 * or rebuilds the context and returns to amount entry. The constructor puts the payments receiver
 * in manual mode and Uninitialize restores Ready. The _canceled flag stops StartPay early and lets
 * Exit run only once.
 */
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Helpers;
using Interfaces.ClientService;
using Interfaces.DB;
using Interfaces.PosTerminal;
using Interfaces.PosTerminal.Enums;
using Garvifen.BusinessObjects;
using Garvifen.BusinessObjects.NonCashPayments;
using Garvifen.BusinessObjects.PR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Interfaces.PaymentReceiver;
using Interfaces.PosTerminal.Events;
using Interfaces.PosTerminal.Models;
using Garvifen.BusinessObjects.DataKeys;
using Utilities;
using Utilities.ExtensionHelpers;
using RelayCommand = Dispatcher.Controls.Commands.RelayCommand;

namespace Dispatcher.Xaml.NCP.ViewModels
{
    public class PosPayViewModel : NcpBase, IInitializableModel, IUninitializableModel
    {
        /// <summary>
        /// Serializes state-change handling across event threads. Because it is static, it is
        /// shared by all instances.
        /// </summary>
        private static readonly object Locker = new object();
        /// <summary>
        /// Shared by the terminal sequence in StartPay and by ClearContext, so the context is not
        /// rebuilt while a purchase or confirm is running.
        /// </summary>
        private static readonly object OperationLocker = new object();

        private IDBPaymentContext _paymentContextManager;

        private readonly IPosPaymentManager _posManager;
        private readonly IPaymentsReceiver _paymentsReceiver;

        /// <summary>
        /// Volatile so the first, unlocked comparison in the state handler sees the latest value.
        /// </summary>
        private volatile PosOperationStatus _currentState;

        private IDBPaymentContext PaymentContextManager
        {
            get
            {
                return _paymentContextManager ??
                       (_paymentContextManager = DependencyManager.Resolve<IDBPaymentContext>());
            }
        }

        private bool _paymentStarted;
        private bool _canceled;

        /// <summary>
        /// Statuses that do not yet count as payment started. Any other status sets
        /// _paymentStarted, which disables GoBackCommand.
        /// </summary>
        private readonly List<PosOperationStatus> _notPaymentStartedStatuses = new List<PosOperationStatus>
        {
            PosOperationStatus.WairingForPin, PosOperationStatus.NotInitialized
        };

        public PosPayViewModel()
        {
            _posManager = DependencyManager.Resolve<IPosPaymentManager>();

            // Привязываем платежи вручную
            _paymentsReceiver = DependencyManager.Resolve<IPaymentsReceiver>();
            _paymentsReceiver.SetState(PrState.Manual);

            // Going back only aborts the terminal. It is allowed only until the terminal reports a
            // status outside _notPaymentStartedStatuses.
            GoBackCommand = new RelayCommand(o => _posManager?.Abort(), o => !_paymentStarted);
        }

        public RelayCommand GoBackCommand { get; }

        public void Initialize()
        {
            _posManager.PaymentStateChanged += PosManagerOnPaymentStateChanged;

            Run.OnBackgroundThread(
                () =>
                {
                    // Amount and commission are summed over every client service. The payment id,
                    // service and properties come from the current one.
                    StartNcp(new InStartNcpArgs
                    {
                        PayAmount = ClientServiceManager.ClientServices.Sum(x => x.UserMoneyInput.GetValueOrDefault()),
                        CommAmount = ClientServiceManager.ClientServices.Sum(x => x.CommissionByPaySum),
                        PayMethodId = (int) ClientServiceContext.PayMethod,
                        ServiceId = ClientService.ServiceId,
                        PayId = GetPayId(ClientService),
                        Props = ClientService.Properties.ToDictionary(pair => pair.Key, pair => (object) pair.Value)
                    }, StartPay);
                });
        }

        /// <summary>
        /// Checks the state, takes the lock, then checks again, so a repeated status raised from
        /// several threads is handled once.
        /// </summary>
        private void PosManagerOnPaymentStateChanged(object sender, PaymentStateEventArgs e)
        {
            if (_currentState == e.OperationStatus)
            {
                return;
            }

            lock (Locker)
            {
                if (_currentState == e.OperationStatus)
                {
                    return;
                }

                Logger.InfoFormat($"Pos status changed to <{e.OperationStatus}>");

                _currentState = e.OperationStatus;

                // Refreshes command states so GoBackCommand's CanExecute reflects the new status.
                UpdateButtonsState();

                // Once set, _paymentStarted is never cleared here, so going back stays disabled
                // for the rest of the payment.
                if (_paymentStarted == false && _notPaymentStartedStatuses.Contains(_currentState) == false)
                {
                    _paymentStarted = true;
                }

                // Every new status restarts the UI timer. Approval stops it and shows wait window
                // 2123 instead.
                UIDispatcher.StartTimer();

                if (e.OperationStatus == PosOperationStatus.ApprovedOrCompleted)
                {
                    UIDispatcher.StopTimer();
                    UIDispatcher.ShowWaitWindow(2123);
                }
            }
        }

        private void UpdateButtonsState()
        {
            // CommandManager must be invalidated on the UI thread, while status events arrive on
            // other threads.
            Run.OnUiThread(this, CommandManager.InvalidateRequerySuggested);
        }

        private void StartPay()
        {
            PaymentOperationResult lastOperation = null;
            var success = false;

            try
            {
                ModuleContext.PaymentsReceiver.OpenAllCurrentItems();

                Logger.Info($"PayId = {GetPayId(ClientService)}. Начинаем оплату через POS терминал.");

                // _canceled is checked before and after opening the terminal, so a payment that
                // already exited never reaches Purchase.
                if (_canceled)
                {
                    return;
                }

                lock (OperationLocker)
                {
                    _posManager.Open();

                    if (_canceled)
                    {
                        return;
                    }

                    // Example: services with inputs 100 and 50 and commissions 2 and 1 call
                    // Purchase(150, 3).
                    lastOperation = _posManager.Purchase(
                        ClientServiceManager.ClientServices.Sum(x => x.UserMoneyInput.GetValueOrDefault()),
                        ClientServiceManager.ClientServices.Sum(x => x.CommissionByPaySum));

                    Logger.Info(
                        $"PayId = {GetPayId(ClientService)}. Purchase через POS терминал. Результат = {lastOperation.Result}.");

                    // Items are marked paid with the Purchase result before Confirm runs.
                    ModuleContext.PaymentsReceiver.PayAllCurrentItems(lastOperation.Result);

                    if (lastOperation.Data != null)
                    {
                        // Сохраняем в переменные клиентской услуги
                        foreach (var clientService in ClientServiceManager.ClientServices)
                        {
                            // Every payment info key except OperationResult is saved for each
                            // service. It is stored as a temporary variable and as a payment
                            // parameter under that service's own pay id.
                            foreach (var paymentInfoKey in PosDataKeys.PaymentInfoKeys.Where(x =>
                                x != "OperationResult"))
                            {
                                clientService.Variables.Add(new Variable(paymentInfoKey,
                                    lastOperation.Data.Value(paymentInfoKey), VariableType.Temporary));
                                PaymentContextManager.InsertPaymentParam(GetPayId(clientService), paymentInfoKey,
                                    lastOperation.Data.Value(paymentInfoKey));
                            }
                        }
                    }

                    // Confirm runs only after a successful purchase that has not been canceled.
                    // Without it, success stays false and no OperationResult parameter is written.
                    if (lastOperation.Result && !_canceled)
                    {
                        lastOperation = _posManager.Confirm(lastOperation.Data);

                        Logger.Info($"PayId = {GetPayId(ClientService)}. Confirm через POS терминал. Результат = {lastOperation.Result}.");

                        success = lastOperation.Result;

                        // Сохраняем в историю операцию по POS терминалу (успешно/неуспешно)
                        foreach (var clientService in ClientServiceManager.ClientServices)
                        {
                            PaymentContextManager.InsertPaymentParam(GetPayId(clientService), "OperationResult", success.ToString());
                        }
                    }

                    // Закрываем текущие платежи
                    ModuleContext.PaymentsReceiver.CloseAllCurrentItems(cancel: false, success);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }
            finally
            {
                // Runs even after an exception, then with success false and possibly no operation
                // result.
                Exit(lastOperation, success);
            }
        }

        private void Exit(PaymentOperationResult lastOperation, bool result)
        {
            // Only the first call gets past this check. Setting _canceled also stops a StartPay
            // still in progress.
            if (_canceled)
            {
                return;
            }

            _canceled = true;

            _posManager?.Abort();

            if (result)
            {
                Logger.Info($" PayId = {GetPayId(ClientService)}. Оплата через POS терминал прошла успешно.");

                // Переключаемся на последнюю страницу (Финиш) с перепечаткой чеков
                UIDispatcher.LoadFinalPage(ClientServiceManager.ClientServices);
                return;
            }

            Logger.Info($"PayId = {GetPayId(ClientService)} POS ошибка: {lastOperation?.Data?.ErrorDescription}");

            // Read before ClearContext rebuilds the context.
            var isMultiService = ClientServiceContext.IsMultiService;

            // Если платеж по POS-терминалу неуспешен, то переключаемся на страницу суммы платежа (ввод денег) 
            // с уменьшением комиссии на ранее списанную при запросе платежа

            ClearContext(ClientServiceManager.ClientServices.ToList());

            // Detaches from the terminal and returns the payments receiver to Ready before
            // navigating.
            Uninitialize();

            if (isMultiService)
            {
                UIDispatcher.LoadMultipleServicesPage();
            }
            else
            {
                ClientServiceContext.LoadService(ClientService.Service, true);
            }
            
            // Shows the terminal's response code, or 2008 when no operation result exists.
            UIDispatcher.ShowTextMessageBox(lastOperation?.ResponseCodeUid ?? 2008, timeout: 30);
        }

        /// <summary>
        /// Replaces each client service with a new one for the same service. The new one keeps the
        /// entered amount and properties, as system variables, and is marked valid with online
        /// validation required. Afterwards, services that are not valid are removed. Errors are
        /// logged and swallowed, so Exit still navigates.
        /// </summary>
        private static void ClearContext(ICollection<IClientService> clientServices)
        {
            try
            {
                lock (OperationLocker)
                {
                    var newClientServices = new List<IClientService>(clientServices.Count);

                    foreach (var clientService in clientServices)
                    {
                        var newClientService = ClientServiceManager.CreateVariable(clientService.Service);
                        newClientService["ClientService.UserMoneyInput"] = clientService.UserMoneyInput;
                        newClientService["ClientService.RequireOnlineValidation"] = true;
                        newClientService.IsValid = true;
                        clientService.Properties.Foreach(v =>
                            newClientService[v.Key, VariableType.System] = v.Value);
                        newClientServices.Add(newClientService);
                    }

                    ModuleContext.ClientServiceContext.ClearContext();

                    newClientServices.ForEach(cs => ClientServiceManager.AddVariable(cs));

                    ModuleContext.ClientServiceContext.RemoveInvalidServices();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Detaches the state handler, disposes the terminal manager and switches the payments
        /// receiver back to Ready, undoing the constructor and Initialize.
        /// </summary>
        public void Uninitialize()
        {
            _posManager.PaymentStateChanged -= PosManagerOnPaymentStateChanged;
            _posManager?.Dispose();
            if(_posManager != null) 
                _posManager.PaymentStateChanged -= PosManagerOnPaymentStateChanged;
            _paymentsReceiver.SetState(PrState.Ready);
        }
    }
}
