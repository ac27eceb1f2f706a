/*
 * Code-behind for the about dialog: on load it sets the application name label and fills the disk
 * space label from drive C, clicked home page and mail links are opened outside the window, and OK
 * closes it.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ProTRANS
{
    /// <summary>
    /// AboutBox.xaml の相互作用ロジック
    /// </summary>
    public partial class AboutBoxWindow : Window
    {
        public AboutBoxWindow()
        {
            InitializeComponent();
        }

        //ウィンドウ表示時の処理
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            //ラベルの初期値を入力
            labelAppName.Content = "ProTRANS 2018";
        }

        //ホームページへのハイパーリンクをクリックしたときの処理
        private void HomePage_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Hands the link's absolute URI to the shell so the default browser or mail program
            // opens it; marking the event handled stops the hyperlink from also navigating on its
            // own.
            System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }
        //メールアドレスのハイパーリンクをクリックしたときの処理
        private void MailTo_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }

        //ドライブ空き容量ラベルのロード時の処理
        private void labelDiskSpace_Loaded(object sender, RoutedEventArgs e)
        {
            //ドライブ情報の取得
            System.IO.DriveInfo drvInfo = new System.IO.DriveInfo("C");

            long availableSpace;  //ドライブ空き容量
            string unit;  //単位

            //ベースとなる文字列を作製
            Label label = (Label)sender;
            // Content is reset to this prefix first, so every later += appends to it rather than
            // to a value left from an earlier load.
            label.Content = "C:ドライブ空き容量：";

            //空き容量（Byte）を単位付きのフォーマットに変換
            if (drvInfo.AvailableFreeSpace > (1073741824))
            {
                // Integer division truncates: 5,368,709,120 bytes is above 1,073,741,824 (1024³)
                // and gives 5, so the label ends in "5 GB Free"; exactly 1,073,741,824 bytes falls
                // to the MB branch and shows 1024 MB.
                availableSpace = drvInfo.AvailableFreeSpace / 1024 / 1024 / 1024;
                unit = "GB";
            }
            else if (drvInfo.AvailableFreeSpace > (1048576))
            {
                availableSpace = drvInfo.AvailableFreeSpace / 1024 / 1024;
                unit = "MB";
            }
            else
            {
                availableSpace = drvInfo.AvailableFreeSpace / 1024;
                unit = "KB";
            }

            //値を入力
            label.Content += availableSpace.ToString();
            label.Content += " ";
            label.Content += unit;
            label.Content += " Free";
        }

        //OKボタンをクリックしたときの処理
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
