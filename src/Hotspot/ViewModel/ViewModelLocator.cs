/*
 * Registers MainViewModel in the default SimpleIoc container and exposes it as Main. Each read of
 * Main resolves it through the service locator, which returns the same registered instance every
 * time.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace Hotspot.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        /// <summary>
        /// Empty; calling it releases nothing.
        /// </summary>
        public static void Cleanup()
        {}
    }
}
