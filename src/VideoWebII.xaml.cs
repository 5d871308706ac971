using System.ComponentModel;
using System.Windows;
using uView.Properties;

namespace uView
{
    /// <summary>
    /// Netflix viewer. The WebBrowser control does not draw in a layered window, so this window has
    /// the standard frame and no transparency.
    /// </summary>
    public partial class VideoWebII : Window
    {
        public VideoWebII()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BtnView_Click hid the main window and set isViewing false, and the VideoWebI it built
        /// set VideoisOpen; closing undoes all three as VideoWebI.Window_Closing does.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Settings.Default.VideoisOpen = false;

            foreach (Window window in Application.Current.Windows)
            {
                if (window.GetType() == typeof(MainWindow))
                {
                    if (!Settings.Default.minimized)
                    {
                        window.Show();
                    }
                    (window as MainWindow).isViewing = true;
                }
            }
        }
    }
}
