/*
 * The rules that the payment jobs rest on: a client service's sums and variables, the current
 * client service, kiosk locks on the server stand-in, and the payments receiver's records in the
 * SQLite payment database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dispatcher.Context;
using Garvifen.BusinessObjects;
using Garvifen.BusinessObjects.Stores;
using Interfaces;
using Interfaces.ClientService;
using Microsoft.Data.Sqlite;
using Stubs;
using Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Checks the rules that client services and payments rely on. Each test starts from an empty
    /// static client service list and a fresh stub payments service. Services are added through
    /// AddService. Payment tests write to their own SQLite file, which ReadParams queries directly.
    /// </summary>
    public class PaymentTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own database file
        /// name.
        /// </summary>
        private readonly string _dbPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        /// <summary>
        /// ClientServiceManager's list is static and shared, so it is emptied here; this is also
        /// why test parallelization is disabled for the assembly.
        /// </summary>
        public PaymentTests()
        {
            ClientServiceManager.ClientServices.Clear();
            DependencyManager.Register<IPaymentsService>(() => new PaymentsServiceStub());
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the file open, so the pools are cleared before
            // the file is deleted.
            SqliteConnection.ClearAllPools();
            File.Delete(_dbPath);
        }

        [Fact]
        public void CommissionIsThePercentOfTheAmountInCents()
        {
            var clientService = AddService(33.33m);

            // 1.5% of 33.33 is 0.49995, which is expected as 0.50. The sum with commission is then
            // 33.33 + 0.50 = 33.83.
            Assert.Equal(0.50m, clientService.CommissionByPaySum);
            Assert.Equal(33.83m, clientService.PaySumWithCommission);
        }

        [Fact]
        public void PropertiesAreTheSystemVariablesAndANameHoldsOneValue()
        {
            var clientService = AddService(10m);
            clientService["Account", VariableType.System] = 1;
            // The second write replaces the first, so Properties expects one Account entry, held
            // as the string "12345". The variable set without a type below must not appear in
            // Properties.
            clientService["Account", VariableType.System] = 12345;
            clientService["ClientService.UserMoneyInput"] = 10m;

            Assert.Equal(new Dictionary<string, string> { ["Account"] = "12345" }, clientService.Properties);
            Assert.Equal(10m, clientService["ClientService.UserMoneyInput"]);
        }

        [Fact]
        public void CurrentItemIsTheLastAdded()
        {
            AddService(1m);
            var last = AddService(2m);

            Assert.Same(last, ClientServiceManager.CurrentItem);
        }

        [Fact]
        public void TheFirstKioskLockGivesThePayIdAndNullClosesTheCurrentLock()
        {
            var clientService = AddService(10m);
            var validator = new RequisitesValidator();

            // The service under test is the last one added, so it is the current item that the
            // lock calls act on.
            validator.SetNewKioskLock(clientService);
            var payId = clientService.PayId;
            Assert.True(payId > 0);
            Assert.Equal(payId, clientService.KioskLockId);

            // A second lock gives a new lock id but leaves PayId as the first lock set it, as
            // checked after closing.
            validator.SetNewKioskLock(clientService);
            Assert.NotEqual(payId, clientService.KioskLockId);

            // Null closes the current item's lock. That sets its KioskLockId to 0 but keeps its
            // PayId.
            RequisitesValidator.CloseKioskLock(null);
            Assert.Equal(0, clientService.KioskLockId);
            Assert.Equal(payId, clientService.PayId);
        }

        [Fact]
        public void PayClientServicesPaysEachCurrentServiceUnderItsOwnPayId()
        {
            var receiver = new PaymentsReceiver(new DBPaymentContext(_dbPath));
            var first = AddService(100m);
            var second = AddService(50m);

            receiver.PayClientServices();

            Assert.NotEqual(first.PayId, second.PayId);
            foreach (var clientService in new[] { first, second })
            {
                // Each state change adds a row, so the joined values list the states in the order
                // they were recorded. For 100 at 1.5%, both cash sums are expected to be 101.50.
                Assert.Equal("Opened Paid Completed", ReadParams(clientService.PayId, PaymentsReceiver.StateParam));
                Assert.Equal(clientService.PaySumWithCommission, clientService.TotalCashSum);
                Assert.Equal(clientService.PaySumWithCommission, clientService.UserMoneyCash);
            }
        }

        [Fact]
        public void AFailedPaymentTakesNoMoneyAndIsRecordedFailedOrCanceled()
        {
            var paymentContext = new DBPaymentContext(_dbPath);
            var receiver = new PaymentsReceiver(paymentContext);
            var clientService = AddService(100m);

            // The steps run one by one: unpaid, then closed as failed, then closed again as
            // canceled, giving four state rows.
            receiver.OpenAllCurrentItems();
            receiver.PayAllCurrentItems(false);
            receiver.CloseAllCurrentItems(cancel: false, success: false);
            receiver.CloseAllCurrentItems(cancel: true, success: false);
            // A declined card leaves some terminal data empty.
            paymentContext.InsertPaymentParam(clientService.PayId, "AuthCode", null);

            Assert.Equal("Opened NotPaid Failed Canceled", ReadParams(clientService.PayId, PaymentsReceiver.StateParam));
            Assert.Equal("null", ReadParams(clientService.PayId, "AuthCode"));
            Assert.Equal(0m, clientService.TotalCashSum);
        }

        private static IClientService AddService(decimal? amount)
        {
            // Every test service has service id 7 and 1.5% commission, so only the amount differs
            // between services.
            var clientService = ClientServiceManager.CreateVariable(
                new StoreItem { Service = new Service { Id = 7 }, CommissionPercent = 1.5m });
            clientService.UserMoneyInput = amount;
            ClientServiceManager.AddVariable(clientService);
            return clientService;
        }

        private string ReadParams(long payId, string name)
        {
            // Each call opens its own connection. All values of the named parameter for the pay id
            // are joined with single spaces, and NULL is shown as "null".
            using (var connection = new SqliteConnection($"Data Source={_dbPath}"))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT group_concat(ifnull(Value, 'null'), ' ') FROM PaymentParams WHERE PayId = $payId AND Name = $name";
                command.Parameters.AddWithValue("$payId", payId);
                command.Parameters.AddWithValue("$name", name);
                return (string) command.ExecuteScalar();
            }
        }
    }
}
