// 変換エンジン（ConvertEngine.exe）のスタンドイン。実際のCAD変換は行わない。
// 引数: "<変換元パス>" <変換形式（小文字、例: dxf）> "<結果ファイルパス>"
// 変換元があれば、同じ場所に変換形式の拡張子でそのコピーを書き、結果ファイルに
// 「FromPath,ToPath,,1,メッセージ」を、なければ「FromPath,,,2,メッセージ」を書く。
using System;
using System.IO;
using System.Text;

namespace ConvertEngine
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: ConvertEngine \"<source path>\" <format> \"<result file path>\"");
                return 1;
            }
            string fromPath = args[0];
            string format = args[1];
            string line;

            if (File.Exists(fromPath))
            {
                //変換後のファイル（変換元そのものなら何もしない）
                string toPath = Path.ChangeExtension(fromPath, format);
                if (!string.Equals(toPath, fromPath, StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(fromPath, toPath, true);
                }
                line = fromPath + "," + toPath + ",,1," + format.ToUpper() + "への変換に成功しました";
            }
            else
            {
                line = fromPath + ",,,2," + "変換元ファイルがありません";
            }

            //ProTRANSのConvertResultFileと同じEncoding.Defaultで書く
            File.WriteAllText(args[2], line + Environment.NewLine, Encoding.Default);
            return 0;
        }
    }
}
