/*
 * Binds the weather download command to WeatherDownloadManager.Instance through ManagerAction, so
 * the command toggles that manager's create mode and shows as on while it is active.
 */
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.WeatherAddOn;

namespace AlreRo.Application.Actions
{   
    
    [
      ActionBinderAttribute("Action.WeatherDownload")
    ]
    public class WeatherDownload : ManagerAction
    {
        #region Construction

        public WeatherDownload() : 
            base("Action.WeatherDownload", WeatherDownloadManager.Instance)
        {

        }///END Constructor

        ~WeatherDownload()
        {
        }

        #endregion

         
    }///END Class
}///END Namespace
