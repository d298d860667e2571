/*
 * Represents one selectable image for WPF binding. The constructor loads the file at the given
 * path into memory and decodes it into a BitmapImage. Only IsSelected raises PropertyChanged, so a
 * bound view updates when selection changes. Changes to imagesource or ImagePath after
 * construction are not announced.
 */
using System;
using System.ComponentModel;

namespace Hotspot
{
    public class Scence:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        bool _IsSelected;
        System.Windows.Media.ImageSource _imagesource;
        string _imagepath;
        public System.Windows.Media.ImageSource imagesource
        {
            get { return _imagesource; }
            set { _imagesource = value; }
        }
        public string ImagePath
        {
            get { return _imagepath; }
            set { _imagepath = value; }
        }
        public bool IsSelected
        {
            get { return _IsSelected; }
            set 
            {
                _IsSelected = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
        public Scence(string imagepath)
        {
            this.ImagePath = imagepath;
            // No handler can be subscribed inside the constructor, so this assignment only sets
            // the field to false.
            this.IsSelected = false;

            // The file's bytes are copied into memory and the reader is closed before decoding, so
            // the bitmap reads from a MemoryStream, not the file. A missing path makes File.Open
            // throw out of the constructor.
            System.IO.FileStream fs = System.IO.File.Open(imagepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
            System.IO.FileInfo f = new System.IO.FileInfo(imagepath);
            Byte[] img = br.ReadBytes((int)f.Length);
            br.Close();
            System.Windows.Media.Imaging.BitmapImage BD = new System.Windows.Media.Imaging.BitmapImage();
            BD.BeginInit();
            BD.StreamSource = new System.IO.MemoryStream(img);
            BD.EndInit();
            imagesource = BD.Clone();
        }
    }
}
