using System.Reflection;
using System.Windows;

namespace uView
{
    public partial class About : Window
    {
        /// <summary>
        /// The version is read from the assembly, the same one the update check compares.
        /// </summary>
        public About()
        {
            InitializeComponent();
            TextVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
