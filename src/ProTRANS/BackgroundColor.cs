/*
 * Loads optional background brushes for the main menu, toolbar, grid and status bar from a text
 * file named guicolordef in the application's base directory. Each brush property stays null until
 * a matching line is read. A caller constructs the object and then calls ReadSettingFile, which
 * reports whether the file could be opened and read. Lines are comma-separated records of name,
 * alpha, red, green and blue. Each colour value is a byte from 0 to 255.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Text;


namespace ProTRANS
{
    public class BackgroundColor
    {
        public SolidColorBrush BrushMainMenu
        {
            get;
            set;
        }
        public SolidColorBrush BrushToolBar
        {
            get;
            set;
        }
        public SolidColorBrush BrushGrid
        {
            get;
            set;
        }
        public SolidColorBrush BrushStatusBar
        {
            get;
            set;
        }

        /// <summary>
        /// All four brushes start as null, so any area the file does not mention has no brush.
        /// </summary>
        public BackgroundColor()
        {
            BrushMainMenu = null;
            BrushToolBar = null;
            BrushGrid = null;
            BrushStatusBar = null;
        }

		/// <summary>
		/// Returns true whenever the file opened and was read through, even if no line matched. A
		/// missing file or a read error is swallowed and gives false.
		/// </summary>
		public bool ReadSettingFile()
		{
			try
			{
                //////////////////////////////////////////////////////
                // 以下のファイルを読み込む。
                // guicolordef（ProTRANSのある場所）
                // 次のフォーマットで記述する。
                // 項目名、アルファ、Ｒ、Ｇ、Ｂ
                // mainmenu,255,255,255,255
                // toolbar,255,255,255,255
                // grid,255,255,255,255
                // statusbar,255,255,255,255
                //////////////////////////////////////////////////////
                string procFilename = AppDomain.CurrentDomain.BaseDirectory;
                procFilename.TrimEnd(new Char[] { '\\' });
                procFilename += "\\" + "guicolordef";

                // ファイルを開く
                using (StreamReader streamReader = new StreamReader(procFilename, Encoding.Default))
                {
                    Int32 nRead = 0;
                    // Reading stops at end of file or after four recognised entries. Repeated
                    // names count again, so two grid lines use up two of the four slots, and a
                    // later line would not be read.
                    while ((streamReader.Peek() >= 0) && (nRead < 4))
                    {
                        // 一行読み込む
                        String inputline = streamReader.ReadLine();
                        String[] strarr = inputline.Split(new Char[] { ',' });
                        // Only lines with exactly five comma fields are considered. A "#" comment
                        // line is skipped only when it also has five fields; any other line is
                        // ignored anyway.
                        if (strarr.Length == 5)
                        {
                            // コメント
                            if (inputline.StartsWith("#") == false)
                            {
                                // A value that is not a number or is outside 0–255 makes
                                // Byte.Parse throw. That line is silently skipped and does not
                                // count toward the four.
                                try
                                {
                                    Byte a = Byte.Parse(strarr[1]);
                                    Byte r = Byte.Parse(strarr[2]);
                                    Byte g = Byte.Parse(strarr[3]);
                                    Byte b = Byte.Parse(strarr[4]);
                                    // Names are matched without regard to case but are not
                                    // trimmed, so " grid" with a leading space matches nothing.
                                    if (strarr[0].ToLower() == "mainmenu")
                                    {
                                        nRead++;
                                        // The file's column order a, r, g, b maps directly onto
                                        // the FromArgb arguments. For example,
                                        // "grid,255,0,128,255" gives an opaque blue-violet.
                                        this.BrushMainMenu = new SolidColorBrush(System.Windows.Media.Color.FromArgb(a, r, g, b));
                                    }
                                    else if (strarr[0].ToLower() == "toolbar")
                                    {
                                        nRead++;
                                        this.BrushToolBar = new SolidColorBrush(System.Windows.Media.Color.FromArgb(a, r, g, b));
                                    }
                                    else if (strarr[0].ToLower() == "grid")
                                    {
                                        nRead++;
                                        this.BrushGrid = new SolidColorBrush(System.Windows.Media.Color.FromArgb(a, r, g, b));
                                    }
                                    else if (strarr[0].ToLower() == "statusbar")
                                    {
                                        nRead++;
                                        this.BrushStatusBar = new SolidColorBrush(System.Windows.Media.Color.FromArgb(a, r, g, b));
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    return true;
                }
			}
			catch (Exception)
			{
			}
			return false;
		}

    }

}
