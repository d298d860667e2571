namespace Configuration
{
    /// <summary>
    /// Process-wide static settings with no locking; every caller shares the same values.
    /// </summary>
    class AppConfig
    {
        /// <summary>
        /// Every string setting is null until set, and the flag is false until set; callers must
        /// handle the unset case.
        /// </summary>
        static string _hotspotpath = null;

        /// <summary>
        /// _hotspotpath and _hotspotPath differ only by letter case and are separate fields, read
        /// by the first and second accessors.
        /// </summary>
        static string _hotspotPath = null;

        static string _effectpath = null;

        static string _torchcolorpath = null;

        static string _auxModePath = null;

        static string _previewError = null;

        static string _bgPath = null;

        static bool _isOpenShare;

        static string _ninthSetting;

        static string _printSet;

        static System.Windows.Media.ImageSource _codeImage;

        public static string GetFirstSetting()
        {
            return _hotspotpath;
        }

        public static void SetFirstSetting(string value)
        {
            _hotspotpath = value;
        }

        public static string GetSecondSetting()
        {
            return _hotspotPath;
        }

        public static void SetSecondSetting(string value)
        {
            _hotspotPath = value;
        }

        public static string GetThirdSetting()
        {
            return _effectpath;
        }

        public static void SetThirdSetting(string value)
        {
            _effectpath = value;
        }

        public static string GetFourthSetting()
        {
            return _torchcolorpath;
        }

        public static void SetFourthSetting(string value)
        {
            _torchcolorpath = value;
        }

        public static string GetFifthSetting()
        {
            return _auxModePath;
        }

        public static void SetFifthSetting(string value)
        {
            _auxModePath = value;
        }

        public static string GetSixthSetting()
        {
            return _previewError;
        }

        public static void SetSixthSetting(string value)
        {
            _previewError = value;
        }

        public static string GetSeventhSetting()
        {
            return _bgPath;
        }

        public static void SetSeventhSetting(string value)
        {
            _bgPath = value;
        }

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
        /// PrintSet is the only setting exposed as a property; the others use paired Get/Set
        /// methods.
        /// </summary>
        public static string PrintSet
        {
            get { return _printSet; }
            set { _printSet = value; }
        }

        /// <summary>
        /// Holds the shared code image; it stays null until SetTenthImage is called, and every
        /// reader gets the same instance.
        /// </summary>
        public static System.Windows.Media.ImageSource GetTenthImage()
        {
            return _codeImage;
        }

        public static void SetTenthImage(System.Windows.Media.ImageSource value)
        {
            _codeImage = value;
        }
    }
}
