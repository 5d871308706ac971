/*
 * A floating control window that acts on every open window whose exact type is VideoWebI or
 * Player. It locks or unlocks them, sets their opacity from a slider and opens a Chat window at
 * the address held in urlControlWin. The windowcontrol setting is true while this window is open.
 * Closing it clears that setting and returns those windows to normal with their lock buttons
 * enabled. At most one Chat instance is kept, in chatopen, and it is cleared when that window
 * closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace uView
{
    /// <summary>
    /// Lógica de interacción para ControlWin.xaml
    /// </summary>
    public partial class ControlWin : Window
    {
        /// <summary>
        /// Its Text is the address BtnChat_Click loads into the chat browser, so it must be filled
        /// before the chat button is used.
        /// </summary>
        public TextBox urlControlWin = new TextBox();

        /// <summary>
        /// Set to null by the Chat window's Closed handler, so the next click creates a fresh
        /// window instead of showing a closed one.
        /// </summary>
        private Chat chatopen;

        /// <summary>
        /// Starts true, so the first Button_Click takes the unlock branch: makeNormal, focus, and
        /// LockedWin becomes false.
        /// </summary>
        public bool LockedWin = true;

        public ControlWin()
        {
            this.InitializeComponent();
            // Window_Closing sets this back to false.
            uView.Properties.Settings.Default.windowcontrol = true;

            // The chat button is usable only when the chatopen setting is true when this window is
            // built.
            if (uView.Properties.Settings.Default.chatopen == true)
            {
                BtnChat.IsEnabled = true;
            }

            else
            {
                BtnChat.IsEnabled = false;
            }
        }
        
        private void BtnChat_Click(object sender, RoutedEventArgs e)
        {
            // When the windowchat setting is true the click does nothing.
            if (uView.Properties.Settings.Default.windowchat == false)
            {
                if (chatopen == null)
                {
                    chatopen = new Chat();
                    chatopen.Closed += (a, b) => chatopen = null;
                    chatopen.Show();
                    // The address is set after Show on both paths, so an already open chat window
                    // is also pointed at the current urlControlWin text.
                    chatopen.CefBrowserchat.Address = urlControlWin.Text;
                }

                else
                {
                    chatopen.Show();
                    chatopen.CefBrowserchat.Address = urlControlWin.Text;
                }
            }
        }

        /// <summary>
        /// Exact type match: subclasses of VideoWebI or Player are not affected. Every matching
        /// window follows the state LockedWin had before the click, so they all lock or unlock
        /// together.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // LockedWin is only reassigned inside the loop, so with no VideoWebI or Player window
            // open it keeps its value and the next click tries the same branch again.
            bool locked = LockedWin;

            foreach (Window window in Application.Current.Windows)
            {
                if (window.GetType() == typeof(VideoWebI))
                {
                    if (locked == false)
                    {
                        LockedWin = true;
                        (window as VideoWebI).makeTransparent();
                    }

                    else
                    {
                        LockedWin = false;
                        (window as VideoWebI).makeNormal();
                        window.Focus();
                    }
                }

                else if (window.GetType() == typeof(Player))
                {
                    if (locked == false)
                    {
                        LockedWin = true;
                        (window as Player).makeTransparent();
                    }

                    else
                    {
                        LockedWin = false;
                        (window as Player).makeNormal();
                        window.Focus();
                    }
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            uView.Properties.Settings.Default.windowcontrol = false;

            // Every matching window is made normal and gets its lock button back, whatever
            // LockedWin currently holds.
            foreach (Window window in Application.Current.Windows)
            {
                if (window.GetType() == typeof(VideoWebI))
                {
                    (window as VideoWebI).makeNormal();
                    (window as VideoWebI).Btnlock.IsEnabled = true;
                    window.Focus();
                }

                else if (window.GetType() == typeof(Player))
                {
                    (window as Player).makeNormal();
                    (window as Player).Btnlock.IsEnabled = true;
                    window.Focus();
                }
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, so other buttons are ignored here.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window.GetType() == typeof(VideoWebI))
                {
                    // The slider value is divided by 100 as a double, e.g. 50 gives an Opacity of
                    // 0.5, the same for both window types.
                    window.Opacity = OpacConfig.Value / 100;
                }

                else if (window.GetType() == typeof(Player))
                {
                    window.Opacity = OpacConfig.Value / 100;
                }
            }
        }

        /// <summary>
        /// Enables the grid's context menu and opens it anchored to the grid on right-click.
        /// </summary>
        private void Grid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Grid).ContextMenu.IsEnabled = true;
            (sender as Grid).ContextMenu.PlacementTarget = (sender as Grid);
            (sender as Grid).ContextMenu.IsOpen = true;
        }

        private void BtnConClose_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Window_Closing, which restores the video windows.
            this.Close();
        }
    }
}
