// Stand-in for CefSharp's WPF browser control, which the package registry here does not serve.
// It renders no page: it shows its Address as text, so a person sees where a window was pointed.
using System;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : ContentControl, IWebBrowser
    {
        string address;

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                Content = value;
            }
        }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        public void Dispose()
        {
        }
    }
}
