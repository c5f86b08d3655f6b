/*
 * The start page: the service catalog shipped with the program. One service chosen goes to its
 * amount page, several to the multiple services page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Dispatcher.Context;
using Dispatcher.Controls.Commands;
using Dispatcher.Helpers;
using Garvifen.BusinessObjects.Stores;

namespace Dispatcher.Xaml.Pages
{
    public partial class StartPage
    {
        /// <summary>
        /// Lists the catalog for the customer to choose from. Next sends one chosen item to
        /// ClientServiceContext.LoadService. It turns several into client services and opens the
        /// multiple services page. The catalog is read from Catalog.json beside the executable
        /// once, when the page type is first used, and every StartPage shares that same list.
        /// </summary>
        private static readonly List<StoreItem> StoreItems = JsonSerializer.Deserialize<List<StoreItem>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Catalog.json")));

        public StartPage()
        {
            InitializeComponent();
            Catalog.ItemsSource = StoreItems;
            NextCommand = new RelayCommand(o => Next());
            DataContext = this;
        }

        public RelayCommand NextCommand { get; }

        private void Next()
        {
            var items = Catalog.SelectedItems.Cast<StoreItem>().ToList();

            // With nothing selected, message 1001 is shown with a timeout of 10 and the page
            // stays.
            if (items.Count == 0)
            {
                UIDispatcher.ShowTextMessageBox(1001, timeout: 10);
            }
            else if (items.Count == 1)
            {
                ClientServiceContext.LoadService(items[0], false);
            }
            else
            {
                // The context is cleared before the adds, so clearing cannot drop the services
                // chosen here. Each selected item becomes one client service, in selection order.
                ModuleContext.ClientServiceContext.ClearContext();
                items.ForEach(item => ClientServiceManager.AddVariable(ClientServiceManager.CreateVariable(item)));
                UIDispatcher.LoadMultipleServicesPage();
            }
        }
    }
}
