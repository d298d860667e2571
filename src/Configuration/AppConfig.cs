/*
 * Keeps process-wide settings in static fields, read and written through paired Get/Set methods
 * and one property, so no instance is ever created. Each setter stores the value exactly as given,
 * with no checks and no locking, so the last write is what every later reader sees. A getter
 * called before its setter returns the field's default: null for the strings and the image, false
 * for the flag.
 */
namespace Configuration
{
    class AppConfig
    {
        /// <summary>
        /// These string fields start as null; _ninthSetting and _printSet have no initializer but
        /// are also null, so callers must handle null for every string until it has been set.
        /// </summary>
        static string _appFolder = null;

        static string _hotspotFolder = null;

        static string _imageSaveFolder = null;

        static string _torchcolorpath = null;

        static string _configIniPath = null;

        static string _previewError = null;

        static string _bgPath = null;

        /// <summary>
        /// Stays false until SetEighthFlag is called.
        /// </summary>
        static bool _isOpenShare;

        static string _ninthSetting;

        static string _printSet;

        static System.Windows.Media.ImageSource _codeImage;

        public static string GetAppFolder()
        {
            return _appFolder;
        }

        public static void SetAppFolder(string value)
        {
            _appFolder = value;
        }

        public static string GetHotspotFolder()
        {
            return _hotspotFolder;
        }

        public static void SetHotspotFolder(string value)
        {
            _hotspotFolder = value;
        }

        public static string GetImageSaveFolder()
        {
            return _imageSaveFolder;
        }

        public static void SetImageSaveFolder(string value)
        {
            _imageSaveFolder = value;
        }

        /// <summary>
        /// Reads the field _torchcolorpath; its paired setter is SetFourthSetting.
        /// </summary>
        public static string GetFourthSetting()
        {
            return _torchcolorpath;
        }

        public static void SetFourthSetting(string value)
        {
            _torchcolorpath = value;
        }

        public static string GetConfigIniPath()
        {
            return _configIniPath;
        }

        public static void SetConfigIniPath(string value)
        {
            _configIniPath = value;
        }

        /// <summary>
        /// Reads the field _previewError; SetSixthSetting writes it.
        /// </summary>
        public static string GetSixthSetting()
        {
            return _previewError;
        }

        public static void SetSixthSetting(string value)
        {
            _previewError = value;
        }

        /// <summary>
        /// Reads the field _bgPath; SetSeventhSetting writes it.
        /// </summary>
        public static string GetSeventhSetting()
        {
            return _bgPath;
        }

        public static void SetSeventhSetting(string value)
        {
            _bgPath = value;
        }

        /// <summary>
        /// Reads the field _isOpenShare; SetEighthFlag writes it.
        /// </summary>
        public static bool GetEighthFlag()
        {
            return _isOpenShare;
        }

        public static void SetEighthFlag(bool value)
        {
            _isOpenShare = value;
        }

        public static string GetNinthSetting()
        {
            return _ninthSetting;
        }

        public static void SetNinthSetting(string value)
        {
            _ninthSetting = value;
        }

        /// <summary>
        /// The only setting exposed as a property rather than a Get/Set pair; it wraps _printSet in
        /// the same plain way.
        /// </summary>
        public static string PrintSet
        {
            get { return _printSet; }
            set { _printSet = value; }
        }

        /// <summary>
        /// Holds the shared code image; it stays null until SetCodeImage is called, and every
        /// reader gets the same instance.
        /// </summary>
        public static System.Windows.Media.ImageSource GetCodeImage()
        {
            return _codeImage;
        }

        public static void SetCodeImage(System.Windows.Media.ImageSource value)
        {
            _codeImage = value;
        }
    }
}
