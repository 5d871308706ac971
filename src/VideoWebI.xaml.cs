/*
 * Hosts a CefSharp browser for video in a WPF window that sits in the bottom-right corner of the
 * work area. Its title panel hides one second after the mouse leaves the window. The nested helper
 * sets or clears the WS_EX_TRANSPARENT extended style through user32 calls, and opening the
 * control window sets it on this window. Shared settings record whether the video window is open
 * and decide whether the chat and control buttons act. Closing the window hands control back to
 * the main window.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using uView.Properties;

namespace uView
{
    public partial class VideoWebI : Window
    {
        /// <summary>
        /// Each method reads the current extended style and then ORs in or masks out only the
        /// WS_EX_TRANSPARENT bit, so every other extended style bit is kept as it was.
        /// </summary>
        public static class WindowsServices
        {
            const int WS_EX_TRANSPARENT = 0x00000020;
            const int GWL_EXSTYLE = (-20);
            [DllImport("user32.dll")]
            static extern int GetWindowLong(IntPtr hwnd, int index);
            [DllImport("user32.dll")]
            static extern int SetWindowLong(IntPtr hwnd, int index, int newStyle);
            public static void SetWindowExTransparent(IntPtr hwnd)
            {
                var extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
                SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_TRANSPARENT);
            }
            public static void SetWindowNormal(IntPtr hwnd)
            {
                var extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
                // The &~ mask clears just that bit. On a window that does not have the bit, the
                // style is written back unchanged.
                SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle &~WS_EX_TRANSPARENT);
            }
        }

        private Chat chatopen;
        /// <summary>
        /// Holds the text that BtnChat_Click loads as the chat browser's address and that
        /// Btnlock_Click copies into the control window's url box.
        /// </summary>
        public TextBox urlchat = new TextBox();

        /// <summary>
        /// Used as a one-shot timer: its tick hides Panel1 and stops the timer, so the panel hides
        /// once per mouse leave.
        /// </summary>
        DispatcherTimer autohidepanel = new DispatcherTimer();

        public VideoWebI()
        {
            InitializeComponent();
            CefBrowser.StatusMessage += BrowserStatusMessage;

            // Marks the video window as open; Window_Closing sets the flag back to false.
            Settings.Default.VideoisOpen = true;
           
            if (!Settings.Default.chatopen)
            {
                BtnChat.Visibility = System.Windows.Visibility.Hidden;

            }
            CefBrowser.LifeSpanHandler = new LifespanHandler();

        }

        //Browser Status Message
        private void BrowserStatusMessage(object sender, CefSharp.StatusMessageEventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, (Action)(() =>
            {

            }));
        }

        public void makeNormal()
        {
            // Needs the window's native handle, which exists only once the window has been shown.
            WindowsServices.SetWindowNormal(new WindowInteropHelper(this).Handle);
        }
        public void makeTransparent()
        {
            WindowsServices.SetWindowExTransparent(new WindowInteropHelper(this).Handle);
        }

        private void autohidepanel_Tick(object sender, EventArgs e)
        {
            Panel1.Visibility = System.Windows.Visibility.Hidden;
            autohidepanel.Stop();
        }

        

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            var screenSize = SystemParameters.WorkArea;
            // Puts the window flush with the bottom-right of the work area, with the +6 and +4
            // offsets pushing it slightly past those edges. For example, a work area right edge of
            // 1920 and a width of 640 give Left = 1286.
            this.Left = screenSize.Right - Width + 6;
            this.Top = (screenSize.Bottom - this.Height + 4);


            // The Tick handler is attached here on load with a one-second interval, and the mouse
            // handlers start and stop the timer after that.
            autohidepanel.Tick += new EventHandler(autohidepanel_Tick);
            autohidepanel.Interval = new TimeSpan(0, 0, 1);
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape first brings a maximized window back to normal. Only when the window is not
            // maximized does Escape close it.
            if (WindowState == WindowState.Maximized)
            {
                if (e.Key == Key.Escape)
                {
                    WindowState = WindowState.Normal;
                }
            }
            else
            {
                if (e.Key == Key.Escape)
                {
                    Close();
                }
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            autohidepanel.Stop();
            Panel1.Visibility = System.Windows.Visibility.Visible;
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            // The countdown starts only while the panel is showing. Re-entering the window stops
            // the timer before it can fire.
            if (Panel1.IsVisible)
            {
                autohidepanel.Start();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Settings.Default.VideoisOpen = false;

            // Every MainWindow is brought back: minimized when the minimized setting is on,
            // otherwise given this window's visibility. In both cases its isViewing is set to
            // true.
            foreach (Window window in Application.Current.Windows)
            {
                if (window.GetType() == typeof(MainWindow))
                {
                    if (Settings.Default.minimized)
                    {

                        window.WindowState = System.Windows.WindowState.Minimized;
                        (window as MainWindow).isViewing = true;
                    }
                    else
                    {
                        window.Visibility = this.Visibility;
                        (window as MainWindow).isViewing =true;
                    }
                        
                }
            }

            autohidepanel.Stop();
        }

        private void Panel1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is called only for the left button, since it requires that button to be
            // held down.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();

            if (this.WindowState == WindowState.Minimized && e.ClickCount == 2)
            {
                if (this.WindowState == WindowState.Minimized)
                    this.WindowState = WindowState.Normal;
            }
        }
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            BtnMax.Focusable = false;
            this.WindowState = WindowState.Minimized;
        }

        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            BtnMax.Focusable = false;
            // Maximizing disables the minimize button, and restoring through this button enables
            // it again.
            if (this.WindowState == WindowState.Normal)
            {
                this.WindowState = WindowState.Maximized;
                BtnMin.IsEnabled = false;
            }
            else
            {
                BtnMin.IsEnabled = true;
                this.WindowState = WindowState.Normal;
            }
        }

        private void BtnChat_Click(object sender, RoutedEventArgs e)
        {
            // When windowchat is off, a single Chat window is reused. Its Closed handler clears
            // the field so the next click creates a new one, and every click reloads urlchat's
            // text as the address.
            if (!Settings.Default.windowchat)
            {
                if (chatopen == null)
                {
                    this.chatopen = new Chat();
                    chatopen.Closed += (a, b) =>
                    {
                        chatopen = null;
                    };
                    chatopen.Show();
                    chatopen.CefBrowserchat.Address = urlchat.Text;

                    return;
                }

                chatopen.Show();
                chatopen.CefBrowserchat.Address = urlchat.Text;
            }
        }


        private void Btnlock_Click(object sender, RoutedEventArgs e)
        {
            if (!Settings.Default.windowcontrol)
            {
                // Opens a new ControlWin carrying the same url and disables the lock button. It
                // then sets WS_EX_TRANSPARENT on this window.
                var fullc = new ControlWin();
                fullc.Focusable = true;
                fullc.urlControlWin.Text = urlchat.Text;
                Btnlock.IsEnabled = false;
                fullc.Show();
                this.makeTransparent();
            }
        }
    }
}
