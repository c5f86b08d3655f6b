/*
 * Takes the e-mail address to which the customer wants a payment's notifications, and stores it
 * for the payment's pay id under the notification type.
 */
using Dispatcher.Commands;
using Dispatcher.Controls;
using Dispatcher.Helpers;
using Garvifen.BusinessObjects.Payments;
using Interfaces.DB;
using Utilities;
using RelayCommand = Dispatcher.Controls.Commands.RelayCommand;

namespace Dispatcher.Xaml.MyBnk.ViewModels
{
    /// <summary>
    /// Collects an e-mail address for one payment's notifications. Next rejects an address that is
    /// empty or has no '@'. Otherwise it stores the address as a parameter of the payment, named
    /// after the notification type, and returns to the previous page. Initialize empties the field.
    /// </summary>
    public class EmailEnterViewModel : PageVM, IInitializableModel
    {
        private string _email;

        public EmailEnterViewModel(long? payId, NotificationType notificationType)
        {
            NextCommand = new RelayCommand(o =>
            {
                // The only check is non-empty text containing '@', so "a@" passes. On failure,
                // message 1002 is shown with a timeout of 20 and the page stays open.
                if (string.IsNullOrEmpty(Email) || !Email.Contains('@'))
                {
                    UIDispatcher.ShowTextMessageBox(1002, timeout: 20);
                    return;
                }

                // A null payId is stored under pay id 0, because GetValueOrDefault turns null into
                // 0.
                DependencyManager.Resolve<IDBPaymentContext>()
                    .InsertPaymentParam(payId.GetValueOrDefault(), notificationType.ToString(), Email);
                WindowCommands.LoadPreviousPage.Execute(null);
            });
        }

        public RelayCommand NextCommand { get; }

        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Initialize goes through the setter, so bound views see the cleared value.
        /// </summary>
        public void Initialize()
        {
            Email = string.Empty;
        }
    }
}
