/*
 * An action that hides every chart through the view repository. It reports itself On while neither
 * vector nor raster charts are visible. It is enabled when the ViewManager has either its primary
 * or its secondary source in another data source. A change of primary data source raises a
 * property change so that Enabled and On are read again.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;
using System.Windows.Forms;
using ViewRepository = AlreRo.Common.Interactive.Mapping.View.Repository;
namespace AlreRo.Application.Actions
{
  [ActionBinderAttribute("Action.ViewNoCharts")]
  public class ViewNoCharts : AlreRo.Common.Fundamental.Actions.Action
  {
    public ViewNoCharts()
      : base("Action.ViewNoCharts")
    {
      ApplicationManager.PrimaryDataSourceChanged += new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
      // Ctrl+Period is built as a Keys combination and cast to the Shortcut enum. ShowShortcut is
      // cleared so the key is flagged not to be shown.
      Shortcut = (System.Windows.Forms.Shortcut)(Keys.Control | Keys.OemPeriod);
      ShowShortcut = false;
    }

    ~ViewNoCharts()
    {
      ApplicationManager.PrimaryDataSourceChanged -= new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
    }
   
    #region IToggleable Members

    public override bool On
    {
      get
      {
        // On while the view repository shows no charts at all.
        return !ViewRepository.VectorVisible && !ViewRepository.RasterVisible;
      }
    }

    #endregion

    #region IEnableable Members

    public override bool Enabled
    {
      get
      {
        return ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).PrimaryInOtherDataSource
            || ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).SecondaryInOtherDataSource;
      }
    }

    #endregion

    #region IExecutable Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // The property change follows SetNoCharts so that listeners read On again after both
      // visibility flags have changed.
      ViewRepository.SetNoCharts();
      OnPropertyChanged();
      return true;
    }

    #endregion

    /// <summary>
    /// The source name is unused. Any primary source change only triggers a state refresh.
    /// </summary>
    void ApplicationManager_DataSourceChanged(string source)
    {
      OnPropertyChanged();
    }
  }
}
