namespace ProTRANS
{
    //作成するファイルタイプ
    public enum ChangeToFormat
    {
        //ファイル拡張子
        Unknown,  //不明
        /// <summary>
        /// Unknown is 0, so a default value means no target format.
        /// </summary>
        Dwg,  //dwg
        Dxf,  //dxf
        Jwc,  //jwc
        Jww,  //jww
        Sfc,  //sfc
        P21,  //p21
        Pdf   //pdf
    }
}
