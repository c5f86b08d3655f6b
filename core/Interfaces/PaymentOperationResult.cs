/*
 * The result of a card terminal operation and the data it returned, keyed by PosDataKeys.
 */
using System.Collections.Generic;

namespace Interfaces.PosTerminal.Models
{
    public class PaymentOperationResult
    {
        public bool Result { get; set; }

        public int ResponseCodeUid { get; set; }

        public PaymentOperationData Data { get; set; }
    }

    public class PaymentOperationData
    {
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

        public string ErrorDescription { get; set; }

        public string Value(string key)
        {
            return Values.TryGetValue(key, out var value) ? value : null;
        }
    }
}
