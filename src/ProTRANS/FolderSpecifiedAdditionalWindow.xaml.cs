/*
 * A dialog for choosing files from one folder at a time. Window_Loaded restores the recent-folder
 * combo box and eight file-type checkboxes from application settings. The Add command lists the
 * top-level files in the selected folder whose extension matches a checked type. It appends them
 * to the selectedPath collection, skipping paths already present, and shows them in a list view
 * through viewSource. Remove and Clear edit that same collection. On OK, the folder history and
 * checkbox flags are written back to settings, and the caller reads the chosen paths with
 * GetFilePaths. Mouse handlers on the list view and its items implement rubber-band selection by
 * dragging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Media;
using System.Drawing;
using System.Collections.Specialized;
using Point = System.Windows.Point;

namespace ProTRANS
{

    public partial class FolderSpecifiedAdditionalWindow : Window
    {

        /// <summary>
        /// Wraps selectedPath for the list view; it is reassigned as DataContext after every change
        /// to the list.
        /// </summary>
        private CollectionViewSource viewSource = new CollectionViewSource();
        /// <summary>
        /// Backing list of chosen files. Entries are kept unique by full path string.
        /// </summary>
        private ObservableCollection<SelectedPath> selectedPath = new ObservableCollection<SelectedPath>();
                   
        /// <summary>
        /// Routed commands handled by the Executed and CanExecute methods below.
        /// </summary>
        public static readonly RoutedCommand AddCommand = new RoutedCommand("AddCommand", typeof(FolderSpecifiedAdditionalWindow));
        public static readonly RoutedCommand RemoveCommand = new RoutedCommand("RemoveCommand", typeof(FolderSpecifiedAdditionalWindow));
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(FolderSpecifiedAdditionalWindow));

        /// <summary>
        /// Position of the last left-button press, relative to the ListView that raised it. The
        /// MouseLeave handler uses it as one corner of the drag rectangle.
        /// </summary>
        private Point dragStartPoint;

        public FolderSpecifiedAdditionalWindow()
        {
            InitializeComponent();
        }

        //ウィンドウ読込み開始時
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            ComboBox cb = this.comboBoxFolderPath;

            //コンボボックスデータ
            if (ProTRANS.Properties.Settings.Default.FsawDirHistory != null)
            {
                //最近使用したフォルダのリストをコンボボックスに加える
                foreach (string s in ProTRANS.Properties.Settings.Default.FsawDirHistory)
                {
                    // Folders in the saved history that no longer exist are dropped from the combo
                    // box.
                    if (Directory.Exists(s))
                    {
                        cb.Items.Add(s);
                    }
                }
            }
            else
            {
                // A null history is replaced with an empty collection so that saveSettings can
                // later clear it and add to it.
                ProTRANS.Properties.Settings.Default.FsawDirHistory = new System.Collections.Specialized.StringCollection();
            }
            if (cb.Items.Count == 0)
            {
                //もしコンボボックスの項目が登録されていないなら、ドキュメントフォルダを加える
                cb.Items.Add(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            }

            //コンボボックスデータ選択
            cb.SelectedIndex = 0;

            //チェックの初期化
            char[] se = ProTRANS.Properties.Settings.Default.FsawExtentions.ToCharArray();

            checkBoxDwg.IsChecked = true;
            checkBoxDxf.IsChecked = true;
            checkBoxJwc.IsChecked = true;
            checkBoxJww.IsChecked = true;
            checkBoxSfc.IsChecked = true;
            checkBoxP21.IsChecked = true;
            checkBoxPdf.IsChecked = true;
            checkBoxImage.IsChecked = true;

            if (se.Length == 8)
            {
                if (se[0] == '0') checkBoxDwg.IsChecked = false;
                if (se[1] == '0') checkBoxDxf.IsChecked = false;
                if (se[2] == '0') checkBoxJwc.IsChecked = false;
                if (se[3] == '0') checkBoxJww.IsChecked = false;
                if (se[4] == '0') checkBoxSfc.IsChecked = false;
                if (se[5] == '0') checkBoxP21.IsChecked = false;
                if (se[6] == '0') checkBoxPdf.IsChecked = false;
                if (se[7] == '0') checkBoxImage.IsChecked = false;
            }
        }

        //ウィンドウが閉じる時
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        //コマンド:フォルダの選択
        private void buttonFolderSelect_Click(object sender,RoutedEventArgs e)
        {
            var windForm = new System.Windows.Forms.FolderBrowserDialog();
            windForm.Description = "フォルダを指定してください。";
            windForm.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // The dialog opens at the combo box's current folder, or at Documents when nothing is
            // selected.
            windForm.SelectedPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if (comboBoxFolderPath.SelectedItem != null)
            {
                windForm.SelectedPath = comboBoxFolderPath.SelectedValue.ToString();
            }
            windForm.ShowNewFolderButton = true;

            if (windForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                ComboBox cb = comboBoxFolderPath;
                // IndexOf compares exact strings, so the same folder typed with a different case
                // is treated as new.
                int i = cb.Items.IndexOf(windForm.SelectedPath);

                // 同じアイテムが登録されていない場合
                if (i == -1)
                {
                    // New folders go to the top, so the history is ordered most recent first. An
                    // eleventh entry pushes the oldest one, at the bottom, out of the list.
                    cb.Items.Insert(0, windForm.SelectedPath);

                    // コンボボックスデータを10個以内に制御する
                    if (cb.Items.Count > 10)
                        cb.Items.RemoveAt(cb.Items.Count - 1);
                    cb.SelectedIndex = 0;

                }
                else
                {
                    cb.SelectedIndex = i;
                }
            }
        }
        
        //追加コマンドが実行されたとき
        private void AddCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //コンボボックスのフォルダパスを取得
            string folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if(comboBoxFolderPath.SelectedItem != null)
            {
                folderPath = comboBoxFolderPath.SelectedValue.ToString();
            }
            
            //フィルタ拡張子を取得 
            System.Collections.Specialized.StringCollection extColl = new System.Collections.Specialized.StringCollection();
            
            if(checkBoxDwg.IsChecked == true) extColl.Add(".dwg");
            if(checkBoxDxf.IsChecked == true) extColl.Add(".dxf");
            if(checkBoxJwc.IsChecked == true) extColl.Add(".jwc");
            if(checkBoxJww.IsChecked == true) extColl.Add(".jww");
            if(checkBoxSfc.IsChecked == true) extColl.Add(".sfc");
            if(checkBoxP21.IsChecked == true) extColl.Add(".p21");
            if(checkBoxPdf.IsChecked == true) extColl.Add(".pdf");
            // The single image checkbox stands for seven extensions.
            if(checkBoxImage.IsChecked == true)
            {
                extColl.Add(".bmp");
                extColl.Add(".jpg");
                extColl.Add(".jpeg");
                extColl.Add(".png");
                extColl.Add(".gif");
                extColl.Add(".tif");
                extColl.Add(".tiff");
            }

            //画像がひとつも選択されていなかったらfiles.countが0になるのでとりあえずリターンしてやる
            if (extColl.Count == 0)
            {
                return;
            }

            //filtering用にstringcollectionを配列に変換
            string[] extensions = new string[extColl.Count];
            extColl.CopyTo( extensions, 0 );
            
            // A missing or inaccessible folder makes EnumerateFiles throw here; the message is
            // shown and the list is left unchanged.
            System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(folderPath);

            //文字列の拡張子が一致するファイルだけ取得
            IEnumerable<FileInfo> files;
            try
            {
                // ToList forces the enumeration to run inside the try, so an I/O error is caught
                // here rather than later. Extensions are lowercased before the exact comparison,
                // so "A.DWG" matches ".dwg".
                files = info.EnumerateFiles("*.*", SearchOption.TopDirectoryOnly)
                            .Where(file => extensions.Any(ext => ext == file.Extension.ToLower())).ToList();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MessageBox.Show(this, ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //重複の確認
            extColl.Clear();
            for(int i = 0; i < selectedPath.Count;i++)
            {
                extColl.Add(selectedPath[i].Path);
            }
            //重複していないものを追加
            foreach(System.IO.FileInfo file in files)
            {        
                if(extColl.IndexOf(file.FullName) == -1)
                {
                    SelectedPath p = new SelectedPath();
                    p.Path = file.FullName;
                    // File sizes are rounded up to whole kilobytes and formatted with the current
                    // culture's group separator. For example, 1500 bytes becomes 1.46 and shows as
                    // "2KB", 2,097,152 bytes shows as "2,048KB", and an empty file shows as "0KB".
                    p.Size = Math.Ceiling(file.Length / 1024f).ToString("N0") + "KB" ;
                    p.Kind = getKind(file);
                    selectedPath.Add(p);
                }
            }

            //リストビューに反映
            viewSource.Source = selectedPath;
            listViewSelectedPath.DataContext = viewSource;
        }
        
        //ファイルの種類を調べる
        internal static string getKind(System.IO.FileInfo info)
        {
            string kd = "";
            
            if (info.Extension.ToLower() == ".dwg") kd = "DWG";
            else if (info.Extension.ToLower() == ".dxf") kd = "DXF";
            else if (info.Extension.ToLower() == ".jwc") kd = "JWC";
            else if (info.Extension.ToLower() == ".jww") kd = "JWW";
            else if (info.Extension.ToLower() == ".sfc") kd = "SFC";
            else if (info.Extension.ToLower() == ".p21")	 kd = "P21";
            else if (info.Extension.ToLower() == ".pdf") kd = "PDF";
            else if (info.Extension.ToLower() == ".bmp" ||
                     info.Extension.ToLower() == ".jpg" ||
                     info.Extension.ToLower() == ".jpeg" ||
                     info.Extension.ToLower() == ".png" ||
                     info.Extension.ToLower() == ".gif" ||
                     info.Extension.ToLower() == ".tif" ||
                     info.Extension.ToLower() == ".tiff") kd = "画像";

            return kd;
        }

        //追加コマンドを実行できるかどうか
        private void AddCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Adding needs a selected folder. The null check covers calls made before the combo
            // box exists.
            bool b = ( (comboBoxFolderPath != null) && (comboBoxFolderPath.SelectedItem != null) );
            e.CanExecute = b;
        }

        //コマンド:削除
        private void RemoveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //リストビューで選択したアイテムを取得
            if (listViewSelectedPath.SelectedItems.Count > 0)
            {
                // The selected items are copied first because removing them from selectedPath also
                // changes SelectedItems, which is what the loop enumerates.
                ObservableCollection<SelectedPath> coll = new ObservableCollection<SelectedPath>();

                foreach( SelectedPath sp in listViewSelectedPath.SelectedItems )
                {
                    coll.Add( sp );
                }

                //リストビュー(selectedPath)から選択したアイテムを削除する
                foreach(SelectedPath sp in coll)
                {
                    this.selectedPath.Remove(sp);
                }
                                
                //リストビューに反映
                viewSource.Source = selectedPath;
                listViewSelectedPath.DataContext = viewSource;

            }
        }

        //削除できるかどうか(アイテムが選択されているか)
        private void RemoveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //リストビューで選択したアイテムがあるかどうか
            bool b = ((listViewSelectedPath != null) && (listViewSelectedPath.SelectedItems.Count > 0));                                                    
            e.CanExecute = b;
        }

        //コマンド:クリア
        private void ClearCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            this.selectedPath.Clear();
            //リストビューに反映
            viewSource.Source = selectedPath;
            listViewSelectedPath.DataContext = viewSource;
        }

        //クリアできるかどうか
        private void ClearCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            //リストビューのアイテムがあるかどうか
            bool b = ((listViewSelectedPath != null) && (listViewSelectedPath.Items.Count > 0));
            e.CanExecute = b;
        }


        private void listViewSelectedPath_Loaded(object sender, RoutedEventArgs e)
        {
            //幅の調整
            ListView lv = sender as ListView;
            GridView gv = (lv.View as GridView);
            // The first column takes the list's width minus the other two columns and a 28-pixel
            // margin. For example, a 600-wide list with columns of 100 and 80 gives 392. The width
            // is set only once, when the list view loads.
            gv.Columns[0].Width = lv.ActualWidth - gv.Columns[1].ActualWidth - gv.Columns[2].ActualWidth - 28;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Settings are only saved on OK. Cancel leaves the stored history and flags as they
            // were.
            this.DialogResult = true;
            //設定保存
            saveSettings();
            //画面を閉じる
            Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            //画面を閉じる
            Close();
        }
    

        /// <summary>
        /// Writes the values to the in-memory Settings.Default only; nothing here calls Save.
        /// </summary>
        private void saveSettings()
        {
            //最近使用したフォルダを保存する
            ProTRANS.Properties.Settings.Default.FsawDirHistory.Clear();
            ComboBox cb = comboBoxFolderPath;
            // Combo box items are stored in their displayed order, most recent first, so
            // Window_Loaded restores the same order.
            foreach (var s in cb.Items)
            {
                ProTRANS.Properties.Settings.Default.FsawDirHistory.Add((string)s);
            }

            //フィルタ拡張子の状態を保存する
            char[] se = new char[] { '1', '1', '1', '1', '1', '1', '1', '1' };

            // Only an explicit false writes '0', so an indeterminate (null) checkbox is saved as
            // '1'. The character positions match those read in Window_Loaded.
            if (checkBoxDwg.IsChecked == false)      se[0] = '0';
            if (checkBoxDxf.IsChecked == false)      se[1] = '0';
            if (checkBoxJwc.IsChecked == false)      se[2] = '0';
            if (checkBoxJww.IsChecked == false)      se[3] = '0';
            if (checkBoxSfc.IsChecked == false)      se[4] = '0';
            if (checkBoxP21.IsChecked == false)      se[5] = '0';
            if (checkBoxPdf.IsChecked == false)      se[6] = '0';
            if (checkBoxImage.IsChecked == false)    se[7] = '0';

            ProTRANS.Properties.Settings.Default.FsawExtentions = new string(se);
        }


        public string[] GetFilePaths()
        {
            // Returns null rather than an empty array when nothing was chosen. Otherwise the paths
            // come back in list order.
            if (selectedPath.Count == 0)
            {
                return null;
            }
            string[] paths = new string[selectedPath.Count];
            for (int i = 0; i < selectedPath.Count; i++)
            {
                SelectedPath sp = selectedPath[i];
                paths[i] = sp.Path;
            }
            return paths;
        }


        private void listViewSelectedPath_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //フォーカス
            if (!listViewSelectedPath.IsFocused)
            {
                listViewSelectedPath.Focus();
            }
            
            //ドラッグ開始位置を取得
            UIElement element = sender as UIElement;
            // Stored for the drag rectangle used in listViewSelectedPath_MouseLeave.
            this.dragStartPoint = e.GetPosition(element);
            
            //アイテム以外クリック時の選択解除
            System.Windows.Media.HitTestResult hr = VisualTreeHelper.HitTest( this, e.GetPosition( this ) );
            Type tp = hr.VisualHit.GetType();
            
            // The exact runtime type of the visual under the pointer is compared, not derived
            // types. A click that lands on anything other than an item, its text or a rectangle
            // clears the selection.
            if (tp != typeof(ListViewItem) && tp != typeof(TextBlock) && tp != typeof(System.Windows.Shapes.Rectangle))
            {
                ((ListView)sender).UnselectAll();
            }
            
        }

        private void listViewSelectedPath_MouseEnter(object sender, MouseEventArgs e)
        {
            //ドラッグ(左ボタン押下)
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // This handler is attached to each ListViewItem. Entering an item while the left
                // button is held selects it, which extends a drag selection.
                ListViewItem lvi = (ListViewItem)sender;
                lvi.IsSelected = true;
            }
        }
        
        /// <summary>
        /// When the pointer leaves a selected item during a drag, the item stays selected only if
        /// it overlaps the rectangle between the drag start and the current pointer. Dragging back
        /// therefore shrinks the selection.
        /// </summary>
        private void listViewSelectedPath_MouseLeave(object sender, MouseEventArgs e)
        {
            //ドラッグ(左ボタン押下)
            if (e.LeftButton == MouseButtonState.Pressed)
            {

                //ドラッグ中を示すListViewItemを取得
                ListViewItem lvi = (ListViewItem)sender;
			
                // ドラッグしている線分で矩形状に囲まれた領域と、ListViewItem矩形領域との
                // 重なりを求める
                if (lvi.IsSelected)
                {

                    UIElement element = this.listViewSelectedPath;
                    Point currentPos = e.GetPosition(element);
                    // The corners are normalised so the drag can go in any direction. For example,
                    // a start of (50,40) and a current point of (10,10) give x 10, y 10, width 40,
                    // height 30.
                    RectangleF mframe = new RectangleF(
                                            (float)Math.Min(dragStartPoint.X, currentPos.X),
                                            (float)Math.Min(dragStartPoint.Y, currentPos.Y),
                                            (float)Math.Abs(dragStartPoint.X - currentPos.X),
                                            (float)Math.Abs(dragStartPoint.Y - currentPos.Y));
				
                    // The item's top-left corner is mapped into list-view coordinates, the same
                    // space as currentPos and dragStartPoint.
                    Point lvipos = lvi.TranslatePoint(new System.Windows.Point(), element);
                    RectangleF lframe = new RectangleF(
                                            (float)lvipos.X,
                                            (float)lvipos.Y,
                                            (float)lvi.ActualWidth,
                                            (float)lvi.ActualHeight);
                    // Using the example above, an item at y 60 with height 20 does not meet the
                    // rectangle, so it is deselected.
                    if(!mframe.IntersectsWith(lframe))
                    {
                        lvi.IsSelected = false;
                    }
                }
            }
        }
    }
    
    // ファイルパスデータクラス
    class SelectedPath
    {
        /// <summary>
        /// Full path; it is both the display text and the key used to detect duplicates.
        /// </summary>
        public string Path { get; set; }
        public string Size { get; set; }
        public string Kind { get; set; }
    }
}
