using System.ComponentModel;
using System.IO;

namespace Hotspot
{
    /// <summary>
    /// Tile for one photo batch folder, with a selection flag that notifies bindings when it
    /// changes.
    /// </summary>
    public class Package : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        bool _IsSelected;

        /// <summary>
        /// The batch folder.
        /// </summary>
        public string PackagePath { get; private set; }

        /// <summary>
        /// The first photo found in the batch; the tile menu cuts the batch folder out of it.
        /// </summary>
        public string ImagePath { get; private set; }

        /// <summary>
        /// The first photo held in memory, so the tile does not keep the batch's file open.
        /// </summary>
        public System.Windows.Media.ImageSource imagesource { get; private set; }

        public string PackageName { get; private set; }

        public int ImageCount { get; private set; }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }

        public Package(string packagepath, string imagepath, int imagecount)
        {
            PackagePath = packagepath;
            ImagePath = imagepath;
            imagesource = new Scence(imagepath).imagesource;
            PackageName = Path.GetFileName(packagepath);
            ImageCount = imagecount;
        }
    }
}
