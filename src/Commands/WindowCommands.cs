/*
 * The window's own commands.
 */
using System.Windows.Input;
using Dispatcher.Controls.Commands;
using Dispatcher.Helpers;

namespace Dispatcher.Commands
{
    public static class WindowCommands
    {
        /// <summary>
        /// With no predicate it is always enabled. When the history holds only the start page, the
        /// call does nothing.
        /// </summary>
        public static readonly ICommand LoadPreviousPage = new RelayCommand(o => UIDispatcher.LoadPreviousPage());
    }
}
