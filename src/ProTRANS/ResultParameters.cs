/*
 * Holds one parsed row of a conversion result file: paths, image name, status and message.
 */
namespace ProTRANS
{
    public class ResultParameters
    {
        public string FromPath { get; set; }  //変換前ファイルパス
        public string ToPath { get; set; }  //変換後ファイルパス
        public string ImageName { get; set; }  //jwwからbmp変換した場合のBMP
        public ConvertStatus Status { get; set; }  //変換ステータス
        public string Message { get; set; }  //メッセージ
    }
}
