/*
 * Stand-in for the payments server, kept in this process and shared by all its clients. It starts
 * and confirms non-cash payments ("sending" the SMS code by writing it to the log) and hands out
 * kiosk locks.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using Garvifen.BusinessObjects.Exceptions;
using Garvifen.BusinessObjects.NonCashPayments;
using Garvifen.BusinessObjects.Payments;
using Interfaces;
using log4net;

namespace Stubs
{
    public class PaymentsServiceStub : IPaymentsService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PaymentsServiceStub));

        // The SMS code of each started NCP, empty for one paid by card.
        private static readonly ConcurrentDictionary<long, string> SmsCodes = new ConcurrentDictionary<long, string>();

        private static readonly ConcurrentDictionary<long, int> KioskLocks = new ConcurrentDictionary<long, int>();

        private static long _lastNcpId;
        private static long _lastKioskLockId;

        public StartNcpResult StartNcp(InStartNcpArgs args)
        {
            if (args.PayAmount <= 0)
            {
                return new StartNcpResult { ClientDisplayMessage = "Сумма платежа должна быть больше нуля." };
            }

            var ncpId = Interlocked.Increment(ref _lastNcpId);
            var smsCode = string.Empty;

            if ((PaymentMethod) args.PayMethodId == PaymentMethod.Sms)
            {
                smsCode = Random.Shared.Next(100000, 1000000).ToString();
                Logger.Info($"SMS по платежу {ncpId}: код подтверждения {smsCode}");
            }

            SmsCodes[ncpId] = smsCode;

            return new StartNcpResult { Result = true, NcpId = ncpId, PaymentMethod = args.PayMethodId };
        }

        public ConfirmNcpResult ConfirmNcp(InConfirmNcpArgs args)
        {
            if (!SmsCodes.TryGetValue(args.NcpId, out var smsCode))
            {
                throw new StatusCodeException(404, $"Платёж {args.NcpId} не найден.");
            }

            return smsCode.Length > 0 && smsCode == args.SmsCode
                ? new ConfirmNcpResult { Result = true }
                : new ConfirmNcpResult { ClientDisplayMessage = "Неверный код из SMS." };
        }

        public long NewKioskLock(int serviceId)
        {
            var kioskLockId = Interlocked.Increment(ref _lastKioskLockId);
            KioskLocks[kioskLockId] = serviceId;
            return kioskLockId;
        }

        public void CloseKioskLock(long kioskLockId)
        {
            KioskLocks.TryRemove(kioskLockId, out _);
        }

        public void Dispose()
        {
        }
    }
}
