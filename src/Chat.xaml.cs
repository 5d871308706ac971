using System.Windows;

namespace uView
{
    /// <summary>
    /// Chat page of a live Twitch, Azubu or HitBox channel. The opener sets CefBrowserchat.Address.
    /// </summary>
    public partial class Chat : Window
    {
        public Chat()
        {
            InitializeComponent();
        }
    }
}
