/*
 * A service that the customer pays in the current session, with the amounts and variables of that
 * payment.
 */
using System.Collections.Generic;
using Garvifen.BusinessObjects;
using Garvifen.BusinessObjects.Stores;

namespace Interfaces.ClientService
{
    public interface IClientService
    {
        int ServiceId { get; }

        long PayId { get; set; }

        long KioskLockId { get; set; }

        decimal? UserMoneyInput { get; set; }

        decimal UserMoneyCash { get; set; }

        decimal TotalCashSum { get; set; }

        decimal CommissionByPaySum { get; }

        decimal PaySumWithCommission { get; }

        StoreItem Service { get; }

        IDictionary<string, string> Properties { get; }

        List<Variable> Variables { get; }

        bool IsValid { get; set; }

        object this[string name] { get; set; }

        object this[string name, VariableType type] { set; }
    }
}
