// Stand-in for CefSharp, which the package registry here does not serve. It holds only the
// members that the program calls. A browser renderer is not rebuilt: no page is loaded or drawn.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public static class Cef
    {
        public static bool Initialize(CefSettings settings, bool performDependencyCheck, bool browserProcessHandler)
        {
            return true;
        }

        public static void Shutdown()
        {
        }
    }

    public class CefSettings
    {
        public string CachePath { get; set; }

        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IWindowInfo windowInfo, ref bool noJavascriptAccess, out IWebBrowser newBrowser);

        bool DoClose(IWebBrowser browserControl, IBrowser browser);

        void OnAfterCreated(IWebBrowser browserControl, IBrowser browser);

        void OnBeforeClose(IWebBrowser browserControl, IBrowser browser);
    }

    public interface IWebBrowser : IDisposable
    {
    }

    public interface IBrowser
    {
    }

    public interface IFrame
    {
    }

    public interface IWindowInfo
    {
        int X { get; }
        int Y { get; }
        int Width { get; }
        int Height { get; }
    }

    public enum WindowOpenDisposition
    {
    }

    public class StatusMessageEventArgs : EventArgs
    {
    }
}
