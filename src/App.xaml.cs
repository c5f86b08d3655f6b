/*
 * The start: configures the log, registers the payments server and card terminal stand-ins, the
 * payment database and the payments receiver, then opens the main window on the start page.
 */
using System;
using System.IO;
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Helpers;
using Interfaces;
using Interfaces.DB;
using Interfaces.PaymentReceiver;
using Interfaces.PosTerminal;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using Stubs;
using Utilities;

namespace Dispatcher
{
    public partial class App
    {
        public App()
        {
            // Lets a decimal amount be typed point by point into a box bound on every change.
            FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var appender = new FileAppender
            {
                File = Path.Combine(AppContext.BaseDirectory, "kiosk.log"),
                Layout = new PatternLayout("%date %-5level %logger - %message%newline")
            };
            appender.ActivateOptions();
            BasicConfigurator.Configure(appender);

            var paymentContext = new DBPaymentContext(Path.Combine(AppContext.BaseDirectory, "payments.db"));
            var paymentsReceiver = new PaymentsReceiver(paymentContext);

            DependencyManager.Register<IPaymentsService>(() => new PaymentsServiceStub());
            DependencyManager.Register<IPosPaymentManager>(() => new PosTerminalStub());
            DependencyManager.Register<IDBPaymentContext>(() => paymentContext);
            DependencyManager.Register<IPaymentsReceiver>(() => paymentsReceiver);

            new MainWindow().Show();
            UIDispatcher.LoadStartPage();
        }
    }
}
