/*
 * Drives a help window in which a combo box selects one of five topics and up to three radio
 * buttons page through that topic's images. The five topic buttons only set the combo box index.
 * The SelectionChanged handler then restores every topic button to its normal image and gives the
 * selected one its pressed image. It also enables the second and third radio buttons to fit the
 * topic, and shows either the image panel or a topic-specific text. Finally it re-checks the first
 * radio button, whose Checked handler loads the first image for the new topic, and each radio
 * handler maps the current index to an image resource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace uView {
    /// <summary>
    /// Help.xaml の対話ロジック
    /// </summary>
    public partial class Help : Window {
        public Help() {
            InitializeComponent();
        }

        void Window_MouseDown(object sender, MouseButtonEventArgs e) {
            // ウィンドウを移動
            if (e.ChangedButton == MouseButton.Left) { DragMove(); }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Checking the first radio button on load raises RdBtn1_Checked, which picks an image
            // from the combo box's current index; an index with no matching case leaves the image
            // unchanged.
            RdBtn1.IsChecked = true;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            // The topic buttons map to combo indices 0 to 4 and leave all visual updates to
            // SelectionChanged; setting the index it already has raises no selection change, so
            // re-clicking the current topic does nothing.
            CmbHelp.SelectedIndex = 0;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e) {
            CmbHelp.SelectedIndex = 1;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e) {
            CmbHelp.SelectedIndex = 2;
        }

        private void Button_Click_3(object sender, RoutedEventArgs e) {
            CmbHelp.SelectedIndex = 3;
        }

        private void BtnOth_Click(object sender, RoutedEventArgs e) {
            CmbHelp.SelectedIndex = 4;
        }

        private void CmbHelp_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Unchecking first matters because Checked fires only on a change to checked. Without
            // it, setting IsChecked back to true below would not reload the first image when the
            // first radio button was already selected.
            RdBtn1.IsChecked = false;

            // All five topic buttons are reset to their normal images before the switch, so only
            // the newly selected topic shows a pressed image afterwards.
            BitmapImage bmu = new BitmapImage();
            bmu.BeginInit();
            bmu.UriSource = new Uri("pack://application:,,,/images/BtnU.png");
            bmu.EndInit();
            BtnU.Background = new ImageBrush(bmu);

            BitmapImage bmt = new BitmapImage();
            bmt.BeginInit();
            bmt.UriSource = new Uri("pack://application:,,,/images/BtnT.png");
            bmt.EndInit();
            BtnT.Background = new ImageBrush(bmt);

            BitmapImage bmv = new BitmapImage();
            bmv.BeginInit();
            bmv.UriSource = new Uri("pack://application:,,,/images/BtnV.png");
            bmv.EndInit();
            BtnV.Background = new ImageBrush(bmv);

            BitmapImage bmg = new BitmapImage();
            bmg.BeginInit();
            bmg.UriSource = new Uri("pack://application:,,,/images/BtnG.png");
            bmg.EndInit();
            BtnG.Background = new ImageBrush(bmg);

            BitmapImage bmo = new BitmapImage();
            bmo.BeginInit();
            bmo.UriSource = new Uri("pack://application:,,,/images/BtnOth.png");
            bmo.EndInit();
            BtnOth.Background = new ImageBrush(bmo);

            // Each case swaps in the pressed image and enables as many radio buttons as the topic
            // has images: three for index 0, two for 1 and 2, one for 4. Index 3 leaves their
            // enabled state as it was, since the radio buttons are hidden for it below.
            switch (CmbHelp.SelectedIndex) {
                case 0:
                    BitmapImage HelpButtonU = new BitmapImage();
                    HelpButtonU.BeginInit();
                    HelpButtonU.UriSource = new Uri("pack://application:,,,/images/BtnUPressed.png");
                    HelpButtonU.EndInit();
                    BtnU.Background = new ImageBrush(HelpButtonU);
                    RdBtn2.IsEnabled = true;
                    RdBtn3.IsEnabled = true;
                    break;
                case 1:
                    BitmapImage HelpButtonT = new BitmapImage();
                    HelpButtonT.BeginInit();
                    HelpButtonT.UriSource = new Uri("pack://application:,,,/images/BtnTPressed.png");
                    HelpButtonT.EndInit();
                    BtnT.Background = new ImageBrush(HelpButtonT);
                    RdBtn2.IsEnabled = true;
                    RdBtn3.IsEnabled = false;
                    break;
                case 2:
                    BitmapImage HelpButtonV = new BitmapImage();
                    HelpButtonV.BeginInit();
                    HelpButtonV.UriSource = new Uri("pack://application:,,,/images/BtnVPressed.png");
                    HelpButtonV.EndInit();
                    BtnV.Background = new ImageBrush(HelpButtonV);
                    RdBtn2.IsEnabled = true;
                    RdBtn3.IsEnabled = false;
                    break;
                case 3:
                    BitmapImage HelpButtonG = new BitmapImage();
                    HelpButtonG.BeginInit();
                    HelpButtonG.UriSource = new Uri("pack://application:,,,/images/BtnGPressed.png");
                    HelpButtonG.EndInit();
                    BtnG.Background = new ImageBrush(HelpButtonG);
                    break;
                case 4:
                    BitmapImage HelpButtonOth = new BitmapImage();
                    HelpButtonOth.BeginInit();
                    HelpButtonOth.UriSource = new Uri("pack://application:,,,/images/BtnOthPressed.png");
                    HelpButtonOth.EndInit();
                    BtnOth.Background = new ImageBrush(HelpButtonOth);
                    RdBtn2.IsEnabled = false;
                    RdBtn3.IsEnabled = false;
                    break;
            }

            if (CmbHelp.SelectedIndex == 0) {
                // Assigning the window's own Visibility copies its current value, which is Visible
                // while the window is shown, so these elements become visible.
                ImgHelp.Visibility = Visibility;
                TextAll.Visibility = Visibility;
                RdBtn1.Visibility = Visibility;
                RdBtn2.Visibility = Visibility;
                RdBtn3.Visibility = Visibility;
                // Re-checking here, after the index is already set, lets RdBtn1_Checked load the
                // first image of the new topic, e.g. u1.png for index 0.
                RdBtn1.IsChecked = true;
                TextOth.Visibility = Visibility.Hidden;
                TextG.Visibility = Visibility.Hidden;
            } else if (CmbHelp.SelectedIndex == 1) {
                ImgHelp.Visibility = Visibility;
                TextAll.Visibility = Visibility;
                RdBtn1.Visibility = Visibility;
                RdBtn2.Visibility = Visibility;
                RdBtn3.Visibility = Visibility;
                RdBtn1.IsChecked = true;
                TextOth.Visibility = Visibility.Hidden;
                TextG.Visibility = Visibility.Hidden;
            } else if (CmbHelp.SelectedIndex == 2) {
                ImgHelp.Visibility = Visibility;
                TextAll.Visibility = Visibility;
                RdBtn1.Visibility = Visibility;
                RdBtn2.Visibility = Visibility;
                RdBtn3.Visibility = Visibility;
                RdBtn1.IsChecked = true;
                TextOth.Visibility = Visibility.Hidden;
                TextG.Visibility = Visibility.Hidden;
            } else if (CmbHelp.SelectedIndex == 3) {
                // Index 3 has no images in the radio handlers, so the image, radio buttons and
                // shared text are hidden and only TextG is shown.
                ImgHelp.Visibility = Visibility.Hidden;
                RdBtn1.Visibility = Visibility.Hidden;
                RdBtn2.Visibility = Visibility.Hidden;
                RdBtn3.Visibility = Visibility.Hidden;
                TextAll.Visibility = Visibility.Hidden;
                TextOth.Visibility = Visibility.Hidden;
                TextG.Visibility = Visibility;
            } else {
                // Index 4 lands here, and so does any other value, including -1 when the selection
                // is cleared; this branch shows TextOth in place of TextAll.
                ImgHelp.Visibility = Visibility;
                TextOth.Visibility = Visibility;
                RdBtn1.Visibility = Visibility;
                RdBtn2.Visibility = Visibility;
                RdBtn3.Visibility = Visibility;
                RdBtn1.IsChecked = true;
                TextAll.Visibility = Visibility.Hidden;
                TextG.Visibility = Visibility.Hidden;
            }
        }

        private void RdBtn1_Checked(object sender, RoutedEventArgs e) {
            // There is no case 3: that topic hides the image, so nothing is loaded for it.
            switch (CmbHelp.SelectedIndex) {
                case 0:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/u1.png"));
                    break;
                case 1:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/t1.gif"));
                    break;
                case 2:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/v1.png"));
                    break;
                case 4:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/oth1.png"));
                    break;
            }
        }

        private void RdBtn2_Checked(object sender, RoutedEventArgs e) {
            // Only indices 0 to 2 have a second image, matching the topics for which the switch
            // above enables RdBtn2.
            switch (CmbHelp.SelectedIndex) {
                case 0:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/u2.png"));
                    break;
                case 1:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/t2.png"));
                    break;
                case 2:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/v2.png"));
                    break;
            }
        }

        private void RdBtn3_Checked(object sender, RoutedEventArgs e) {
            // Only index 0 has a third image, and case 0 is the only place above that enables
            // RdBtn3.
            switch (CmbHelp.SelectedIndex) {
                case 0:
                    ImgHelp.Source = new BitmapImage(new Uri("pack://application:,,,/images/u3.png"));
                    break;
            }
        }

    }
}
