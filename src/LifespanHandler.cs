/*
 * Handles CefSharp browser lifespan events so that each popup opens in a new WPF window owned by
 * the window of the browser that requested it. Each popup hosts a fresh ChromiumWebBrowser that
 * uses this same handler, and its address is copied into the main window's TextBox1. A popup
 * window disposes its browser when closed. When CEF is about to close a browser that is a window's
 * whole content, that window is closed too.
 */
using CefSharp;
using CefSharp.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace uView
{
    class LifespanHandler : ILifeSpanHandler
    {
        public TextBox UrlVideoWeb1 = new TextBox();
        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, String targetUrl, String targetFrameName, WindowOpenDisposition targetDisposition, Boolean userGesture, IWindowInfo windowInfo, ref Boolean noJavascriptAccess, out IWebBrowser newBrowser)
        {
            // The cast requires the caller to be the WPF ChromiumWebBrowser; any other IWebBrowser
            // throws here.
            var chromiumWebBrowser = (ChromiumWebBrowser)browserControl;
            ChromiumWebBrowser chromiumBrowser = null;

            // The x,y values may be int.MinValue.
            // When int.MinValue is returned the default value for
            // the window that is created will be used.
            // We should accept int.MinValue without throwing an exception.
            var windowX = windowInfo.X == int.MinValue ? Double.NaN : windowInfo.X;
            var windowY = windowInfo.Y == int.MinValue ? Double.NaN : windowInfo.Y;
            var windowWidth = windowInfo.Width == int.MinValue ? Double.NaN : windowInfo.Width;
            var windowHeight = windowInfo.Height == int.MinValue ? Double.NaN : windowInfo.Height;

            // WPF controls must be built on the browser's dispatcher thread, and Invoke blocks
            // until the lambda finishes, so chromiumBrowser is set before it is handed back
            // through newBrowser.
            chromiumWebBrowser.Dispatcher.Invoke(() =>
            {
                var win = System.Windows.Window.GetWindow(chromiumWebBrowser);

                // The as-cast assumes Application.Current.MainWindow is a MainWindow; otherwise
                // this line throws.
                chromiumBrowser = new ChromiumWebBrowser { Address = targetUrl };
                (Application.Current.MainWindow as MainWindow).TextBox1.Text = chromiumBrowser.Address;

                var popup = new System.Windows.Window
                {
                    Left = windowX,
                    Top = windowY,
                    Width = windowWidth,
                    Height = windowHeight,
                    Content = chromiumBrowser,
                    Owner = win,
                    Title = targetFrameName
                };

                // When the popup closes, its browser is disposed and Content cleared, so the
                // window no longer references the disposed control.
                popup.Closed += (o, e) =>
                {
                    var window = o as System.Windows.Window;
                    if (window != null && window.Content is IWebBrowser)
                    {
                        (window.Content as IWebBrowser).Dispose();
                        window.Content = null;
                    }
                };

                // Popups opened from inside this popup go through the same handler and also get
                // their own owned windows.
                chromiumBrowser.LifeSpanHandler = this;
                popup.Show();
            });

            newBrowser = chromiumBrowser;

            // Returning true cancels CEF's own popup; the browser made above loads targetUrl in
            // its place.
            return true;
        }

        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            // Returning false lets the browser close proceed normally.
            return false;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
            var chromiumWebBrowser = (ChromiumWebBrowser)browserControl;

            chromiumWebBrowser.Dispatcher.Invoke(() =>
            {
                var win = System.Windows.Window.GetWindow(chromiumWebBrowser);

                // Win can be null if in DoClose call for popup host
                if (win != null && win.Content == browserControl)
                {
                    // The host is closed only when the browser is its entire content, so a browser
                    // placed inside a larger layout leaves its window open.
                    win.Close();
                }
            });
        }
    }
}
