/*
 * Lists the payment methods and makes the one chosen the session's payment method.
 */
using System;
using System.Windows.Controls;
using Dispatcher.Context;
using Garvifen.BusinessObjects.Payments;

namespace Dispatcher.Controls
{
    public class PaymentMethodSelector : ListBox
    {
        public PaymentMethodSelector()
        {
            ItemsSource = Enum.GetValues(typeof(PaymentMethod));
            SelectedItem = ClientServiceContext.PayMethod;
            SelectionChanged += (sender, e) => ClientServiceContext.PayMethod = (PaymentMethod) SelectedItem;
        }
    }
}
