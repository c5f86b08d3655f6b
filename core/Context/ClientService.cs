/*
 * A client service for one catalog item. The indexers read and write its variables; its properties
 * are the System ones. The commission is the item's percent of the entered amount, in cents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvifen.BusinessObjects;
using Garvifen.BusinessObjects.Stores;
using Interfaces.ClientService;

namespace Dispatcher.Context
{
    public class ClientService : IClientService
    {
        public ClientService(StoreItem service)
        {
            Service = service;
        }

        public int ServiceId => Service.Service.Id;

        public long PayId { get; set; }

        public long KioskLockId { get; set; }

        public decimal? UserMoneyInput { get; set; }

        public decimal UserMoneyCash { get; set; }

        public decimal TotalCashSum { get; set; }

        /// <summary>
        /// Rounds to two places with midpoints away from zero, and counts no input as 0. For
        /// example, 150.00 at 2.5 percent gives 150 × 2.5 / 100 = 3.75, and 10.10 at 1.5 percent
        /// gives 0.1515, which rounds to 0.15.
        /// </summary>
        public decimal CommissionByPaySum =>
            Math.Round(UserMoneyInput.GetValueOrDefault() * Service.CommissionPercent / 100, 2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// The entered amount plus that commission, for example 150.00 + 3.75 = 153.75. It is 0
        /// when nothing was entered.
        /// </summary>
        public decimal PaySumWithCommission => UserMoneyInput.GetValueOrDefault() + CommissionByPaySum;

        public StoreItem Service { get; }

        /// <summary>
        /// Built anew from the System variables on every read. Names set through the indexers are
        /// unique, because the setter removes earlier entries first.
        /// </summary>
        public IDictionary<string, string> Properties =>
            Variables.Where(v => v.Type == VariableType.System).ToDictionary(v => v.Name, v => v.Value?.ToString());

        public List<Variable> Variables { get; } = new List<Variable>();

        public bool IsValid { get; set; }

        public object this[string name]
        {
            // Null when no variable has the name. LastOrDefault picks the newest if entries added
            // straight to Variables share a name.
            get => Variables.LastOrDefault(v => v.Name == name)?.Value;
            // A plain assignment always stores a Temporary variable, replacing even a System one
            // of the same name.
            set => this[name, VariableType.Temporary] = value;
        }

        public object this[string name, VariableType type]
        {
            set
            {
                // Removes every variable of this name, whatever its type, before adding. The name
                // then appears once, at the end of the list.
                Variables.RemoveAll(v => v.Name == name);
                Variables.Add(new Variable(name, value, type));
            }
        }
    }
}
