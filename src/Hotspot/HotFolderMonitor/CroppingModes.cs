namespace Hotspot.HotFolderMonitor
{
    /// <summary>
    /// How an image is fitted into its target size.
    /// </summary>
    public enum CroppingModes : int
    {
        /// <summary>
        /// Scale is zero, so default(CroppingModes) and unset fields mean Scale.
        /// </summary>
        Scale = 0,
        Stretch = 1,
        CropCenter = 2,
        CropTop = 3,
    }
}
