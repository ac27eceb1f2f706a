/*
 * One displayed source file entry: path, size and kind as text, status, background brush and
 * selection flag.
 */
using System.Windows.Media;

namespace ProTRANS
{
    class SourceFile
    {
        public string Path { get; set; }
        public string Size { get; set; }
        public string Kind { get; set; }
        public string Status { get; set; }
        public SolidColorBrush BGColor { get; set; }
        public bool IsSelected { get; set; }
    }
}
