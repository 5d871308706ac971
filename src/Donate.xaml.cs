/*
 * Code-behind for the donation dialog. The window can be dragged with the left mouse button and
 * closed with Esc or the close button. Two buttons open donation pages in the browser. Two more
 * store the user's answer in the persisted Donatecheck setting before closing.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace uView {
    /// <summary>
    /// Donate.xaml の対話ロジック
    /// </summary>
    public partial class Donate : Window {
        public Donate() {
            InitializeComponent();
        }

        void Window_MouseDown(object sender, MouseButtonEventArgs e) {
            // ウィンドウを移動
            if (e.ChangedButton == MouseButton.Left) { DragMove(); }
        }

        void Window_KeyDown(object sender, KeyEventArgs e) {
            // ESCでウィンドウを閉じる
            if (e.Key == Key.Escape) { Close(); }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {

        }

        private void BtnClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void BtnDntEUR_Click(object sender, RoutedEventArgs e) {
            try {
                // Any exception from launching the URL is caught and ignored, so a failed launch
                // leaves the window open and unchanged.
                System.Diagnostics.Process.Start("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&lc=US&hosted_button_id=YOUR_EUR_BUTTON_ID");
            } catch (Exception) { }
        }

        private void BtnDntUSD_Click(object sender, RoutedEventArgs e) {
            try {
                System.Diagnostics.Process.Start("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&lc=US&hosted_button_id=YOUR_USD_BUTTON_ID");
            } catch (Exception) { }
        }

        private void Btnalready_Click(object sender, RoutedEventArgs e) {
            // This cast requires the application's main window to be a MainWindow; its
            // donation-check timer is stopped before the answer is stored.
            MainWindow Window = (MainWindow)Application.Current.MainWindow;
            Window.TimerDonatecheckCheck.Stop();
            // Calling Save writes Donatecheck to the user settings so it survives a restart;
            // without it the value would last only for this run.
            Properties.Settings.Default.Donatecheck = true;
            Properties.Settings.Default.Save();
            Close();
        }

        private void Btnremind_Click(object sender, RoutedEventArgs e) {
            // Unlike the already-donated path, this path leaves the main window's timer running
            // and stores Donatecheck as false.
            Properties.Settings.Default.Donatecheck = false;
            Properties.Settings.Default.Save();
            Close();
        }

    }
}
