/*
 * The base of the page models: change notification, the log, and the sums of the current client
 * service.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Dispatcher.Context;
using log4net;

namespace Dispatcher.Controls
{
    public class PageVM : INotifyPropertyChanged
    {
        protected static readonly ILog Logger = LogManager.GetLogger(typeof(PageVM));

        public event PropertyChangedEventHandler PropertyChanged;

        public decimal PaySumWithCommission => ClientServiceManager.CurrentItem?.PaySumWithCommission ?? 0;

        public decimal TotalCashSum => ClientServiceManager.CurrentItem?.TotalCashSum ?? 0;

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
