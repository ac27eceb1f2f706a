/*
 * Main window of the converter: the user adds files through the folder dialog, picks a target
 * format and runs ConvertEngine.exe once per selected file. Each result then updates the file list
 * and the log. Results arrive in two ways: convert_Click reads the temporary result file the
 * engine writes, and WndProc reads arrays of INFO records sent by WM_COPYDATA; both go through
 * applyResult. Window placement is restored in OnSourceInitialized from user settings and written
 * back in Window_Closing.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using SaveWindowPlacementState;

namespace ProTRANS
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        //WM_COPYDATAのメッセージ番号
        private const int WM_COPYDATA = 0x4A;

        //変換するファイルの一覧
        private ObservableCollection<SourceFile> sourceFiles = new ObservableCollection<SourceFile>();
        //変換ログ
        private ObservableCollection<ConvertResult> convertResults = new ObservableCollection<ConvertResult>();

        public MainWindow()
        {
            InitializeComponent();
        }

        //ウィンドウ読込み開始時
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //背景色の設定（guicolordefで指定されたものだけ）
            BackgroundColor bc = new BackgroundColor();
            // Any brush left null keeps the area's existing background, so each area can be
            // coloured on its own.
            bc.ReadSettingFile();
            if (bc.BrushMainMenu != null) mainMenu.Background = bc.BrushMainMenu;
            if (bc.BrushToolBar != null) toolBar.Background = bc.BrushToolBar;
            if (bc.BrushGrid != null) gridMain.Background = bc.BrushGrid;
            if (bc.BrushStatusBar != null) statusBar.Background = bc.BrushStatusBar;

            //変換形式（Unknownは未選択）
            comboBoxFormat.ItemsSource = Enum.GetValues(typeof(ChangeToFormat));
            // Unknown stays selected until the user picks a format, and convert_Click refuses to
            // run while it is selected.
            comboBoxFormat.SelectedItem = ChangeToFormat.Unknown;

            listViewSourceFile.ItemsSource = sourceFiles;
            listBoxLog.ItemsSource = convertResults;
        }

        //ウィンドウハンドル作成時
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The handle exists from here on, so placement can be applied before the window is
            // first shown and the message hook can be attached.
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            //保存されたウィンドウ位置の復元
            WINDOWPLACEMENT wp = Properties.Settings.Default.WindowPlacement;
            // A length of 0 is taken to mean no placement has been saved yet, as on first start,
            // so the window keeps its default position.
            if (wp.length != 0)
            {
                // SetWindowPlacement requires length to equal the structure size, so it is reset
                // rather than taken from storage, and saved flags are cleared.
                wp.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                wp.flags = 0;
                //最小化のままでは復元しない
                if (wp.showCmd == (int)SW.SHOWMINIMIZED) wp.showCmd = (int)SW.SHOWNORMAL;
                NativeMethods.SetWindowPlacement(hwnd, ref wp);
            }

            //WM_COPYDATAを受け取る
            HwndSource.FromHwnd(hwnd).AddHook(WndProc);
        }

        //ウィンドウが閉じる時
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            //ウィンドウ位置とフォルダ指定追加の設定を保存
            WINDOWPLACEMENT wp;
            // The placement is captured in any window state, including minimized;
            // OnSourceInitialized turns a saved minimized state into normal on the next start.
            NativeMethods.GetWindowPlacement(new WindowInteropHelper(this).Handle, out wp);
            Properties.Settings.Default.WindowPlacement = wp;
            // Save writes every user-scoped setting, so FsawDirHistory and FsawExtentions are
            // persisted here too if they were changed elsewhere.
            Properties.Settings.Default.Save();
        }

        //メッセージ処理
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_COPYDATA)
            {
                //送られてきたINFO配列を読む
                CopyDataMessage.COPYDATASTRUCT cds = (CopyDataMessage.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(CopyDataMessage.COPYDATASTRUCT));
                // cbData is split into whole INFO records by integer division; with a 16-byte
                // record, a cbData of 40 gives two records and the last 8 bytes are ignored.
                int size = Marshal.SizeOf(typeof(CopyDataMessage.INFO));
                for (int n = 0; n < (int)cds.cbData / size; n++)
                {
                    // Each record is read at its byte offset from lpData; these records carry no
                    // output path, so applyResult gets null and the log shows no output folder.
                    CopyDataMessage.INFO info = (CopyDataMessage.INFO)Marshal.PtrToStructure(cds.lpData + size * n, typeof(CopyDataMessage.INFO));
                    applyResult(info.path, (ConvertStatus)info.status, null, info.result);
                }
                handled = true;
            }
            return IntPtr.Zero;
        }

        //コマンド:フォルダ指定追加
        private void addFolder_Click(object sender, RoutedEventArgs e)
        {
            FolderSpecifiedAdditionalWindow window = new FolderSpecifiedAdditionalWindow();
            window.Owner = this;
            if (window.ShowDialog() != true)
            {
                return;
            }

            string[] paths = window.GetFilePaths();
            if (paths == null)
            {
                return;
            }
            //まだ一覧にないファイルだけ追加
            foreach (string path in paths)
            {
                // Paths are compared with ordinal, case-sensitive equality, so the same file
                // written with different letter case is added twice.
                if (sourceFiles.Any(f => f.Path == path))
                {
                    continue;
                }
                FileInfo file = new FileInfo(path);
                //一覧に載せた後でフォルダごと削除されたファイルは追加しない
                if (!file.Exists)
                {
                    continue;
                }
                SourceFile sf = new SourceFile();
                sf.Path = path;
                // Size is rounded up to whole kilobytes with group separators: 1,500 bytes gives
                // 1.46 and shows as 2KB, 2,048,000 bytes shows as 2,000KB, and an empty file shows
                // as 0KB.
                sf.Size = Math.Ceiling(file.Length / 1024f).ToString("N0") + "KB";
                sf.Kind = FolderSpecifiedAdditionalWindow.getKind(file);
                sf.Status = "未変換";
                sourceFiles.Add(sf);
            }
        }

        //コマンド:変換
        private void convert_Click(object sender, RoutedEventArgs e)
        {
            ChangeToFormat format = (ChangeToFormat)comboBoxFormat.SelectedItem;
            SourceFile[] files = sourceFiles.Where(f => f.IsSelected).ToArray();
            //変換エンジンはProTRANSと同じ場所
            string enginePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConvertEngine.exe");

            // The checks stop at the first failure and only set a status message.
            if (format == ChangeToFormat.Unknown)
            {
                textBlockStatus.Text = "変換形式を選択してください";
                return;
            }
            if (files.Length == 0)
            {
                textBlockStatus.Text = "変換するファイルを選択してください";
                return;
            }
            if (!File.Exists(enginePath))
            {
                textBlockStatus.Text = "変換エンジンが見つかりません：" + enginePath;
                return;
            }

            foreach (SourceFile sf in files)
            {
                //変換エンジンを実行して終了を待つ
                string resultPath = Path.GetTempFileName();
                // The arguments are the quoted source path, the lower-case format name and the
                // quoted result path, e.g. "C:\d\a.jww" dxf "C:\Temp\tmp1.tmp"; GetTempFileName
                // has already created that file empty.
                ProcessStartInfo psi = new ProcessStartInfo(enginePath,
                    "\"" + sf.Path + "\" " + format.ToString().ToLower() + " \"" + resultPath + "\"");
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                using (Process process = Process.Start(psi))
                {
                    // Waiting on the UI thread converts files one at a time in list order, and
                    // each result file is read only after the engine has exited.
                    process.WaitForExit();
                }

                //変換結果ファイルを読む
                ConvertResultFile resultFile = new ConvertResultFile();
                resultFile.ReadFile(resultPath);
                File.Delete(resultPath);
                // The lookup uses the exact source path; if it yields null or another type, param
                // is null and neither the list nor the log changes for this file.
                ResultParameters param = resultFile.ConvertResults[sf.Path] as ResultParameters;
                if (param != null)
                {
                    applyResult(param.FromPath, param.Status, param.ToPath, param.Message);
                }
            }
            // The count covers every selected file, whatever its result.
            textBlockStatus.Text = files.Length + "件のファイルを変換しました";
        }

        //変換結果を一覧とログに反映
        private void applyResult(string fromPath, ConvertStatus status, string toPath, string message)
        {
            // Every list entry with exactly this path is updated; if none matches, only the log
            // entry below is added.
            foreach (SourceFile sf in sourceFiles.Where(f => f.Path == fromPath))
            {
                switch (status)
                {
                    case ConvertStatus.Converted:
                        sf.Status = "変換完了";
                        sf.BGColor = Brushes.LightGreen;
                        break;
                    case ConvertStatus.Error:
                        sf.Status = "エラー";
                        sf.BGColor = Brushes.LightPink;
                        break;
                    case ConvertStatus.Irregular:
                        sf.Status = "レイアウトの異常";
                        sf.BGColor = Brushes.LightYellow;
                        break;
                    // Statuses outside the three named values, such as an undefined integer read
                    // from a result file, show as not converted with no colour.
                    default:
                        sf.Status = "未変換";
                        sf.BGColor = null;
                        break;
                }
            }
            //SourceFileは変更を通知しないので再表示
            listViewSourceFile.Items.Refresh();

            //ログに追加（Path.GetDirectoryNameは空文字で例外になる）
            ConvertResult result = new ConvertResult();
            result.FromDir = string.IsNullOrEmpty(fromPath) ? "" : Path.GetDirectoryName(fromPath);
            result.FromFile = Path.GetFileName(fromPath);
            // A null toPath, as from WndProc, gives an empty folder, and Path.GetFileName returns
            // null for null, so the file name is null too.
            result.ToDir = string.IsNullOrEmpty(toPath) ? "" : Path.GetDirectoryName(toPath);
            result.ToFile = Path.GetFileName(toPath);
            result.Result = message;
            convertResults.Add(result);
        }

        //コマンド:バージョン情報
        private void menuItemAbout_Click(object sender, RoutedEventArgs e)
        {
            AboutBoxWindow window = new AboutBoxWindow();
            window.Owner = this;
            window.ShowDialog();
        }

        //コマンド:終了
        private void menuItemExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
