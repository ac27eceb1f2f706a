/*
 * xUnit tests for ConvertResultFile.ReadFile. Each test writes comma-separated lines to a
 * temporary file and checks the entries stored in ConvertResults. The five fields map in order to
 * FromPath, ToPath, ImageName, status and message, and entries are keyed by FromPath. The tests
 * cover field mapping, skipped and unread lines, replacement of a repeated path, and a missing
 * file.
 */
using System.IO;
using System.Text;
using ProTRANS;
using Xunit;

namespace ProTRANS.Tests
{
    public class ConvertResultFileTests
    {
        //変換結果ファイルをEncoding.Defaultで書く
        private static string writeResultFile(params string[] lines)
        {
            string path = Path.GetTempFileName();
            // Lines are written in Encoding.Default, the same encoding the stub engine writes its
            // result file with.
            File.WriteAllLines(path, lines, Encoding.Default);
            return path;
        }

        [Fact]
        public void ReadFile_StoresEachFieldKeyedByFromPath()
        {
            string path = writeResultFile(@"C:\図面\a.jww,C:\図面\a.dxf,a.bmp,1,変換成功");
            ConvertResultFile file = new ConvertResultFile();

            Assert.True(file.ReadFile(path));

            ResultParameters param = (ResultParameters)file.ConvertResults[@"C:\図面\a.jww"];
            Assert.Single(file.ConvertResults);
            Assert.Equal(@"C:\図面\a.jww", param.FromPath);
            Assert.Equal(@"C:\図面\a.dxf", param.ToPath);
            Assert.Equal("a.bmp", param.ImageName);
            // Status 1 in the fourth field is read as ConvertStatus.Converted.
            Assert.Equal(ConvertStatus.Converted, param.Status);
            Assert.Equal("変換成功", param.Message);
        }

        [Fact]
        public void ReadFile_SkipsBadLinesReadsThreeLinesAndLaterLineReplaces()
        {
            //5項目でない行と整数でないステータスの行は飛ばし、4行目は読まない
            ConvertResultFile skipped = new ConvertResultFile();
            skipped.ReadFile(writeResultFile("b.dwg,,,1,six,fields", "c.dwg,,,x,bad status", "d.dwg,,,2,ok", "e.dwg,,,1,fourth line"));
            // Assert.Single returns the one key, so this checks both the count and that the third
            // line is the one kept.
            Assert.Equal("d.dwg", Assert.Single(skipped.ConvertResults.Keys));

            //同じFromPathは後の行で置き換わり、定義外の整数もそのまま保持する
            ConvertResultFile replaced = new ConvertResultFile();
            replaced.ReadFile(writeResultFile("a.dwg,a.dxf,,1,first", "a.dwg,,,9,second"));
            ResultParameters param = (ResultParameters)replaced.ConvertResults["a.dwg"];
            Assert.Single(replaced.ConvertResults);
            // Status 9 has no named value but is stored as is; applyResult in MainWindow would
            // show such an entry as not converted.
            Assert.Equal((ConvertStatus)9, param.Status);
            Assert.Equal("second", param.Message);
        }

        [Fact]
        public void ReadFile_MissingFileThrows()
        {
            // GetRandomFileName only makes a name and, unlike GetTempFileName, creates no file, so
            // this path does not exist.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Assert.Throws<FileNotFoundException>(() => new ConvertResultFile().ReadFile(path));
        }
    }
}
