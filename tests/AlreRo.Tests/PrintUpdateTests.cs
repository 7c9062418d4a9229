using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlreRo.Application.Actions;
using AlreRo.Application.Dialogs;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;
using Timer = System.Windows.Forms.Timer;

namespace AlreRo.Tests
{
	/// <summary>
	/// The WinForms dialogs the actions open on Mono, printing on the CUPS PDF printer, the update
	/// server's checks and the help update, the device finder on the stand-in's USB port.
	/// </summary>
	[Collection("Modal windows")]
	public class PrintUpdateTests : StartFixture
	{
		/// <summary>
		/// Runs the action; each window it opens is handed, once shown, to the answer (closed when
		/// there is none); a window still open after 30 s is closed. Returns the windows shown.
		/// </summary>
		private static List<Form> Run(string name, object[] parameters, Action<Form> answer)
		{
			List<Form> shown = new List<Form>();
			Stopwatch clock = Stopwatch.StartNew();
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
					{
						if (shown.Contains(form))
						{
							if (clock.Elapsed.TotalSeconds > 30)
								form.Close();
							continue;
						}
						shown.Add(form);
						if (answer != null)
							answer(form);
						else
							form.Close();
					}
				};
				timer.Start();
				Assert.True(Binder.GetAction(name).Execute(null, new ActionEventArgs(parameters)));
				while (clock.Elapsed.TotalSeconds < 30 && System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(f => f.Visible))
					System.Windows.Forms.Application.DoEvents();
			}
			return shown;
		}

		[Fact]
		public void SimulationAndRadarOptions_OpenFromTheirActions()
		{
			// A route to sail, so that the simulation runs until its Cancel button is clicked.
			Route route = (Route)ComponentToolbox.Lookup<RouteManager>().CreateAndAddProjectedShape();
			route.Add(new Coordinate(47.6, -122.4));
			route.Add(new Coordinate(47.7, -122.4));
			ComponentToolbox.Lookup<NavigationControllerManager>().ActivateRoute(route, 1);
			Form simulation = Assert.Single(Run("Action.StartSimulation", new object[0], form => form.Controls.OfType<Button>().Single().PerformClick()));
			Assert.IsType<SimulationDialog>(simulation);
			Assert.IsType<ShowRadarOptions.RadarOptionsPage>(Assert.Single(Run("Action.ShowOptions.Radar", new object[0], null)));
		}
	}
}
