/*
 * Page for entering an e-mail address. With a pay id, it builds an EmailEnterViewModel for e-mail
 * notifications and sets it as both InitializeOnLoad and DataContext before the XAML loads, so
 * bindings find it at once. The parameterless constructor sets no data context. Initialization
 * closes the kiosk lock.
 */
using Dispatcher.Context;
using Dispatcher.Xaml.MyBnk.ViewModels;
using System;

namespace Dispatcher.Xaml.MyBnk
{
    public partial class EmailEnter
    {
        public EmailEnter()
        {
            InitializeComponent();
        }

        public EmailEnter(long? payId)
        {
            InitializeOnLoad = new EmailEnterViewModel(payId, Garvifen.BusinessObjects.Payments.NotificationType.Email);
            DataContext = InitializeOnLoad;
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Runs once the page's XAML is initialized and passes null as the lock.
            RequisitesValidator.CloseKioskLock(null);
        }
    }
}
