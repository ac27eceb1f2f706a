namespace ProTRANS
{
    //変換ステータス
    public enum ConvertStatus
    {
        /// <summary>
        /// These values match the integer in the result file's fourth field, so 2 is Error.
        /// </summary>
        Unconverted=0,  //未変換
        Converted,   //変換完了
        Error,  //エラー
        Irregular,  //レイアウトの異常
    }
}
