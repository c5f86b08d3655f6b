/*
 * The arguments and results of the payments server's calls that start and confirm a non-cash
 * payment (NCP).
 */
using System.Collections.Generic;

namespace Garvifen.BusinessObjects.NonCashPayments
{
    /// <summary>
    /// Arguments of StartNcp. Props is a name-to-object map and stays null unless a caller sets it.
    /// </summary>
    public class InStartNcpArgs
    {
        public decimal PayAmount { get; set; }

        public decimal CommAmount { get; set; }

        public int PayMethodId { get; set; }

        public int ServiceId { get; set; }

        public long PayId { get; set; }

        public Dictionary<string, object> Props { get; set; }
    }

    public class InConfirmNcpArgs
    {
        public long NcpId { get; set; }

        public string SmsCode { get; set; }
    }

    public class ConfirmNcpResult
    {
        public bool Result { get; set; }

        public string ClientDisplayMessage { get; set; }
    }

    /// <summary>
    /// Extends the confirm result, so every start result also carries Result and
    /// ClientDisplayMessage. NcpId is nullable, so a start can answer without an id.
    /// </summary>
    public class StartNcpResult : ConfirmNcpResult
    {
        public long? NcpId { get; set; }

        public string DataResult { get; set; }

        public int PaymentMethod { get; set; }
    }
}
