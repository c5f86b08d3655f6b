/*
 * Runs work on a background thread or, waiting for it, on the UI thread.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Dispatcher.Helpers
{
    public static class Run
    {
        public static void OnBackgroundThread(Action action)
        {
            Task.Run(action);
        }

        public static void OnUiThread(object owner, Action action)
        {
            ((owner as DispatcherObject)?.Dispatcher ?? Application.Current.Dispatcher).Invoke(action);
        }
    }
}
