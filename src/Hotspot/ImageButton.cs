/*
 * Extends the WPF Button with an ImgPath string that the button itself never reads.
 */
using System.Windows.Controls;

namespace Hotspot
{
    public class ImageButton: Button
    {
        string _imgpath;

        public string ImgPath
        {
            get { return _imgpath; }
            set { _imgpath = value; }
        }
    }
}
