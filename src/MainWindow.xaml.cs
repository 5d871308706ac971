/*
 * Main window of a media viewer that turns links to a fixed list of video sites into an embedded
 * player window. Clipboard changes arrive through WinProc and DrawContent, and dropped text,
 * bookmark double-clicks and the bookmark Open item arrive the same way: all are written into
 * TextBox4, whose handler picks the site index, copies the link into TextBox1 (whose handler
 * strips it down to an id) and clicks BtnView, which builds the embed address and opens a browser
 * window. The window also runs a tray icon, the update-check callback, local file playback through
 * Player, and a bookmark XML file bound through an XmlDataProvider. Cef.Initialize must run in the
 * constructor before any browser window exists, and InitCBViewer in Window_Loaded must precede any
 * CloseCBViewer call.
 */
using uView.Properties;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using CefSharp;
using System.Threading;
using System.Net;
using System.Xml;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Drawing;
using System.ComponentModel;
using Gappalytics.Core;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using CefSharp.Wpf;

namespace uView
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Next window in the clipboard viewer chain, as returned by SetClipboardViewer; clipboard
        /// messages are forwarded to it, WM_CHANGECBCHAIN can replace it, and CloseCBViewer resets
        /// it to zero.
        /// </summary>
        IntPtr hWndNextViewer;
        /// <summary>
        /// Set by InitCBViewer and carries the WinProc hook; CloseCBViewer dereferences it, so it
        /// is null until Window_Loaded has run.
        /// </summary>
        HwndSource hWndSource;
        /// <summary>
        /// Created once in the constructor with this window; the constructor and both "check for
        /// update" menu items start a check, and Window_Closing stops its thread.
        /// </summary>
        readonly CheckForUpdate checkForUpdate;
        /// <summary>
        /// True while the compact layout from MiniWindow is applied; BtnMax_Click reads it to
        /// choose between MiniWindow and NormalWindow.
        /// </summary>
        bool MiniuView = false;
        public bool closeForm = false;
        /// <summary>
        /// Created in code rather than XAML, which is why the constructor wires its TextChanged
        /// handler by hand. Clipboard text, dropped text, double-clicked bookmark URLs and the
        /// bookmark Open item are all written here, and TextBox4_TextChanged does the site
        /// detection.
        /// </summary>
        public TextBox TextBox4 = new TextBox();
        /// <summary>
        /// Holds the full link as it was before TextBox1 reduced it to an id; BtnAdd_Click saves it
        /// as the bookmark URL, and Escape clears it.
        /// </summary>
        public TextBox ReceiveURLtoSave = new TextBox();
        public bool BtnAtivo = false;
        System.Windows.Forms.NotifyIcon ni = new System.Windows.Forms.NotifyIcon();
        System.Windows.Threading.DispatcherTimer BtnScrollBoxFade = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Installer URL from the last successful update check; LinkURLUpdate_MouseDown opens it
        /// only when IsWebUrl accepts it.
        /// </summary>
        public TextBox VersionUrltxt = new TextBox();
        /// <summary>
        /// When false, DrawContent stops copying clipboard text into TextBox4; BtnView_Click sets
        /// it to false.
        /// </summary>
        public bool isViewing = true;
        /// <summary>
        /// Hourly reminder set up in Window_Loaded and started only when the Donatecheck setting is
        /// false; each tick opens the Donate dialog.
        /// </summary>
        public DispatcherTimer TimerDonatecheckCheck = new DispatcherTimer();
        /// <summary>
        /// Chooses, for Twitch (index 1) and HitBox (index 3), between a recorded-video address
        /// (true) and a live-channel address with chat (false) in BtnView_Click;
        /// TextBox4_TextChanged sets it from the pattern that matched.
        /// </summary>
        public bool offline = false;

        /// <summary>
        /// The bookmark provider is a resource of the books grid in MainWindow.xaml, which gives it
        /// no field of its own.
        /// </summary>
        System.Windows.Data.XmlDataProvider Bookmark
        {
            // Looked up in books.Resources on every access, so it only works after
            // InitializeComponent has built books; loadXML uses it and runs after
            // InitializeComponent in the constructor.
            get { return (System.Windows.Data.XmlDataProvider)books.Resources["Bookmark"]; }
        }

        /// <summary>
        /// Startup runs in this order: build the XAML tree, reset two session flags, hook TextBox4,
        /// start an update check, load bookmarks, set up the tray icon, initialise CEF and send an
        /// analytics page view.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Both flags are persisted settings, so they are reset on every start; otherwise a
            // VideoisOpen left true by an earlier run would keep the tray double-click, Showuview
            // and Menu_Open from showing the window.
            Settings.Default.minimized = false;
            Settings.Default.VideoisOpen = false;
            
            TextBox4.TextChanged += TextBox4_TextChanged;
                       
            checkForUpdate = new CheckForUpdate(this);
            checkForUpdate.OnCheckForUpdate();

            // Must come after InitializeComponent, because loadXML reaches the bookmark provider
            // through the books grid's resources.
            loadXML();

            ni.MouseDown += new System.Windows.Forms.MouseEventHandler(ni_MouseDown);

            // NotifyIcon is a Windows Forms component and needs a System.Drawing.Icon, so the icon
            // is read from the application's pack resource stream and converted.
            Stream iconStream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/uView.ico")).Stream;

            ni.Icon = new System.Drawing.Icon(iconStream);
            ni.Visible = true;
            // Restores the window from the tray only while no video window is marked open.
            ni.DoubleClick +=
            delegate(object sender, EventArgs args)
            {
                if (!Settings.Default.VideoisOpen)
                {
                    Settings.Default.minimized = false;
                    this.Show();
                    this.WindowState = WindowState.Normal;
                }
            };

            var settings = new CefSettings();

            // The CEF cache lives in a fixed folder under local application data; MenuClearC_Click
            // deletes this same folder.
            settings.CachePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\zensaTra\uView\Cache";
            settings.CefCommandLineArgs.Add("disable-gpu", Settings.Default.disablegpu);
            // CEF must be initialised once, before any CefSharp browser is created; Window_Closing
            // calls Cef.Shutdown.
            Cef.Initialize(settings, true, true);

            try
            {
                // Any exception from building or sending the analytics request is swallowed, so
                // startup continues without a network.
                var session = new AnalyticsSession("uViewApp", "UA-XXXXXXXX-X");

                //Send a Page View Event
                session.CreatePageViewRequest("uView/VERSION/", Assembly.GetExecutingAssembly().GetName().Version.ToString()).Send();
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Opens the tray context menu on a right click only. Activate runs first so the menu opens
        /// over a foreground window.
        /// </summary>
        void ni_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only respond to right click
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var menu = (System.Windows.Controls.ContextMenu)FindResource("NotifierContextMenu");

                Activate();

                // Show the menu
                menu.IsOpen = true;
            }
        }

        /// <summary>
        /// Minimising hides the window, so it is reachable only from the tray. The balloon tip
        /// shows once per user: the Tray setting is set and saved after the first time.
        /// </summary>
        protected override void OnStateChanged(EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                this.Hide();
                Settings.Default.minimized = true;
                base.OnStateChanged(e);
                if (!Settings.Default.Tray)
                {
                    ni.ShowBalloonTip(500, "Information", "I'm here", System.Windows.Forms.ToolTipIcon.Info);
                    Settings.Default.Tray = true;
                    Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Tray menu entry that restores the window, refused with a warning while a video is marked
        /// open.
        /// </summary>
        private void MenuItem_Showuview(object sender, RoutedEventArgs e)
        {
            if (!Settings.Default.VideoisOpen)
            {
                Show();
                WindowState = WindowState.Normal;
                Settings.Default.minimized = false;
            }
            else
            {
                System.Windows.MessageBox.Show("Can't show uview because the video it is already running", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Plays a local file in a new Player window. The file is opened and closed first, so an
        /// unreadable file throws into the empty catch before anything is shown. Once the player
        /// shows, CloseCBViewer takes this window out of the clipboard chain, so copied links are
        /// ignored while it plays.
        /// </summary>
        private void Menu_Open(object sender, RoutedEventArgs e)
        {

            if (!Settings.Default.VideoisOpen)
            {

                Player player = new Player();

                OpenFileDialog dlg = new OpenFileDialog();

                dlg.Filter = "All Supported File Types(*.mp3,*.mkv,*.mpeg,*.wmv,*.avi,*.mp4)|" +
                "*.mp3;" +
                "*.avi;*.divx;*.amv;" +
                "*.mkv;*.webm;" +
                "*.mp4;*.m4v;*.mp4v;*.mpv4;*.hdmov;" +
                "*.mov;" +
                "*.flv;*.f4v;" +
                "*.ogm;*.ogv;" +
                "*.mpeg;*.mpg;*.mp2v;*.mpv2;*.m1v;*.m2v;*.mpe;" +
                "*.evo;" +
                "*.ts;*.m2ts;*.mts;*.m2t;*.tp;*.tps;*.trp;*.rec;" +
                "*.3gp;*.3gpp;*.3g2;*.3gp2;" +
                "*.wmv;*.asf;" +
                "*.dv;" +
                "*.mxf;" +
                "*.ifo;*.vob;" +
                "*.bdmv;*.mpls;" +
                "*.rm;*.rmvb;*.ram";

                Nullable<bool> result = dlg.ShowDialog();

                if (result.Value == true)
                {
                    try
                    {
                        Stream file = dlg.OpenFile();
                        if (file != null)
                        {
                            file.Close();
                            player.mediaElement.Source = new Uri(dlg.FileName);
                            this.Hide();
                        }
                        System.Threading.Thread.Sleep(50);
                        player.mediaElement.Close();
                        player.mediaElement.Play();
                        player.Show();
                        // CloseCBViewer uses hWndSource, so this path needs InitCBViewer from
                        // Window_Loaded to have run.
                        CloseCBViewer();
                    }
                    catch
                    { }
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Can't start dialog because the video it is already running", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Ends the whole application, not just this window.
        /// </summary>
        private void Menu_Close(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();

        }

        /// <summary>
        /// Clearing MsgBoxVersion makes OnCheckForUpdateFinished take its interactive branch, which
        /// reports every outcome, errors and "no new version" included.
        /// </summary>
        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            Settings.Default.MsgBoxVersion = false;
            checkForUpdate.OnCheckForUpdate();

        }

        /// <summary>
        /// Opens About modally, 20 units below this window's top edge and owned by the
        /// application's main window; the Donate dialogs below are placed the same way.
        /// </summary>
        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            var dialog = new About
            {
                Top = this.Top + 20,
                Owner = System.Windows.Application.Current.MainWindow,
            };
            dialog.ShowDialog();

        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            var dialog = new Donate
            {
                Top = this.Top + 20,
                Owner = System.Windows.Application.Current.MainWindow,
            };

            dialog.ShowDialog();
        }
        #region CheckForUpdate
        /// <summary>
        /// Handles a finished update check in one of two modes chosen by MsgBoxVersion. When it is
        /// false (a check the user asked for), the flag is set and saved first, so later automatic
        /// checks are silent, and errors and "up to date" are reported. When it is true, only a
        /// newer version produces a prompt. Both modes show the update icon and link for a newer
        /// version, and every path returns false.
        /// </summary>
        public bool OnCheckForUpdateFinished(DownloadedVersionInfo versionInfo)
        {
            System.Version CurrVers = Assembly.GetExecutingAssembly().GetName().Version;
            if (!Settings.Default.MsgBoxVersion)
            {
                Settings.Default.MsgBoxVersion = true;
                Settings.Default.Save();
                // Reject the result if the check flagged an error, gave no installer URL or
                // version, or the URL is not an absolute http or https address.
                if (versionInfo.error || versionInfo.installerUrl.Length == 0 || versionInfo.latestVersion == null || !IsWebUrl(versionInfo.installerUrl))
                {
                    System.Windows.MessageBox.Show(this, "An error occured while checking for a newest version", "Unable to Check for Update", MessageBoxButton.OK, MessageBoxImage.Error);
                    return (false);
                }
                int compareRes = CurrVers.CompareTo(versionInfo.latestVersion);
                if (compareRes >= 0)
                {
                    VersionUrltxt.Text = versionInfo.installerUrl;
                    System.Windows.MessageBox.Show(this, "No new version detected", "Software Update", MessageBoxButton.OK, MessageBoxImage.Information);
                    return (false);
                }
                else
                {
                    // The update image and link stay visible afterwards; clicking the link opens
                    // the URL stored in VersionUrltxt.
                    ImgUpdt.Visibility = Visibility.Visible;
                    LinkURLUpdate.Text = "New version! Click to download";
                    VersionUrltxt.Text = versionInfo.installerUrl;
                    string msg = string.Format("A new version of uView({0}) is available for download. Would you like to visit the website to download it?", versionInfo.latestVersion);
                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(this, msg, "Software Update", MessageBoxButton.YesNo, MessageBoxImage.Question))
                    {
                        // The URL has passed IsWebUrl, so Process.Start hands an http or https
                        // address to the default browser.
                        Process.Start(versionInfo.installerUrl);
                        return (false);
                    }
                }
                return (false);
            }
            else
            {
                // Silent mode: invalid results are dropped without a message.
                if (versionInfo.error || versionInfo.installerUrl.Length == 0 || versionInfo.latestVersion == null || !IsWebUrl(versionInfo.installerUrl))
                {
                    return (false);
                }
                int compareRes = CurrVers.CompareTo(versionInfo.latestVersion);
                if (compareRes >= 0)
                {
                    VersionUrltxt.Text = versionInfo.installerUrl;
                    return (false);
                }
                else
                {
                    ImgUpdt.Visibility = Visibility.Visible;
                    LinkURLUpdate.Text = "New version! Click to download";
                    VersionUrltxt.Text = versionInfo.installerUrl;
                    string msg = string.Format("A new version of uView({0}) is available for download. Would you like to visit the website to download it?", versionInfo.latestVersion);
                    if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(this, msg, "Software Update", MessageBoxButton.YesNo, MessageBoxImage.Question))
                    {
                        Process.Start(versionInfo.installerUrl);
                        return (false);
                    }
                    else
                    {
                        return (false);
                    }
                }
            }
        }

        private static bool IsWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
        #endregion
        #region ClipboardViewer
        /// <summary>
        /// Adds this window to the Win32 clipboard viewer chain and hooks WinProc into its message
        /// loop. It needs the window handle, so Window_Loaded calls it. Registering sends an
        /// immediate WM_DRAWCLIPBOARD, which is why Window_Loaded clears the clipboard first.
        /// </summary>
        public void InitCBViewer()
        {
            WindowInteropHelper helper = new WindowInteropHelper(this);
            hWndSource = HwndSource.FromHwnd(helper.Handle);
            hWndSource.AddHook(WinProc);
            // SetClipboardViewer returns the previous head of the chain, which becomes the window
            // this one must forward clipboard messages to.
            hWndNextViewer = ClipboardViewer.Win32.SetClipboardViewer(hWndSource.Handle);            
        }

        /// <summary>
        /// Leaves the clipboard chain by asking the system to link this window's predecessor to
        /// hWndNextViewer, then drops the link and the hook. After this no clipboard change reaches
        /// TextBox4.
        /// </summary>
        public void CloseCBViewer()
        {
            ClipboardViewer.Win32.ChangeClipboardChain(hWndSource.Handle, hWndNextViewer);
            hWndNextViewer = IntPtr.Zero;
            hWndSource.RemoveHook(WinProc);               
        }

        /// <summary>
        /// Copies clipboard text into TextBox4 to start site detection. TextBox4 is cleared first,
        /// so copying the same link again still counts as a change and raises TextChanged. Reading
        /// the clipboard can throw while another process holds it open; that failure is ignored.
        /// </summary>
        void DrawContent()
        {
            TextBox4.Clear();
            if (System.Windows.Clipboard.ContainsText())
            {
                try
                {
                    if (isViewing)
                    {
                        TextBox4.Text = System.Windows.Clipboard.GetText();
                    }
                }
                catch 
                {}
            }
        }

        /// <summary>
        /// Window message hook for the clipboard chain. Each WM_DRAWCLIPBOARD is handled and then
        /// passed to the next viewer, because every viewer in the chain must forward it. The hook
        /// returns zero and leaves handled false, so WPF still processes every message.
        /// </summary>
        IntPtr WinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case ClipboardViewer.Win32.WM_DRAWCLIPBOARD:
                    DrawContent();                                       
                    ClipboardViewer.Win32.SendMessage(hWndNextViewer, msg, wParam, lParam);
                    break;

                case ClipboardViewer.Win32.WM_CHANGECBCHAIN:
                    // WM_CHANGECBCHAIN names the removed window in wParam and its successor in
                    // lParam; if the removed window is the one after this window, the chain is
                    // relinked past it, otherwise the message goes on down the chain.
                    if (wParam == hWndNextViewer)
                        hWndNextViewer = lParam;
                    else if (hWndNextViewer != IntPtr.Zero)
                        ClipboardViewer.Win32.SendMessage(hWndNextViewer, msg, wParam, lParam);
                    break;
            }
            return IntPtr.Zero;
        }
        #endregion

        /// <summary>
        /// Switches to the compact 324 by 176 layout over the miniBG image, moving each control by
        /// hand and hiding the two neighbouring site icons. NormalWindow sets the same properties
        /// back, so a control moved here must also be given its normal placement there.
        /// </summary>
        public void MiniWindow()
        {
            MiniuView = true;
            Height = 176;
            Width = 324;

            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            logo.UriSource = new Uri("pack://application:,,,/images/miniBG.jpg", UriKind.RelativeOrAbsolute);
            logo.EndInit();

            mainGrid.Background = new ImageBrush(logo);

            mainGrid.Height = 162;
            mainGrid.Width = 308;

            BtnConfig.Margin = new Thickness(0, 11, 0, 0);
            BtnAdd.Margin = new Thickness(207, 79, 0, 0);
            BtnShowbook.Margin = new Thickness(199, 107, 0, 0);
            books.Margin = new Thickness(199, 108, 236, 235);

            BtnMin.Margin = new Thickness(263, 12, 0, 0);
            BtnMax.Margin = new Thickness(276, 4, 0, 0);
            BtnClose.Margin = new Thickness(291, 5, 0, 0);
            BtnView.Margin = new Thickness(235, 71, 0, 0);

            CmbSelect.Margin = new Thickness(26, 108, 0, 0);

            TextBox1.Margin = new Thickness(65, 71, 0, 0);
            TextBox1.Width = 171;

            BtnUp.Margin = new Thickness(32, 51, 0, 0);
            BtnDown.Margin = new Thickness(32, 115, 0, 0);

            ImgIco0.Visibility = Visibility.Hidden;
            ImgIco.Margin = new Thickness(0, 17, 218, 0);
            ImgIco2.Visibility = Visibility.Hidden;

            uViewRestart.Margin = new Thickness(141, 51, 0, 0);
            BtnDonate1.Margin = new Thickness(13, 133, 0, 0);
            LinkURLUpdate.Margin = new Thickness(125, 135, 0, 0);
            ImgUpdt.Margin = new Thickness(67, 126, 0, 0);
        }

        /// <summary>
        /// Restores the 489 by 365 layout and shows the neighbouring site icons again; it is the
        /// counterpart of MiniWindow and must reset every property that MiniWindow changes.
        /// </summary>
        public void NormalWindow()
        {
            MiniuView = false;
            Height = 365;
            Width = 489;

            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            logo.UriSource = new Uri("pack://application:,,,/images/BGn.jpg", UriKind.RelativeOrAbsolute);
            logo.EndInit();

            mainGrid.Background = new ImageBrush(logo);

            mainGrid.Height = 351;
            mainGrid.Width = 473;

            BtnConfig.Margin = new Thickness(0, 11, 0, 0);
            BtnAdd.Margin = new Thickness(301, 196, 0, 0);
            BtnShowbook.Margin = new Thickness(292, 224, 0, 0);
            books.Margin = new Thickness(293, 225, 143, 118);

            BtnMin.Margin = new Thickness(421, 13, 0, 0);
            BtnMax.Margin = new Thickness(439, 7, 0, 0);
            BtnClose.Margin = new Thickness(454, 8, 0, 0);

            BtnView.Margin = new Thickness(329, 188, 0, 0);
            CmbSelect.Margin = new Thickness(91, 225, 0, 0);

            TextBox1.Margin = new Thickness(133, 188, 0, 0);
            TextBox1.Width = 197;

            BtnUp.Margin = new Thickness(99, 152, 0, 0);
            BtnDown.Margin = new Thickness(99, 250, 0, 0);

            ImgIco0.Visibility = Visibility.Visible;
            ImgIco.Margin = new Thickness(91, 188, 340, 126);
            ImgIco2.Visibility = Visibility.Visible;

            uViewRestart.Margin = new Thickness(237, 167, 0, 0);
            BtnDonate1.Margin = new Thickness(27, 308, 0, 0);
            LinkURLUpdate.Margin = new Thickness(294, 325, 0, 0);
            ImgUpdt.Margin = new Thickness(348, 327, 111, 10);
        }

        /// <summary>
        /// Raises the button's routed Click event with the button as source, so its Click handlers
        /// run as they would on a real click.
        /// </summary>
        private void PerformClick(Button btnObject)
        {
            btnObject.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, btnObject));
        }

        /// <summary>
        /// The clipboard is cleared before joining the viewer chain, so the WM_DRAWCLIPBOARD sent
        /// on registration finds no text and a link copied before startup does not open a video.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.Clear();
            InitCBViewer();

            TimerDonatecheckCheck.Tick += new EventHandler(TimerDonatecheckCheck_Tick);
            // TimeSpan(1, 0, 0) is one hour between donation reminders.
            TimerDonatecheckCheck.Interval = new TimeSpan(1, 0, 0);

            if (!Settings.Default.Donatecheck)
            {
                TimerDonatecheckCheck.Start();
            }
            else
            {
                TimerDonatecheckCheck.Stop();
            }

            BtnScrollBoxFade.Tick += new EventHandler(BtnScrollBoxFade_Tick);
            // Two seconds after the pointer leaves the site selector, BtnScrollBoxFade_Tick hides
            // its arrows and label.
            BtnScrollBoxFade.Interval = new TimeSpan(0, 0, 2);
        }

        /// <summary>
        /// Each tick opens the Donate dialog modally; the timer is not stopped here.
        /// </summary>
        public void TimerDonatecheckCheck_Tick(object sender, EventArgs e)
        {

            var dialog = new Donate
            {
                Top = this.Top + 20,
                Owner = System.Windows.Application.Current.MainWindow,
            };

            dialog.ShowDialog();
        }

        /// <summary>
        /// Mouse wheel steps through CmbSelect with wrap-around. Delta is divided by
        /// MouseWheelDeltaForOneLine (120), so one notch up (120) moves the selection back one
        /// item, 240 moves it two, and deltas under 120 move nothing. Out-of-range indexes are
        /// clamped to the other end rather than taken modulo: with nine items at index 8, a move of
        /// two goes to 0, not 1.
        /// </summary>
        private void Window_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            int lastIndex = this.CmbSelect.Items.Count - 1;

            int currentIndex = this.CmbSelect.SelectedIndex;

            int movement = e.Delta / Mouse.MouseWheelDeltaForOneLine;

            currentIndex -= movement;

            if (currentIndex > lastIndex)
            {
                currentIndex = 0;
            }

            if (currentIndex < 0)
            {
                currentIndex = lastIndex;
            }

            CmbSelect.SelectedIndex = currentIndex;
        }

        /// <summary>
        /// Shuts down CEF, stops the fade timer and the update thread, and removes the tray icon.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Cef.Shutdown();
            BtnScrollBoxFade.Stop();
            checkForUpdate.StopThread();
            // Disposing the tray icon removes it from the notification area at once.
            ni.Dispose();
        }

        /// <summary>
        /// Enter acts as a click on BtnView, Escape clears both the reduced id and the saved full
        /// link, and F1 opens Help.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                PerformClick(BtnView);
            }

            if (e.Key == Key.Escape)
            {
                TextBox1.Text = string.Empty;
                ReceiveURLtoSave.Text = string.Empty;
            } 

            if (e.Key == Key.F1)
            {
                var dialog = new Help();

                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// DragMove works only while the left button is down, so other buttons are ignored here.
        /// </summary>
        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {

            if (e.ChangedButton.Equals(System.Windows.Input.MouseButton.Left))
            {
                DragMove();
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        private void BtnMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Opens the button's own context menu below it on a left click; the sender is assumed to
        /// be a Button.
        /// </summary>
        private void BtnConfig_Click(object sender, RoutedEventArgs e)
        {
            (sender as System.Windows.Controls.Button).ContextMenu.IsEnabled = true;
            (sender as System.Windows.Controls.Button).ContextMenu.PlacementTarget = (sender as System.Windows.Controls.Button);
            (sender as System.Windows.Controls.Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            (sender as System.Windows.Controls.Button).ContextMenu.IsOpen = true;
        }

        /// <summary>
        /// Toggles between the compact and normal layouts according to MiniuView.
        /// </summary>
        private void BtnMax_Click(object sender, RoutedEventArgs e)
        {
            if (!MiniuView)
            {
                MiniWindow();
            }
            else if (MiniuView)
            {
                NormalWindow();
            }
        }

        /// <summary>
        /// Moves the selection one item up and stops at the first item; unlike the mouse wheel it
        /// does not wrap.
        /// </summary>
        private void BtnUp_Click(object sender, RoutedEventArgs e)
        {
            int currentIndex = this.CmbSelect.SelectedIndex;

            if (currentIndex > 0)
                this.CmbSelect.SelectedIndex = currentIndex - 1;
        }

        /// <summary>
        /// Moves the selection one item down and stops at the last item; nothing happens when no
        /// item is selected (-1).
        /// </summary>
        private void BtnDown_Click(object sender, RoutedEventArgs e)
        {
            int currentIndex = this.CmbSelect.SelectedIndex;

            if (currentIndex < this.CmbSelect.Items.Count - 1 && currentIndex != -1)
                this.CmbSelect.SelectedIndex = currentIndex + 1;
        }

        /// <summary>
        /// A left click on the centre icon opens the site list.
        /// </summary>
        private void ImgIco_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.CmbSelect.IsDropDownOpen = true;
        }

        /// <summary>
        /// A right click on the icon opens the selected site's home page in the default browser.
        /// Indexes 0 to 8 follow the same site order as CmbSelect_SelectionChanged and
        /// BtnView_Click, and launch failures are ignored.
        /// </summary>
        private void ImgIco_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            switch (CmbSelect.SelectedIndex)
            {
                case 0:
                    try
                    {
                        Process.Start("https://www.youtube.com");
                    }
                    catch
                    { }
                    break;
                case 1:
                    try
                    {
                        Process.Start("https://www.twitch.tv");
                    }
                    catch
                    { }
                    break;
                case 2:
                    try
                    {
                        Process.Start("http://www.azubu.tv");
                    }
                    catch
                    { }
                    break;
                case 3:
                    try
                    {
                        Process.Start("https://www.hitbox.tv");
                    }
                    catch
                    { }
                    break;
                case 4:
                    try
                    {
                        Process.Start("https://www.netflix.com");
                    }
                    catch
                    { }
                    break;
                case 5:
                    try
                    {
                        Process.Start("http://www.youku.com");
                    }
                    catch
                    { }
                    break;
                case 6:
                    try
                    {
                        Process.Start("http://www.vimeo.com");
                    }
                    catch
                    { }
                    break;
                case 7:
                    try
                    {
                        Process.Start("http://www.dailymotion.com");
                    }
                    catch
                    { }
                    break;
                case 8:
                    try
                    {
                        Process.Start("http://www.facebook.com");
                    }
                    catch
                    { }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Opens the overflow panel of the bookmark toolbar.
        /// </summary>
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Bookmarktool.IsOverflowOpen = true;
        }

        /// <summary>
        /// Fires once, two seconds after the pointer leaves the selector area, hiding the arrows
        /// and site name; stopping the timer keeps it from firing again.
        /// </summary>
        private void BtnScrollBoxFade_Tick(object sender, EventArgs e)
        {
            BtnUp.Visibility = Visibility.Hidden;
            BtnDown.Visibility = Visibility.Hidden;
            NameChannel.Visibility = Visibility.Hidden;
            BtnScrollBoxFade.Stop();
        }

        /// <summary>
        /// Shows the arrows and name and stops any pending hide, so coming back within two seconds
        /// cancels it.
        /// </summary>
        private void GridCheckToFadeA_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BtnUp.Visibility = Visibility.Visible;
            BtnDown.Visibility = Visibility.Visible;
            NameChannel.Visibility = Visibility.Visible;
            BtnScrollBoxFade.Stop();
        }

        private void GridCheckToFadeA_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BtnScrollBoxFade.Start();
        }

        /// <summary>
        /// Shows the selected site as a three-icon carousel: ImgIco0 holds the previous site,
        /// ImgIco the current one and ImgIco2 the next. At index 3 that is Azubu, HitBox and
        /// Netflix; the first and last items have no neighbour on one side, so that slot is null.
        /// All nine images are decoded again on every change.
        /// </summary>
        private void CmbSelect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            BitmapImage _youtube = new BitmapImage();
            _youtube.BeginInit();
            _youtube.UriSource = new Uri("pack://application:,,,/images/youtube.png");
            _youtube.EndInit();

            BitmapImage _twitch = new BitmapImage();
            _twitch.BeginInit();
            _twitch.UriSource = new Uri("pack://application:,,,/images/Twitch.png");
            _twitch.EndInit();

            BitmapImage _azubu = new BitmapImage();
            _azubu.BeginInit();
            _azubu.UriSource = new Uri("pack://application:,,,/images/Azubu.png");
            _azubu.EndInit();

            BitmapImage _hitbox = new BitmapImage();
            _hitbox.BeginInit();
            _hitbox.UriSource = new Uri("pack://application:,,,/images/HitBox.png");
            _hitbox.EndInit();

            BitmapImage _netflix = new BitmapImage();
            _netflix.BeginInit();
            _netflix.UriSource = new Uri("pack://application:,,,/images/Netflix.png");
            _netflix.EndInit();

            BitmapImage _youku = new BitmapImage();
            _youku.BeginInit();
            _youku.UriSource = new Uri("pack://application:,,,/images/Youku.png");
            _youku.EndInit();

            BitmapImage _vimeo = new BitmapImage();
            _vimeo.BeginInit();
            _vimeo.UriSource = new Uri("pack://application:,,,/images/Vimeo.png");
            _vimeo.EndInit();

            BitmapImage _daily = new BitmapImage();
            _daily.BeginInit();
            _daily.UriSource = new Uri("pack://application:,,,/images/Dailymotion.png");
            _daily.EndInit();

            BitmapImage _face = new BitmapImage();
            _face.BeginInit();
            _face.UriSource = new Uri("pack://application:,,,/images/Facebook.png");
            _face.EndInit();

            switch (CmbSelect.SelectedIndex)
            {
                case 0:
                    NameChannel.Text = "Youtube";
                    ImgIco0.Source = null;
                    ImgIco.Source = _youtube;
                    ImgIco2.Source = _twitch;
                    break;
                case 1:
                    NameChannel.Text = "Twitch";
                    ImgIco0.Source = _youtube;
                    ImgIco.Source = _twitch;
                    ImgIco2.Source = _azubu;
                    break;
                case 2:
                    NameChannel.Text = "Azubu";
                    ImgIco0.Source = _twitch;
                    ImgIco.Source = _azubu;
                    ImgIco2.Source = _hitbox;
                    break;
                case 3:
                    NameChannel.Text = "HitBox";
                    ImgIco0.Source = _azubu;
                    ImgIco.Source = _hitbox;
                    ImgIco2.Source = _netflix;
                    break;
                case 4:
                    NameChannel.Text = "Netflix";
                    ImgIco0.Source = _hitbox;
                    ImgIco.Source = _netflix;
                    ImgIco2.Source = _youku;
                    break;
                case 5:
                    NameChannel.Text = "Youku";
                    ImgIco0.Source = _netflix;
                    ImgIco.Source = _youku;
                    ImgIco2.Source = _vimeo;
                    break;
                case 6:
                    NameChannel.Text = "Vimeo";
                    ImgIco0.Source = _youku;
                    ImgIco.Source = _vimeo;
                    ImgIco2.Source = _daily;
                    break;
                case 7:
                    NameChannel.Text = "Dailymotion";
                    ImgIco0.Source = _vimeo;
                    ImgIco.Source = _daily;
                    ImgIco2.Source = _face;
                    break;
                case 8:
                    NameChannel.Text = "Facebook";
                    ImgIco0.Source = _daily;
                    ImgIco.Source = _face;
                    ImgIco2.Source = null;
                    break;
            }

            // Chat stays enabled only for indexes 1 and 3. TextBox4_TextChanged sets chatopen
            // after changing the selection, so a true value it sets for Azubu (index 2) is not
            // undone by this line.
            if (CmbSelect.SelectedIndex != 1 && CmbSelect.SelectedIndex != 3)
            {
                Settings.Default.chatopen = false;
            }
        }

        /// <summary>
        /// A click on the site name opens the same home pages as a right click on the icon.
        /// </summary>
        private void NameChannel_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            switch (CmbSelect.SelectedIndex)
            {
                case 0:
                    try
                    {
                        Process.Start("https://www.youtube.com");
                    }
                    catch
                    { }
                    break;
                case 1:
                    try
                    {
                        Process.Start("https://www.twitch.tv");
                    }
                    catch
                    { }
                    break;
                case 2:
                    try
                    {
                        Process.Start("http://www.azubu.tv");
                    }
                    catch
                    { }
                    break;
                case 3:
                    try
                    {
                        Process.Start("https://www.hitbox.tv");
                    }
                    catch
                    { }
                    break;
                case 4:
                    try
                    {
                        Process.Start("https://www.netflix.com");
                    }
                    catch
                    { }
                    break;
                case 5:
                    try
                    {
                        Process.Start("http://www.youku.com");
                    }
                    catch
                    { }
                    break;
                case 6:
                    try
                    {
                        Process.Start("http://www.vimeo.com");
                    }
                    catch
                    { }
                    break;
                case 7:
                    try
                    {
                        Process.Start("http://www.dailymotion.com");
                    }
                    catch
                    { }
                    break;
                case 8:
                    try
                    {
                        Process.Start("http://www.facebook.com");
                    }
                    catch
                    { }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Opens the player for the reduced id in TextBox1 according to the selected index. The
        /// main window is hidden and isViewing is cleared, so copies made while a video plays no
        /// longer feed TextBox4. Every index except 4 uses a VideoWebI, whose CefBrowser address
        /// and, for live sites, chat URL are built from the id.
        /// </summary>
        private void BtnView_Click(object sender, RoutedEventArgs e)
        {
           isViewing = false;
           Hide();

            VideoWebI VideoWebI1 = new VideoWebI();

            // This exact text opens CEF's own version page instead of a site.
            if (TextBox1.Text == "chrome://version")
            {
                VideoWebI1.Title = "About Version";
                VideoWebI1.CefBrowser.Address = "chrome://version";
                VideoWebI1.Show();   
            }
            else
            {
                switch (CmbSelect.SelectedIndex)
                {
                    case 0:
                        VideoWebI1.Title = "uView - Youtube";
                        VideoWebI1.CefBrowser.Address = "http://video-api.example/?" + TextBox1.Text;
                        VideoWebI1.Show();
                        break;
                    case 1:
                        VideoWebI1.Title = "uView - Twitch";
                        if (offline == true)
                        {
                            TextBox1.Text = Regex.Replace(TextBox1.Text, @"/", "");
                            VideoWebI1.CefBrowser.Address = "https://player.twitch.tv/?video=" + TextBox1.Text;
                            VideoWebI1.Show();
                        }
                        else
                        {
                            // Live Twitch channel: the id is the channel name, used both in the
                            // player address and in the chat URL.
                            VideoWebI1.CefBrowser.Address = "http://player.twitch.tv/?channel=" + TextBox1.Text;
                            VideoWebI1.urlchat.Text = "http://www.twitch.tv/" + TextBox1.Text + "/chat";
                            VideoWebI1.Show();
                        }
                        break;
                    case 2:
                        VideoWebI1.Title = "uView - Azubu";
                        // Azubu always uses the live embed with a chat popup built from the
                        // channel id.
                        VideoWebI1.CefBrowser.Address = "http://embed.azubu.tv/" + TextBox1.Text + "/live";
                        VideoWebI1.urlchat.Text = "http://azubu.tv/" + TextBox1.Text + "/chatpopup";
                        VideoWebI1.Show();
                        break;
                    case 3:
                        VideoWebI1.Title = "uView - HitBox";
                        if (offline == true)
                        {
                            // Recorded HitBox video uses the embedvideo path without chat; a live
                            // channel uses the embed path and an embedchat URL.
                            VideoWebI1.CefBrowser.Address = "https://www.hitbox.tv/#!/embedvideo/" + TextBox1.Text + "?autoplay=true";
                            VideoWebI1.Show();
                        }
                        else
                        {
                            VideoWebI1.CefBrowser.Address = "http://hitbox.tv/#!/embed/" + TextBox1.Text + "?autoplay=true";
                            VideoWebI1.urlchat.Text = "https://www.hitbox.tv/embedchat/" + TextBox1.Text;
                            VideoWebI1.Show();
                        }
                        break;
                    case 4:
                        // Index 4 uses a VideoWebII and its WebBrowser1 instead of CefSharp; an
                        // empty id loads a fixed page, and any other id becomes the movieid query
                        // value.
                        VideoWebII VideoWebII1 = new VideoWebII();
                        VideoWebII1.Title = "uView - Netflix";
                        if (TextBox1.Text == "")
                        {
                            VideoWebII1.WebBrowser1.Source = new Uri("http://www.netflix.com/clearcookie");
                            VideoWebII1.Show();
                        }
                        else
                        {
                            VideoWebII1.WebBrowser1.Source = new Uri("http://www.netflix.com/WiPlayer?movieid=" + TextBox1.Text);
                            VideoWebII1.Show();
                        }
                        break;
                    case 5:
                        VideoWebI1.Title = "uView - Youku";
                        // The Youku rules in TextBox1_TextChanged strip everything from the first
                        // '=' onward, so the trailing "==" is appended back here.
                        VideoWebI1.CefBrowser.Address = "http://player.youku.com/embed/" + TextBox1.Text + "==";
                        VideoWebI1.Show();
                        break;
                    case 6:
                        VideoWebI1.Title = "uView - Vimeo";
                        // Removes every run of URL characters that ends in '/', keeping only the
                        // last path segment: "channels/staffpicks/12345" becomes "12345".
                        TextBox1.Text = Regex.Replace(TextBox1.Text, @"([A-Za-z0-9._%+-=#?]+\/)", "");
                        VideoWebI1.CefBrowser.Address = "http://player.vimeo.com/video/" + TextBox1.Text;
                        VideoWebI1.Show();
                        break;
                    case 7:
                        VideoWebI1.Title = "uView - Dailymotion";
                        VideoWebI1.CefBrowser.Address = "http://www.dailymotion.com/embed/video/" + TextBox1.Text;
                        VideoWebI1.Show();
                        break;
                    case 8:
                        VideoWebI1.Title = "uView - Facebook";
                        VideoWebI1.CefBrowser.Address = "http://www.facebook.com/video/embed?video_id=" + TextBox1.Text;
                        VideoWebI1.Show();
                        break;
                    default: break;
                }
            }            
        }

        private void TextBox1_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBox4.Clear();
            if (TextBox1.Text == "chrome://enable-gpu")
            {
                uViewRestart.Visibility = Visibility.Visible;
                // "0" and "1" are the values Cef.Initialize passes as the disable-gpu switch at
                // the next start; uViewRestart appears because the change takes effect only after
                // a restart.
                Settings.Default.disablegpu = "0";
                Settings.Default.Save();
            }
            else if (TextBox1.Text == "chrome://disable-gpu")
            {
                uViewRestart.Visibility = Visibility.Visible;
                Settings.Default.disablegpu = "1";
                Settings.Default.Save();
            }

            // Re-enables the add button and its normal image that BtnAdd_Click disabled, so an
            // edited id can be saved again.
            if (TextBox1.Text != null)
            {
                BtnAdd.IsEnabled = true;
                BitmapImage logo = new BitmapImage();
                logo.BeginInit();
                logo.UriSource = new Uri("pack://application:,,,/images/addFav.png", UriKind.RelativeOrAbsolute);
                logo.EndInit();
                BtnAdd.Background = new ImageBrush(logo);
            }

            //Remove malicios java script links --new
            TextBox1.Text = Regex.Replace(TextBox1.Text, "<script[^>]*>[\\w|\\t|\\r|\\W]*</script>(<noscript>[^>]*[^/]+URL=')", "");
            TextBox1.Text = Regex.Replace(TextBox1.Text, "('[^*]>+</noscript>)", "");
            //Converter http%3A para http:

            TextBox1.Text = TextBox1.Text.Replace("%3A", ":").Trim();
            TextBox1.Text = TextBox1.Text.Replace("%2F", "/").Trim();
            TextBox1.Text = TextBox1.Text.Replace("%3F", "?").Trim();
            TextBox1.Text = TextBox1.Text.Replace("%3D", "=").Trim();
            TextBox1.Text = TextBox1.Text.Replace("http://", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("https://", "").Trim();
            // String.Replace removes every occurrence of these fragments, not only a leading one.
            TextBox1.Text = TextBox1.Text.Replace("www.", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("pt-br.", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("fr.", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("ru.", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("en.", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("ca.", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("zh-cn.", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace(".html", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("l.facebook.com/l.php?u=", "").Trim();

            // YouTube rules strip the known watch, embed and short-link prefixes, so
            // "youtube.com/watch?v=abc123" and "youtu.be/abc123" both end as "abc123"; the regexes
            // then remove timestamp and '&' query parts.
            if (CmbSelect.SelectedIndex == 0)
            {
                TextBox1.Text = TextBox1.Text.Replace("youtube.com/watch?feature=player_profilepage&v=", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtube.com/watch?feature=player_detailpage&v=", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtube.com/watch?feature=player_embedded&v=", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtube.com/embed/", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtube.com/watch?v=", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtube.com/watch?", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("&a", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtu.be/", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtube.com/", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("&feature=youtu.be", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("youtube.googleapis.com/v/", "").Trim();

                TextBox1.Text = Regex.Replace(TextBox1.Text, @"([A-Za-z0-9._%+-=&?]+t=)", "");
                TextBox1.Text = Regex.Replace(TextBox1.Text, @"(&[M-Zm-z0-9._%+-=]+[A-Za-z0-9._%+-=#]+)", "");
                TextBox1.Text = Regex.Replace(TextBox1.Text, @"(&[A-Za-z0-9._%+-=#]+)", "");
            }

            // Twitch rules strip the host and widget prefixes; the regex then removes one leading
            // "name/" segment, so "twitch.tv/name/v/123456" becomes "v/123456", while a plain
            // "twitch.tv/name" becomes "name".
            if (CmbSelect.SelectedIndex == 1)
            {
                TextBox1.Text = TextBox1.Text.Replace("twitch.tv/widgets/live_embed_player.swf?channel=", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("twitch.tv/", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("player.twitch.tv/?video= ", "").Trim();
                TextBox1.Text = Regex.Replace(TextBox1.Text, @"\w([A-Za-z0-9._%+-]+[/])", "");
            }

            // Azubu rules strip the known host prefixes, leaving "name" from "azubu.tv/name", and
            // remove a "#!" fragment.
            if (CmbSelect.SelectedIndex == 2)
            {
                TextBox1.Text = TextBox1.Text.Replace("oldschool.azubu.tv/", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("azubu.com/", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("azubu.uol.com.br/", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("azubu.tv/", "").Trim();

                TextBox1.Text = Regex.Replace(TextBox1.Text, @"(#![A-Za-z0-9._%+-=]+[A-Za-z0-9.-][A-Za-z0-9._%+-=]+[A-Za-z0-9.-=])", "");
            }

            if (CmbSelect.SelectedIndex == 4)
            {
                TextBox1.Text = TextBox1.Text.Replace("netflix.com/WiPlayer?movieid=", "").Trim();
            }

            // Youku rules: the first regex removes everything up to and including "d_", and the
            // last one removes from '=' onward, so "v.youku.com/v_show/id_XYZ==.html" (after
            // ".html" is dropped above) becomes "XYZ"; BtnView_Click appends "==" again.
            if (CmbSelect.SelectedIndex == 5)
            {
                TextBox1.Text = Regex.Replace(TextBox1.Text, @"([A-Za-z0-9._%+-=&?]+d_)", "");
                TextBox1.Text = TextBox1.Text.Replace("v.youku.com/v_show/id_", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("u.youku.com/user_show/id_", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("i.youku.com/u/", "").Trim();
                TextBox1.Text = Regex.Replace(TextBox1.Text, @"(=[A-Za-z0-9._%+-=#?]+)", "");
            }

            if (CmbSelect.SelectedIndex == 6)
            {
                TextBox1.Text = TextBox1.Text.Replace("vimeo.com/", "").Trim();
            }

            // Unlike the blocks above, the Dailymotion and HitBox prefixes are stripped whatever
            // site is selected.
            TextBox1.Text = TextBox1.Text.Replace("dailymotion.com/embed/video/", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("dailymotion.com/video/", "").Trim();

            TextBox1.Text = TextBox1.Text.Replace("hitbox.tv/video/", "").Trim();
            TextBox1.Text = TextBox1.Text.Replace("hitbox.tv/", "").Trim();

            // Facebook rules: "facebook.com/video.php?v=123" becomes "123", and the regex removes
            // a "name/videos/" style path.
            if (CmbSelect.SelectedIndex == 8)
            {
                TextBox1.Text = TextBox1.Text.Replace("facebook.com/photo.php?v=", "").Trim();
                TextBox1.Text = TextBox1.Text.Replace("facebook.com/video.php?v=", "").Trim();
                TextBox1.Text = Regex.Replace(TextBox1.Text, @"([A-Za-z0-9._%+-=]+[A-Za-z0-9._%+-=]videos+[/])", "");
            }

        }

        /// <summary>
        /// Detects which site a link in TextBox4 belongs to and opens it. Each matching block
        /// stores the full link, sets the site index before writing TextBox1, so
        /// TextBox1_TextChanged applies that site's rules, and clicks BtnView. Writing TextBox1
        /// clears TextBox4, so every later check in this pass sees empty text and only the first
        /// matching site opens. Any text that matches no pattern is left untouched.
        /// </summary>
        private void TextBox4_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Google image-result and homepage links are dropped; the rest of this pass then sees
            // empty text and matches nothing.
            if (Regex.IsMatch(TextBox4.Text, @"(http|https|ftp)://www.google.+(imgres?)") || Regex.IsMatch(TextBox4.Text, @"(http|https|ftp)://www.google.+(webhp?)"))
            {
                TextBox4.Clear();
            }

            // IF We Detect Youtube.com (NEW)
            if (Regex.IsMatch(TextBox4.Text, @"youtube.com/[a-zA-Z0-9?-_-=&%.]+"))
            {
                // The full link is kept here before TextBox1 reduces it, because BtnAdd_Click
                // saves this as the bookmark URL.
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 0;
                TextBox1.Text = TextBox4.Text;
                // BtnView hides the window and turns off clipboard reading, so later copies are
                // not acted on.
                PerformClick(BtnView);
            }
            else if (Regex.IsMatch(TextBox4.Text, @"youtu.be") || Regex.IsMatch(TextBox4.Text, @"youtube.googleapis.com"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 0;
                TextBox1.Text = TextBox4.Text;
                PerformClick(BtnView);
            }

            // IF We Detect Twitch.tv
            if (Regex.IsMatch(TextBox4.Text, @"twitch.tv/[A-Za-z-0-9_]+/[a-z]+/[0-9]+"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 1;
                TextBox1.Text = TextBox4.Text;
                // A link with a numeric third segment, such as "twitch.tv/name/v/123456", is a
                // recorded video: offline selects the video player and chat is turned off. A plain
                // "twitch.tv/name" takes the next branch, which opens the live channel with chat.
                offline = true;
                Settings.Default.chatopen = false;
                PerformClick(BtnView);
            }
            else if (Regex.IsMatch(TextBox4.Text, @"twitch.tv/[A-Za-z]+"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 1;
                TextBox1.Text = TextBox4.Text;
                offline = false;
                Settings.Default.chatopen = true;
                PerformClick(BtnView);
            }


            // IF We Detect Azubu.uol.com.br (Azubu padrão)
            if (Regex.IsMatch(TextBox4.Text, @"azubu.tv/") || Regex.IsMatch(TextBox4.Text, @"azubu.uol.com.br/"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 2;
                TextBox1.Text = TextBox4.Text;
                // Azubu links always open live with chat; chatopen is set after the selection
                // change so CmbSelect_SelectionChanged cannot reset it.
                offline = false;
                Settings.Default.chatopen = true;
                PerformClick(BtnView);
            }

            // IF We Detect Hitbox.tv
            if (Regex.IsMatch(TextBox4.Text, @"hitbox.tv/video/"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 3;
                TextBox1.Text = TextBox4.Text;
                // A "hitbox.tv/video/" link is a recording and gets no chat; any other HitBox link
                // opens the live channel with chat.
                offline = true;
                Settings.Default.chatopen = false;
                PerformClick(BtnView);
            }
            else if (Regex.IsMatch(TextBox4.Text, @"hitbox.tv/"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 3;
                TextBox1.Text = TextBox4.Text;
                offline = false;
                Settings.Default.chatopen = true;
                PerformClick(BtnView);
            }

            // IF we detect Netflix.com (NEW)
            if (Regex.IsMatch(TextBox4.Text, @"netflix.com"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                // Netflix links select index 4, which BtnView_Click opens in a VideoWebII instead
                // of a CefSharp window.
                CmbSelect.SelectedIndex = 4;
                TextBox1.Text = TextBox4.Text;
                PerformClick(BtnView);
            }

            // IF we detect Youku.com
            if (Regex.IsMatch(TextBox4.Text, @"youku.com"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 5;
                TextBox1.Text = TextBox4.Text;
                PerformClick(BtnView);
            }

            // IF we detect Vimeo.com
            if (Regex.IsMatch(TextBox4.Text, @"vimeo.com/[0-9]+") || Regex.IsMatch(TextBox4.Text, @"vimeo.com/"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 6;
                TextBox1.Text = TextBox4.Text;
                PerformClick(BtnView);
            }

            // IF we detect dailymotion.com
            if (Regex.IsMatch(TextBox4.Text, @"dailymotion.com/video"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 7;
                TextBox1.Text = TextBox4.Text;
                PerformClick(BtnView);
            }

            // IF we detect facebook.com (NEW)
            if (Regex.IsMatch(TextBox4.Text, @"facebook.com/photo") || Regex.IsMatch(TextBox4.Text, @"facebook.com(\/[A-Za-z-0-9.]+\/[videos]+\/)"))
            {
                ReceiveURLtoSave.Text = TextBox4.Text;
                CmbSelect.SelectedIndex = 8;
                TextBox1.Text = TextBox4.Text;
                PerformClick(BtnView);
            }

            // Reached with the original text only when no site above matched. The Google result
            // link is requested with redirects followed and no proxy. Any failure, including an
            // HTTP error status that makes GetResponse throw, shows the connection message.
            if (Regex.IsMatch(TextBox4.Text, @"https://www.google.+(url[^url])*(source=(web&)?(video&)?)"))
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(TextBox4.Text);
                    request.AllowAutoRedirect = true;
                    request.Proxy = null;

                    using (HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse())
                    using (Stream responseStream = httpResponse.GetResponseStream())
                    using (StreamReader reader = new StreamReader(responseStream))
                    {
                        var content = reader.ReadToEnd();
                        // Writing the response body into TextBox4 runs this handler again on the
                        // page content, so a site link inside the body is detected by the same
                        // blocks.
                        TextBox4.Text = content;
                        // Runs after that nested pass, so TextBox1 already holds the id it
                        // reduced, if one was found. A site found there saved the body as the
                        // bookmark URL: it is rebuilt as a watch link around the id for YouTube,
                        // and as the fetched address for any other site.
                        if (ReceiveURLtoSave.Text == content)
                        {
                            ReceiveURLtoSave.Text = CmbSelect.SelectedIndex == 0 ? "https://www.youtube.com/watch?v=" + TextBox1.Text : httpResponse.ResponseUri.AbsoluteUri;
                        }
                        httpResponse.Close();
                    }
                }
                catch
                {
                    System.Windows.MessageBox.Show(this, "Unable to connect to the internet", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Text being dragged clears both boxes, so the text written in Window_Drop is a change and
        /// starts detection. A file drag is accepted only if at least one file has one of the
        /// listed media extensions; data that is not a file list is always accepted.
        /// </summary>
        private void Window_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            bool dropEnabled = false;
            if (e.Data.GetDataPresent(System.Windows.DataFormats.StringFormat))
            {
                TextBox4.Clear();
                TextBox1.Clear();
                this.Opacity = 0.85;
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filenames = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
                foreach (string dropfile in filenames)
                {
                    FileInfo o = new FileInfo(dropfile);

                    if (o.Extension == ".mp3" || o.Extension == ".avi" ||
                        o.Extension == ".divx" || o.Extension == ".amv" ||
                        o.Extension == ".mkv" || o.Extension == ".webm" ||
                        o.Extension == ".mp4" || o.Extension == ".m4v" || o.Extension == ".webm" ||
                        o.Extension == ".mp4v" || o.Extension == ".mpv4" || o.Extension == ".hdmov" ||
                        o.Extension == ".mov" ||
                        o.Extension == ".flv" || o.Extension == ".f4v" ||
                        o.Extension == ".ogm" || o.Extension == ".ogv" ||
                        o.Extension == ".mpeg" || o.Extension == ".mpg" || o.Extension == ".mp2v" || o.Extension == ".mpv2" || o.Extension == ".m1v" || o.Extension == ".m2v" || o.Extension == ".mpe" ||
                        o.Extension == ".evo" ||
                        o.Extension == ".ts" || o.Extension == ".m2ts" || o.Extension == ".mts" || o.Extension == ".m2t" || o.Extension == ".tp" || o.Extension == ".tps" || o.Extension == ".trp" || o.Extension == ".rec" ||
                        o.Extension == ".3gp" || o.Extension == ".3gpp" || o.Extension == ".3g2" || o.Extension == ".3gp2" ||
                        o.Extension == ".wmv" || o.Extension == ".asf" ||
                        o.Extension == ".dv" ||
                        o.Extension == ".mxf" ||
                        o.Extension == ".ifo" || o.Extension == ".vob" ||
                        o.Extension == ".bdmv" || o.Extension == ".mpls" ||
                        o.Extension == ".rm" || o.Extension == ".rmvb" || o.Extension == ".ram")
                    {
                        this.Opacity = 0.85;
                        dropEnabled = true;
                        // One playable file is enough to accept the whole drag.
                        break;
                    }
                }
            }
            else
            {
                dropEnabled = true;
            }                 
            // Showing no drop effect and marking the event handled rejects the drag.
            if (!dropEnabled)
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void Window_DragLeave(object sender, System.Windows.DragEventArgs e)
        {
            this.Opacity = 100;
        }

        /// <summary>
        /// Dropped text goes through TextBox4 detection like a clipboard link. For files, only the
        /// first is played, with the same player sequence as Menu_Open, and this window leaves the
        /// clipboard chain. Data carrying both formats triggers both paths.
        /// </summary>
        private void Window_Drop(object sender, System.Windows.DragEventArgs e)
        {
            this.Opacity = 100;
            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                TextBox4.Text = e.Data.GetData(DataFormats.StringFormat).ToString();
            }
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Player player = new Player();
                this.Hide();

                // The second argument allows the drop data to be converted to the file-list
                // format.
                var dropFile = e.Data.GetData(DataFormats.FileDrop, true) as string[];

                if (dropFile.Length != 0)
                {
                    string file = dropFile[0];
                    player.mediaElement.Source = new Uri(file);

                    System.Threading.Thread.Sleep(50);
                    player.mediaElement.Close();
                    player.mediaElement.Play();
                    player.Show();
                    CloseCBViewer();
                }
            }
        }

        #region Favorite.xml
        /// <summary>
        /// Ensures the bookmark folder exists, writes a default file with two YouTube entries when
        /// none exists, and points the bound provider at the file. The layout is a Bookmarks root
        /// holding Favorite elements with Id, Icon, Name and URL children, which is the shape
        /// AddLink writes and RenameLink and MenuItemDelete_Click search by Id.
        /// </summary>
        public void loadXML()
        {
            string XMLfolderData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\zensaTra\uView\User Data";

            if (!Directory.Exists(XMLfolderData))
            {
                Directory.CreateDirectory(XMLfolderData);
            }

            string FileDataXML = XMLfolderData + @"\favorite.xml";

            string xmlID = "1";
            string xmlIDico = "images/Youtube.png";
            string xmlIDName = "uView - Promo";
            string xmlIDURL = "youtube.com/IU0zOGc2yqQ";
            string xmlIDMusicPlaylist = "7";
            string xmlIDMusicPlaylistico = "images/Youtube.png";
            string xmlIDMusicPlaylistName = "Music Playlist";
            string xmlIDMusicPlaylistURL = "https://www.youtube.com/watch?v=io2WOQ-3aVs&list=RDio2WOQ-3aVs";
           

            if (!File.Exists(FileDataXML))
            {
                XElement cardsElement = new XElement("Bookmarks",
                    new XElement("Favorite",
                        new XElement("Id", xmlID),
                        new XElement("Icon", xmlIDico),
                        new XElement("Name", xmlIDName),
                        new XElement("URL", xmlIDURL)
                     ),
                     new XElement("Favorite",
                        new XElement("Id", xmlIDMusicPlaylist),
                        new XElement("Icon", xmlIDMusicPlaylistico),
                        new XElement("Name", xmlIDMusicPlaylistName),
                        new XElement("URL", xmlIDMusicPlaylistURL)
                     )
                );
               cardsElement.Save(FileDataXML);

                Bookmark.Source = new Uri(FileDataXML);
            }
            else
            {
                Bookmark.Source = new Uri(FileDataXML);
            }
        }

        /// <summary>
        /// Appends a bookmark to the file and saves it. The Id is a random number, the icon is an
        /// image path, the name is the reduced id and the URL is the full link. When the file
        /// exists, the provider's document is reloaded from disk and the new Favorite goes under
        /// the root.
        /// </summary>
        private void AddLink(string iconame, string name, string url)
        {
            string FileDataXML = Bookmark.Source.LocalPath;
            var doc = Bookmark.Document;

            XmlNode BookmarkElement = doc.CreateElement("Favorite");
            // Next(1, 10000) excludes the upper bound, so Ids run from 1 to 9999.
            int random = (new Random()).Next(1, 10000);
            XmlElement ID = doc.CreateElement("Id");
            ID.InnerText = Convert.ToString(random);
            BookmarkElement.AppendChild(ID);

            XmlElement Icon = doc.CreateElement("Icon");
            Icon.InnerText = iconame;
            BookmarkElement.AppendChild(Icon);
           
            XmlElement Name = doc.CreateElement("Name");
            Name.InnerText = name;
            BookmarkElement.AppendChild(Name);

            XmlElement URL = doc.CreateElement("URL");
            URL.InnerText = url;
            BookmarkElement.AppendChild(URL);

            // With no file on disk, a new root is created, and the same four child elements are
            // appended to a fresh Favorite, which moves them out of BookmarkElement because a node
            // can have only one parent.
            if (!File.Exists(FileDataXML))
            {
                XmlElement GroupElement = doc.CreateElement("Bookmarks");
                doc.AppendChild(GroupElement);
                XmlNode BookmarkElementFIR = doc.CreateElement("Favorite");
                GroupElement.AppendChild(BookmarkElementFIR);
                BookmarkElementFIR.AppendChild(ID);
                BookmarkElementFIR.AppendChild(Icon);
                BookmarkElementFIR.AppendChild(Name);
                BookmarkElementFIR.AppendChild(URL);
            }
            else
            {
                doc.Load(FileDataXML);
                doc.DocumentElement.AppendChild(BookmarkElement);
            }
            Bookmark.Document.Save(FileDataXML);
        }

        /// <summary>
        /// Sets the Name of the bookmark whose Id equals FavIDTextBox and saves the document,
        /// whether or not a bookmark matched.
        /// </summary>
        private void RenameLink(string name)
        {
            string FileDataXML = Bookmark.Source.LocalPath;

            var doc = Bookmark.Document;

            var xmldata = doc.SelectSingleNode("//Bookmarks");
            // FavIDTextBox is bound one-way to the Id of the selected bookmark. Favorite[Id='n']
            // compares the text of Id, so the empty box left when nothing is selected matches no
            // entry.
            string path = "//Favorite[Id='" + FavIDTextBox.Text + "']";

            if (xmldata.SelectSingleNode(path) != null)
            {
                xmldata.SelectSingleNode(path).SelectSingleNode("Name").InnerText = name;
            }
            Bookmark.Document.Save(FileDataXML);
        }

        /// <summary>
        /// Only a double click on a bookmark's URL text acts: the URL is sent through TextBox4 and
        /// opened as if it had been copied.
        /// </summary>
        private void LinkUrl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBlock _Text = sender as TextBlock;

            if (e.ClickCount == 2)
            {
                TextBox4.Text = _Text.Text;
            }
        }

        /// <summary>
        /// Saves the current link as a bookmark. The add button stays disabled, with its pressed
        /// image, until TextBox1 changes again. The icon path is built from the selected item's
        /// text, so "Twitch" gives "images/Twitch.png" and the item text must match an image name.
        /// With no site selected the URL stays empty.
        /// </summary>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            TextBox _url = new TextBox();
            TextBox _ico = new TextBox();

            BtnAdd.IsEnabled = false;

            BitmapImage logo = new BitmapImage();
            logo.BeginInit();
            logo.UriSource = new Uri("pack://application:,,,/images/addFavpressed.png", UriKind.RelativeOrAbsolute);
            logo.EndInit();

            BtnAdd.Background = new ImageBrush(logo);

            _ico.Text = "images/" + CmbSelect.Text + ".png";
            
            switch (CmbSelect.SelectedIndex)
            {
                case 0:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 1:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 2:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 3:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 4:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 5:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 6:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 7:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                case 8:
                    _url.Text = ReceiveURLtoSave.Text;
                    break;
                default: break;
            }
            if (TextBox1.Text != null)
            {
                // The reduced id in TextBox1 becomes the bookmark's visible name.
                AddLink(_ico.Text, TextBox1.Text, _url.Text);
            }
        }

        private void MenuItemOpen_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Sends the text in OpenURLbyXML through the same detection as a copied link.
            TextBox4.Text = OpenURLbyXML.Text;
        }

        private void MenuItemViewinBrowser_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Process.Start hands the text to the shell; anything that fails to launch shows
                // "Invalid URL".
                System.Diagnostics.Process.Start(OpenURLbyXML.Text);
            }
            catch
            {
                System.Windows.MessageBox.Show("Invalid URL", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void MenuItemRename_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            myPopup.IsOpen = true;
        }

        private void BtnRename_Click(object sender, RoutedEventArgs e)
        {
            // Renames the bookmark whose Id is in FavIDTextBox when the button is clicked, then
            // closes the popup.
            RenameLink(TextRename.Text);
            myPopup.IsOpen = false;
        }

        private void BtnClRename_Click(object sender, RoutedEventArgs e)
        {
            myPopup.IsOpen = false;
        }

        /// <summary>
        /// Removes the bookmark whose Id equals FavIDTextBox and saves only when one matched.
        /// RemoveChild needs the node to be a direct child of Bookmarks, which holds for files in
        /// the layout loadXML and AddLink write.
        /// </summary>
        private void MenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            string FileDataXML = Bookmark.Source.LocalPath;

            var doc = Bookmark.Document;

            var xmldata = doc.SelectSingleNode("//Bookmarks");
            string path = "//Favorite[Id='" + FavIDTextBox.Text + "']";

            XmlNode node = xmldata.SelectSingleNode(path);

            if (node != null)
            {
                xmldata.RemoveChild(node);                
                Bookmark.Document.Save(FileDataXML);
            }
        }

        /// <summary>
        /// Replaces favorite.xml with a file the user picks and reloads the provider's document
        /// from its source path. Path.Combine returns openfile itself because openfile is already
        /// absolute. If the folder is missing it is only created, and the user must run the import
        /// again.
        /// </summary>
        private void ImportXML_Click(object sender, RoutedEventArgs e)
        {
            string openpath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\zensaTra\uView\User Data";
            string openfile = openpath + @"\favorite.xml";

            if (Directory.Exists(openpath))
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".xml";
                openFileDialog.Filter = "XML documents (.xml)|*.xml";
                Nullable<bool> result = openFileDialog.ShowDialog();
                if (result == true)
                {
                    string filePath = System.IO.Path.Combine(openpath, openfile);
                    // The third argument allows overwriting, so the current bookmarks are replaced
                    // with no backup.
                    System.IO.File.Copy(openFileDialog.FileName, filePath, true);
                    string path = Bookmark.Source.LocalPath;
                    Bookmark.Document.Load(path);
                }
            }
            else
            {
                Directory.CreateDirectory(openpath);
            }
        }

        /// <summary>
        /// Copies favorite.xml to a location the user picks, suggesting "favorite" as the name and
        /// overwriting an existing file; nothing happens when the data folder is missing.
        /// </summary>
        private void ExportXML_Click(object sender, RoutedEventArgs e)
        {
            string openpath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\zensaTra\uView\User Data";
            string openfile = openpath + @"\favorite.xml";

            if (Directory.Exists(openpath))
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = "favorite";
                saveFileDialog.DefaultExt = ".xml";
                saveFileDialog.Filter = "XML documents |*.xml";
                Nullable<bool> result = saveFileDialog.ShowDialog();
                if (result == true)
                {
                    string filePath = System.IO.Path.Combine(openpath, openfile);
                    System.IO.File.Copy(filePath, saveFileDialog.FileName, true);
                }
            }
        }

        /// <summary>
        /// Opens the update link only when the last check stored an http or https installer URL.
        /// </summary>
        private void LinkURLUpdate_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(VersionUrltxt.Text) && IsWebUrl(VersionUrltxt.Text))
            {
                System.Diagnostics.Process.Start(VersionUrltxt.Text);
            }
        }

        /// <summary>
        /// Same file playback as Menu_Open, but without the check that a video is already open.
        /// </summary>
        private void OpenMediaFile_Click(object sender, RoutedEventArgs e)
        {
            
            Player player = new Player();

            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = "All Supported File Types(*.mp3,*.mkv,*.mpeg,*.wmv,*.avi,*.mp4)|" +
            "*.mp3;" +
            "*.avi;*.divx;*.amv;" +
            "*.mkv;*.webm;" +
            "*.mp4;*.m4v;*.mp4v;*.mpv4;*.hdmov;" +
            "*.mov;" +
            "*.flv;*.f4v;" +
            "*.ogm;*.ogv;" +
            "*.mpeg;*.mpg;*.mp2v;*.mpv2;*.m1v;*.m2v;*.mpe;" +
            "*.evo;" +
            "*.ts;*.m2ts;*.mts;*.m2t;*.tp;*.tps;*.trp;*.rec;" +
            "*.3gp;*.3gpp;*.3g2;*.3gp2;" +
            "*.wmv;*.asf;" +
            "*.dv;" +
            "*.mxf;" +
            "*.ifo;*.vob;" +
            "*.bdmv;*.mpls;" +
            "*.rm;*.rmvb;*.ram";
                      
            Nullable<bool> result = dlg.ShowDialog();
                        
            if (result.Value == true)
            {
                try
                {
                    Stream file = dlg.OpenFile();
                    if (file != null)
                    {
                        file.Close();
                        player.mediaElement.Source = new Uri(dlg.FileName);
                        this.Hide();
                    }
                    System.Threading.Thread.Sleep(50);
                    player.mediaElement.Close();
                    player.mediaElement.Play();
                    player.Show();
                    CloseCBViewer();
                }
                catch
                { }
            }
        }

        private void MenuBtnAbout_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new About
            {
                Top = this.Top + 20,
                Owner = System.Windows.Application.Current.MainWindow,
            };
            dialog.ShowDialog();
        }

        private void MenuBtnDonate_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Donate
            {
                Top = this.Top + 20,
                Owner = System.Windows.Application.Current.MainWindow,
            };

            dialog.ShowDialog();
        }

        private void MenuBtnFeedback_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the default mail handler through the shell; a launch failure shows an
                // error message.
                Process.Start("mailto:feedback@product-site.example");
            }
            catch
            {
                System.Windows.MessageBox.Show("Cannot open mailto", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Close raises Window_Closing, which shuts down CEF and removes the tray icon.
        /// </summary>
        private void MenuBtnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Same as MenuItem_Click_1: forces the interactive update report.
            Settings.Default.MsgBoxVersion = false;
            checkForUpdate.OnCheckForUpdate();
        }

        private void MenuClearC_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown does not end this handler, so the folder delete still runs; it targets the
            // same cache folder passed as CachePath in the constructor, and failures such as files
            // still in use are ignored.
            System.Windows.Application.Current.Shutdown();
            System.Threading.Thread.Sleep(1);
            try
            {
                Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\zensaTra\uView\Cache", true);
            }
            catch
            { }            
        }

        private void BtnDonate1_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Donate
            {
                Top = this.Top + 20,
                Owner = System.Windows.Application.Current.MainWindow,
            };

            dialog.ShowDialog();
        }

        private void CommandLine_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new CommandLine();

            dialog.ShowDialog();
        }

        private void Homepage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start("http://www.product-site.example");
            }
            catch
            { }

        }

        private void MenuBtnHelp_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Help();

            dialog.ShowDialog();
        }

        private void uViewRestart_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Close();
            // Starts a new instance of the application, which is how a GPU switch typed into
            // TextBox1 takes effect, since Cef.Initialize reads it only at startup.
            System.Windows.Forms.Application.Restart();
        }

        #endregion
    }
}
