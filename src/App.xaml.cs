using System.Windows;

namespace uView
{
    /// <summary>
    /// OnMainWindowClose (in App.xaml) ends the process when the main window closes, even while
    /// windows that were built and never shown, such as a Player from a cancelled open dialog,
    /// are still around.
    /// </summary>
    public partial class App : Application
    {
    }
}
