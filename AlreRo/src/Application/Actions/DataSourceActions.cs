/*
 * Menu and keyboard actions that control chart display and data source selection for map views.
 * Four actions read and write the raster and vector visibility flags on the shared static
 * View.Repository, so their On states all reflect one pair of booleans. Two more actions pick
 * which data source the focused view uses, and one toggles it through the ViewManager component.
 * Each chart Execute changes state first and then calls OnPropertyChanged, so bound UI re-reads On
 * and Enabled after the change. Actions that subscribe to the ApplicationManager data source
 * events also call OnPropertyChanged when a source changes, because Enabled depends on which
 * sources the views use.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions;

/// <summary>
/// Registered under the key passed to ActionBinder, which matches the name given to the base
/// constructor; the two strings are identical here and in every action below.
/// </summary>
[ActionBinder("Action.ViewRasterCharts")]
public class ViewRasterCharts : Common.Fundamental.Actions.Action
{
    public ViewRasterCharts()
        : base("Action.ViewRasterCharts")
    {
        // Subscribing here lets a primary data source change raise PropertyChanged again, since
        // Enabled depends on the sources the views use; only the primary event is watched by this
        // action.
        ApplicationManager.PrimaryDataSourceChanged += ApplicationManager_DataSourceChanged;
        // Keys.Control combined with Oemcomma is cast to Shortcut; WinForms Shortcut values are
        // encoded as Keys combinations, so the cast carries Ctrl plus comma even though no named
        // Shortcut member has that value.
        Shortcut = (Shortcut)(Keys.Control | Keys.Oemcomma);
        ShowShortcut = false;
    }

    /// <summary>
    /// Removes the handler added in the constructor, pairing the subscription with an
    /// unsubscription.
    /// </summary>
    ~ViewRasterCharts()
    {
        ApplicationManager.PrimaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
    }

    /// <summary>
    /// Reads the shared repository flag rather than a field of its own, so every action bound to
    /// the repository agrees on the current state.
    /// </summary>
    public override bool On => Common.Interactive.Mapping.View.Repository.RasterVisible;

    public override bool Enabled
    {
        get
        {
            // The action is usable when at least one view uses the other data source. For example,
            // primary on "ZenriTixMax" and secondary on the other source gives true.
            var viewManager = (Common.Interactive.Mapping.ViewManager)ComponentToolbox.GetComponent("ViewManager");
            // The secondary view is consulted only when the primary one is not in the other
            // source, and the ViewManager is looked up again on each read.
            if (viewManager.PrimaryInOtherDataSource)
                return true;
            else
                return viewManager.SecondaryInOtherDataSource;
        }
    }

    public override bool Execute(object sender, ActionEventArgs e)
    {
        // Toggles by reading and then inverting, so true becomes false and false becomes true;
        // OnPropertyChanged follows so that On is re-read with the new value.
        var on = Common.Interactive.Mapping.View.Repository.RasterVisible;
        Common.Interactive.Mapping.View.Repository.RasterVisible = !on;
        OnPropertyChanged();
        return true;
    }

    private void ApplicationManager_DataSourceChanged(string source)
    {
        OnPropertyChanged();
    }
}

[ActionBinder("Action.ViewVectorCharts")]
public class ViewVectorCharts : Common.Fundamental.Actions.Action
{
    public ViewVectorCharts()
        : base("Action.ViewVectorCharts")
    {
        ApplicationManager.PrimaryDataSourceChanged += ApplicationManager_DataSourceChanged;
        Shortcut = (Shortcut)(Keys.Control | Keys.OemPeriod);
        ShowShortcut = false;
    }

    ~ViewVectorCharts()
    {
        ApplicationManager.PrimaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
    }

    public override bool On => Common.Interactive.Mapping.View.Repository.VectorVisible;

    public override bool Enabled
    {
        get
        {
            var viewManager = (Common.Interactive.Mapping.ViewManager)ComponentToolbox.GetComponent("ViewManager");
            if (viewManager.PrimaryInOtherDataSource)
                return true;
            else
                return viewManager.SecondaryInOtherDataSource;
        }
    }

    public override bool Execute(object sender, ActionEventArgs e)
    {
        // Flips only the vector flag and leaves raster as it is; for example, raster true and
        // vector true becomes raster true and vector false, which makes ViewRncOnly report On.
        var on = Common.Interactive.Mapping.View.Repository.VectorVisible;
        Common.Interactive.Mapping.View.Repository.VectorVisible = !on;
        OnPropertyChanged();
        return true;
    }

    private void ApplicationManager_DataSourceChanged(string source)
    {
        OnPropertyChanged();
    }
}

[ActionBinder("Action.ViewEncOnly")]
public class ViewEncOnly : Common.Fundamental.Actions.Action
{
    public ViewEncOnly()
        : base("Action.ViewEncOnly")
    {
        ApplicationManager.PrimaryDataSourceChanged += ApplicationManager_DataSourceChanged;
        Shortcut = (Shortcut)(Keys.Control | Keys.OemPeriod);
        ShowShortcut = false;
    }

    ~ViewEncOnly()
    {
        ApplicationManager.PrimaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
    }

    /// <summary>
    /// True only when vector is shown and raster is hidden. With both flags true, ViewEncRnc is On
    /// instead, and with both false none of the three combination actions is On, so at most one of
    /// them is On at a time.
    /// </summary>
    public override bool On => Common.Interactive.Mapping.View.Repository.VectorVisible && !Common.Interactive.Mapping.View.Repository.RasterVisible;

    public override bool Enabled
    {
        get
        {
            var viewManager = (Common.Interactive.Mapping.ViewManager)ComponentToolbox.GetComponent("ViewManager");
            if (viewManager.PrimaryInOtherDataSource)
                return true;
            else
                return viewManager.SecondaryInOtherDataSource;
        }
    }

    public override bool Execute(object sender, ActionEventArgs e)
    {
        // Unlike the toggle actions, this one does not read the current flags before calling the
        // repository.
        Common.Interactive.Mapping.View.Repository.SetVectorOnly();
        OnPropertyChanged();
        return true;
    }

    private void ApplicationManager_DataSourceChanged(string source)
    {
        OnPropertyChanged();
    }
}

[ActionBinder("Action.ViewRncOnly")]
public class ViewRncOnly : Common.Fundamental.Actions.Action
{
    public ViewRncOnly()
        : base("Action.ViewRncOnly")
    {
        ApplicationManager.PrimaryDataSourceChanged += ApplicationManager_DataSourceChanged;
        Shortcut = (Shortcut)(Keys.Control | Keys.OemPeriod);
        ShowShortcut = false;
    }

    ~ViewRncOnly()
    {
        ApplicationManager.PrimaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
    }

    /// <summary>
    /// Mirror of ViewEncOnly, true only when raster is shown and vector is hidden.
    /// </summary>
    public override bool On => Common.Interactive.Mapping.View.Repository.RasterVisible && !Common.Interactive.Mapping.View.Repository.VectorVisible;

    public override bool Enabled
    {
        get
        {
            var viewManager = (Common.Interactive.Mapping.ViewManager)ComponentToolbox.GetComponent("ViewManager");
            if (viewManager.PrimaryInOtherDataSource)
                return true;
            else
                return viewManager.SecondaryInOtherDataSource;
        }
    }

    public override bool Execute(object sender, ActionEventArgs e)
    {
        Common.Interactive.Mapping.View.Repository.SetRasterOnly();
        OnPropertyChanged();
        return true;
    }

    private void ApplicationManager_DataSourceChanged(string source)
    {
        OnPropertyChanged();
    }
}

[ActionBinder("Action.ViewEncRnc")]
public class ViewEncRnc : Common.Fundamental.Actions.Action
{
    public ViewEncRnc()
        : base("Action.ViewEncRnc")
    {
        ApplicationManager.PrimaryDataSourceChanged += ApplicationManager_DataSourceChanged;
        Shortcut = (Shortcut)(Keys.Control | Keys.OemPeriod);
        ShowShortcut = false;
    }

    ~ViewEncRnc()
    {
        ApplicationManager.PrimaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
    }

    /// <summary>
    /// True when both layers are shown, for example after ViewRasterCharts and ViewVectorCharts
    /// have each turned their flag on.
    /// </summary>
    public override bool On => Common.Interactive.Mapping.View.Repository.RasterVisible && Common.Interactive.Mapping.View.Repository.VectorVisible;

    public override bool Enabled
    {
        get
        {
            var viewManager = (Common.Interactive.Mapping.ViewManager)ComponentToolbox.GetComponent("ViewManager");
            if (viewManager.PrimaryInOtherDataSource)
                return true;
            else
                return viewManager.SecondaryInOtherDataSource;
        }
    }

    public override bool Execute(object sender, ActionEventArgs e)
    {
        Common.Interactive.Mapping.View.Repository.SetRasterAndVector();
        OnPropertyChanged();
        return true;
    }

    private void ApplicationManager_DataSourceChanged(string source)
    {
        OnPropertyChanged();
    }
}

[ActionBinder("Action.ToggleDataSource")]
public class ToggleDataSource : Common.Fundamental.Actions.Action
{
    public ToggleDataSource()
        : base("Action.ToggleDataSource")
    {
        ApplicationManager.PrimaryDataSourceChanged += ApplicationManager_DataSourceChanged;
        // Unlike the chart actions, this one also watches the secondary event, so a change to
        // either view's source raises PropertyChanged.
        ApplicationManager.SecondaryDataSourceChanged += ApplicationManager_DataSourceChanged;
        Shortcut = Shortcut.CtrlD;
    }

    ~ToggleDataSource()
    {
        ApplicationManager.PrimaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
        ApplicationManager.SecondaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
    }

    /// <summary>
    /// On and Enabled are constants here, so the refreshes raised by the events never change either
    /// value.
    /// </summary>
    public override bool On => false;

    public override bool Enabled => true;

    public override bool Execute(object sender, ActionEventArgs e)
    {
        // Hands the switch to ViewManager for whichever view has focus; Execute raises no property
        // change itself and leaves refreshes to the data source events.
        var viewManager = (Common.Interactive.Mapping.ViewManager)ComponentToolbox.GetComponent("ViewManager");
        viewManager.ToggleDataSource(ActionHelpers.FocusedView);
        return true;
    }

    private void ApplicationManager_DataSourceChanged(string source)
    {
        OnPropertyChanged();
    }
}

[ActionBinder("Action.ActivateZenriTixDataSource")]
public class ActivateZenriTixDataSource : Common.Fundamental.Actions.Action
{
    public ActivateZenriTixDataSource()
        : base("Action.ActivateZenriTixDataSource")
    { }

    /// <summary>
    /// Reports the focused view's state; this action subscribes to no data source events and never
    /// calls OnPropertyChanged.
    /// </summary>
    public override bool On => ActionHelpers.FocusedView.InZenriTixDataSource;

    public override bool Enabled => true;

    public override bool Execute(object sender, ActionEventArgs e)
    {
        // Primary is tested first, so a view flagged both primary and secondary changes the
        // primary source; a view that is neither changes nothing, yet Execute still returns true.
        if (ActionHelpers.FocusedView.ViewState.IsPrimary)
            ApplicationManager.PrimaryDataSource = "ZenriTixMax";
        else if (ActionHelpers.FocusedView.ViewState.IsSecondary)
            ApplicationManager.SecondaryDataSource = "ZenriTixMax";
        return true;
    }
}

[ActionBinder("Action.ActivateOtherDataSource")]
public class ActivateOtherDataSource : Common.Fundamental.Actions.Action
{
    public ActivateOtherDataSource()
        : base("Action.ActivateOtherDataSource")
    { }

    public override bool On => ActionHelpers.FocusedView.InOtherDataSource;

    public override bool Enabled => true;

    public override bool Execute(object sender, ActionEventArgs e)
    {
        // Same role test as ActivateZenriTixDataSource, but the name written into the primary or
        // secondary slot is "Default".
        if (ActionHelpers.FocusedView.ViewState.IsPrimary)
            ApplicationManager.PrimaryDataSource = "Default";
        else if (ActionHelpers.FocusedView.ViewState.IsSecondary)
            ApplicationManager.SecondaryDataSource = "Default";
        return true;
    }
}
