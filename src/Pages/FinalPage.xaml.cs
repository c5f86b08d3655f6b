/*
 * The final page: the paid services, and an e-mail page for the current one. Next clears the
 * context and goes back to the start page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dispatcher.Context;
using Dispatcher.Controls.Commands;
using Dispatcher.Helpers;
using Dispatcher.Xaml.MyBnk;
using Interfaces.ClientService;

namespace Dispatcher.Xaml.Pages
{
    public partial class FinalPage
    {
        public FinalPage(IEnumerable<IClientService> clientServices)
        {
            InitializeComponent();
            Services.ItemsSource = clientServices.ToList();
            NextCommand = new RelayCommand(o =>
            {
                ModuleContext.ClientServiceContext.ClearContext();
                UIDispatcher.LoadStartPage();
            });
            DataContext = this;
        }

        public RelayCommand NextCommand { get; }

        private void EmailButton_OnClick(object sender, RoutedEventArgs e)
        {
            UIDispatcher.LoadPage(() => new EmailEnter(ClientServiceManager.CurrentItem.PayId));
        }
    }
}
