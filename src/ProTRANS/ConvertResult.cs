/*
 * Plain holder of source and target folder and file names plus result text.
 */
namespace ProTRANS
{
    class ConvertResult
    {
        public string FromDir { get; set; }
        public string FromFile { get; set; }
        public string ToDir { get; set; }
        public string ToFile { get; set; }
        public string Result { get; set; }
    }
}
