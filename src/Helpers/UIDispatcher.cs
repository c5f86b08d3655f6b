/*
 * Loads the pages into the main window and shows its dialogs and messages. Every member may be
 * called from any thread: its work runs on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Dispatcher.Context;
using Dispatcher.Controls;
using Dispatcher.Xaml.Pages;
using Interfaces.ClientService;

namespace Dispatcher.Helpers
{
    public static class UIDispatcher
    {
        /// <summary>
        /// Message texts by id. ShowWaitWindow and ShowTextMessageBox(int, int) index this
        /// directly, so an unknown id throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            [1001] = "Выберите услугу.",
            [1002] = "Введите адрес электронной почты.",
            [1750] = "Проверка реквизитов...",
            [1755] = "Платёж не принят. Попробуйте ещё раз.",
            [1756] = "Платёж не подтверждён. Попробуйте ещё раз.",
            [1757] = "Не удалось проверить реквизиты. Попробуйте позже.",
            [2008] = "Оплата картой не прошла.",
            [2051] = "Недостаточно средств на карте.",
            [2123] = "Платёж одобрен. Подождите, пожалуйста...",
        };

        // The pages since the start page, the current one on top.
        private static readonly Stack<Page> History = new Stack<Page>();

        /// <summary>
        /// The idle timeout. Every page but the start page restarts it. When two minutes pass
        /// without a new page, the tick clears the session and loads the start page.
        /// </summary>
        private static readonly DispatcherTimer PageTimer =
            new DispatcherTimer(DispatcherPriority.Normal, Application.Current.Dispatcher) { Interval = TimeSpan.FromMinutes(2) };

        /// <summary>
        /// Closes a message once its timeout passes. Its interval is set anew for each message.
        /// </summary>
        private static readonly DispatcherTimer MessageTimer =
            new DispatcherTimer(DispatcherPriority.Normal, Application.Current.Dispatcher);

        /// <summary>
        /// True while the dialog shows a message rather than a wait text; only then can a message
        /// be appended.
        /// </summary>
        private static bool _messageShown;

        /// <summary>
        /// Both timers run on the application's dispatcher, so their ticks run on the UI thread.
        /// The static fields need Application.Current to exist when the class is first used.
        /// </summary>
        static UIDispatcher()
        {
            PageTimer.Tick += (sender, e) =>
            {
                ModuleContext.ClientServiceContext.ClearContext();
                LoadStartPage();
            };
            MessageTimer.Tick += (sender, e) => CloseDialogWindow();
        }

        private static MainWindow Window => (MainWindow) Application.Current.MainWindow;

        public static Page CurrentPage
        {
            get
            {
                Page page = null;
                // Invoke blocks until the UI thread has read the stack, so page is set before it
                // is returned. It is null when nothing has been loaded.
                Run.OnUiThread(null, () => page = History.Count > 0 ? History.Peek() : null);
                return page;
            }
        }

        // fromStartPage begins the history again at the start page, so Back never returns to a
        // finished payment.
        public static void LoadPage(Func<Page> createPage, bool fromStartPage = false)
        {
            Run.OnUiThread(null, () =>
            {
                // The page is created inside the UI-thread call, where WPF elements must be
                // created.
                var page = createPage();

                if (fromStartPage)
                {
                    // For example, loading the final page leaves the history as start page, then
                    // final page, so Back goes to the start page. A start page is never pushed
                    // twice.
                    History.Clear();

                    if (!(page is StartPage))
                    {
                        History.Push(new StartPage());
                    }
                }

                History.Push(page);
                Show(page);
            });
        }

        public static void LoadStartPage()
        {
            LoadPage(() => new StartPage(), fromStartPage: true);
        }

        public static void LoadPreviousPage()
        {
            Run.OnUiThread(null, () =>
            {
                // Keeps at least one page: with only the start page left, Back does nothing.
                if (History.Count > 1)
                {
                    History.Pop();
                    // Shows the kept page instance again instead of creating a new one.
                    Show(History.Peek());
                }
            });
        }

        public static void LoadFinalPage(IEnumerable<IClientService> clientServices)
        {
            LoadPage(() => new FinalPage(clientServices), fromStartPage: true);
        }

        public static void LoadMultipleServicesPage()
        {
            LoadPage(() => new MultipleServices(), fromStartPage: true);
        }

        public static void ShowValidationWindow()
        {
            ShowWaitWindow(1750);
        }

        public static void ShowWaitWindow(int textId)
        {
            ShowDialog(Texts[textId], message: false);
        }

        public static void ShowValidationErrorMessage()
        {
            ShowTextMessageBox(1757, timeout: 20);
        }

        public static void ShowTextMessageBox(int textId, int timeout)
        {
            ShowTextMessageBox(Texts[textId], timeout, append: false);
        }

        public static void ShowTextMessageBox(string text, int timeout, bool append)
        {
            Run.OnUiThread(null, () =>
            {
                // With append, and only while a message is shown, the new text goes on a new line
                // under the current one. Otherwise it replaces the dialog text, including a wait
                // text.
                ShowDialog(append && _messageShown ? Window.DialogText.Text + Environment.NewLine + text : text, message: true);
                // Every call restarts the countdown, so an appended message stays for timeout
                // seconds from its own call.
                MessageTimer.Interval = TimeSpan.FromSeconds(timeout);
                MessageTimer.Start();
            });
        }

        public static void CloseDialogWindow()
        {
            ShowDialog(null, message: false);
        }

        public static void StartTimer()
        {
            Run.OnUiThread(null, () =>
            {
                // Stop before Start resets the countdown, so each page change gives a full two
                // minutes.
                PageTimer.Stop();
                PageTimer.Start();
            });
        }

        public static void StopTimer()
        {
            Run.OnUiThread(null, PageTimer.Stop);
        }

        // Null text closes the dialog area.
        private static void ShowDialog(string text, bool message)
        {
            Run.OnUiThread(null, () =>
            {
                // Any new dialog cancels a pending message close, so the timer cannot close a
                // later dialog early.
                MessageTimer.Stop();
                _messageShown = message;
                Window.DialogText.Text = text;
                // A message lets taps through to the page; the other dialogs hold it.
                Window.DialogArea.IsHitTestVisible = !message;
                // A null text collapses the area.
                Window.DialogArea.Visibility = text == null ? Visibility.Collapsed : Visibility.Visible;
            });
        }

        private static void Show(Page page)
        {
            // Each page change closes any dialog or message left from the previous page.
            CloseDialogWindow();
            Window.PageFrame.Navigate(page);

            // The start page stops the idle timer so the kiosk can rest there; every other page
            // restarts it.
            if (page is StartPage)
            {
                StopTimer();
            }
            else
            {
                StartTimer();
            }
        }
    }
}
