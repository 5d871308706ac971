using System.Windows;

namespace uView
{
    public partial class CommandLine : Window
    {
        public CommandLine()
        {
            InitializeComponent();
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
