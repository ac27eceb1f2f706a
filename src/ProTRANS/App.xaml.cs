/*
 * Starts the WPF application as a single instance. Main creates a named semaphore, refuses to
 * start a second copy, then builds App, points it at the main window and runs it. The constructor
 * hooks process-wide unhandled exceptions, which are shown as a message of exception details
 * before the process exits.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows;

namespace ProTRANS
{
    public partial class App : Application
    {
        //アプリケーション定数
        private const string appName = "ProTRANS 2018";
        private const string semaphoreName = "ProTRANS 2018 BRIROZO Co.,Ltd.";

        //アプリケーションのエントリポイント
        [STAThread]
        static public void Main()
        {
            //二重起動防止用セマフォオブジェクトの生成
            bool createNew;
            // The semaphore stays held until Run returns because the using block spans it;
            // createNew comes back false when another running process already created the same
            // name.
            using (new System.Threading.Semaphore(1, 1, semaphoreName, out createNew))
            {
                //すでに起動しているかチェック
                if (createNew == false)
                {
                    //すでに起動していれば、メッセージを表示して終了
                    System.Windows.MessageBox.Show("ProTRANS 2018はすでに起動しています", appName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                //App.xamlをApp.csに関連付け
                App app = new App();
                // StartupUri must be set before Run, which opens the main window from it.
                app.StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
                app.InitializeComponent();
                app.Run();

            }
        }

        // コンストラクタ
        public App()
        {
            //UnhandledExceptionイベント アプリケーションハンドラの追加
            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(this.currentDomain_UnhandledException);
        }

        //未処理例外発生時のハンドラ関数
        private void currentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            // Exit sits in finally so the process still ends if the cast or building the message
            // text throws.
            try
            {
                Exception ex = (Exception)args.ExceptionObject;
                MessageBox.Show(getExceptionInfoString(ex));  //ランタイムエラーをメッセージボックスに表示して終了

            }
            finally
            {
                //Application.Exitだと例外を拾ってしまうのでEnvironment.Exitで終了
                System.Environment.Exit(0);
            }
        }

        //例外のメッセージを取得
        private string getExceptionInfoString(Exception ex)
        {
            // Each field goes on its own line, ending with "\n".
            StringBuilder buf = new StringBuilder();
            buf.AppendFormat("Message={0}\n", ex.Message);
            buf.AppendFormat("Source={0}\n", ex.Source);
            buf.AppendFormat("HelpLink={0}\n", ex.HelpLink);
            buf.AppendFormat("TargetSite={0}\n", ex.TargetSite.ToString());
            buf.AppendFormat("StackTrace={0}\n", ex.StackTrace);

            return buf.ToString();
        }
    }
}
