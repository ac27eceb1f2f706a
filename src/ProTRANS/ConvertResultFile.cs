/*
 * Reads a conversion result file of comma-separated lines into a table keyed by source path.
 * ReadFile takes at most the first three lines and stores each five-field line as a
 * ResultParameters entry.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

namespace  ProTRANS
{
    public class ConvertResultFile
    {
        //変換結果ファイルから変換結果をHashtableで保存
        public Hashtable ConvertResults = new Hashtable();

        public bool ReadFile(string filePath)
        {
            using (StreamReader reader = new StreamReader(filePath, Encoding.Default))
            {
                // Counts lines read, not lines accepted, so a malformed line still uses up one of
                // the three.
                int count = 0;

                //ファイルの先頭行から最大3行分読込
                while ((reader.Peek() >= 0) && (count < 3))
                {
                    String line = reader.ReadLine();
                    count++;

                    //カンマCsvを分割
                    String[] datas = line.Split(',');

                    //分割数が5つ
                    if (datas.Length == 5)
                    {
                        try
                        {
                            //5つのデータに分割
                            ResultParameters param = new ResultParameters();
                            param.FromPath = datas[0];
                            param.ToPath = datas[1];
                            param.ImageName = datas[2];
                        
                            // For example "a.jww,a.dxf,,1,OK" gives Status Converted; a non-number
                            // makes int.Parse throw and the empty catch drops the line, while any
                            // number is cast even if no status has it.
                            int status = int.Parse(datas[3]);
                            param.Status = (ConvertStatus)status;

                            param.Message = datas[4];

                            //読込んだ値をハッシュテーブルに格納
                            ConvertResults[param.FromPath] = param;
                        }
                        catch(Exception)
                        {
                        }
                    }
                }
            }

            // Returns true once reading finishes, whether or not any line was stored.
            return true;
        }
        
    }
}
