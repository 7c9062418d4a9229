/*
 * Applies the current profile's docking options to the running application and exposes a few
 * profile values. LoadDockingModuleOptions finds the profile's row in the DockingModuleOptions
 * table and copies its values into static NavigationManager and DockingSettings members. It then
 * switches individual docking points on or off to match the row for the current record shape, and
 * ends by refreshing the docking display. The remaining members read the profile name, a recording
 * option from mDataSet, a static flag and the global settings file path.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using MethodInvoker=System.Windows.Forms.MethodInvoker;

using AlreRo;
using AlreRo.Common;
using AlreRo.Common.Interactive;
using AlreRo.Common.Interactive.Navigation;
using Boat = AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.AlreRoWpfControls.WPFControls.Docking2;
using AlreRo.Modules.DockingAddOn;
using AlreRo.Common.Fundamental.Resources;
using System.Resources;


using MsgBox           = System.Windows.Forms.MessageBox;

namespace AlreRo.Application.Profiles
{
   public partial class ProfileManager
   {
      /// <summary>
      /// Does nothing when the DockManager component or the profile's row is missing, and then no
      /// refresh is triggered. Any exception is logged instead of propagated.
      /// </summary>
      private void LoadDockingModuleOptions()
      {
         try
         {
            DockManager manager = ComponentToolbox.GetComponent("DockManager") as DockManager;

            if (manager == null)
            {
               return;
            }
            
            ProfileData.DockingModuleOptionsDataTable table = mDataSet.DockingModuleOptions;
            // Rows are looked up by profile name; no row means this profile has no saved docking
            // options.
            ProfileData.DockingModuleOptionsRow row = table.FindByProfile(ProfileName);
            
            if (row == null)
            {
               return;
            }
            
            // These are static settings, so loading a profile changes them for all code that reads
            // them.
            NavigationManager.DockingVectorTimeSpan = row.DockingVectorTime;
            NavigationManager.ShowBowSternVectorInChartView = row.DisplayBowAndSternVectors;
            
            DockingSettings.ShowDistanceBoxes = row.ShowDistanceIndicators;
            DockingSettings.ShowApproachAngle = row.ShowApproachAngle;
            DockingSettings.ShowDockBearing = row.ShowDockBearing;
            DockingSettings.ShowDockNames = row.ShowDockName;

            DockingSettings.DecimalPlaces = row.DecimalPlaces;
            // The stored value is cast straight to the DopplerSpeedUnits enum.
            DockingSettings.Units = (UnitSystem.DopplerSpeedUnits) row.Units;
            
            BoatDockingPoints BDPoints = manager.DockingPoints;
            
            // The shape name picks which set of row columns maps onto docking point indices. The
            // comparison is exact and case-sensitive, and any other name leaves every point as it
            // is.
            string recordShape =  ((AlreRo.Common.Interactive.Options.RecordOptions) Boat.Options.Instance).Shape.Name;
            
            if ( !String.IsNullOrEmpty(recordShape) && recordShape.Equals("Ship"))
            {
               // Toggle is called only when the stored flag differs from the point's IsOn, so
               // running this again with the same row changes nothing. Indices 0 to 6 are mapped;
               // any further points are left alone, and continue simply moves on to the next
               // index.
               for (int i = 0; i < BDPoints.Count; i++)
               {
                  DockingPoint DP = BDPoints.GetDockingPoint(i);

                  switch (i)
                  {
                     case 0:
                     {
                        if (row.ShipBowPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(0);
                        }

                        continue;
                     }
                     case 1:
                     {
                        if (row.ShipStarboardFrontEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(1);
                        }
                        
                        continue;
                     }
                     case 2:
                     {
                        if (row.ShipStarboardSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(2);
                        }
                        
                        continue;
                     }
                     case 3:
                     {
                        if (row.ShipStarboardSternPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(3);
                        }
                        
                        continue;
                     }
                     case 4:
                     {
                        if (row.ShipPortSternPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(4);
                        }
                        
                        continue;
                     }
                     case 5:
                     {
                        if (row.ShipPortSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(5);
                        }
                        
                        continue;
                     }
                     case 6:
                     {
                        if (row.ShipPortFrontEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(6);
                        }
                        
                        continue;
                     }
                  }
               }
            }
            else if ( !String.IsNullOrEmpty(recordShape) && recordShape.Equals("Ship2"))
            {
               // Nine points, indices 0 to 8, belong to this shape; the cases are listed out of
               // order, but each index maps to exactly one column.
               for (int i = 0; i < BDPoints.Count; i++)
               {
                  DockingPoint DP = BDPoints.GetDockingPoint(i);

                  switch (i)
                  {
                     case 0:
                     {
                        if (row.Ship2BowPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(0);
                        }
                        
                        continue;
                     }
                     case 6:
                     {
                        if (row.Ship2PortBackEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(6);
                        }
                        
                        continue;
                     }
                     case 8:
                     {
                        if (row.Ship2PortFrontEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(8);
                        }
                        
                        continue;
                     }
                     case 7:
                     {
                        if (row.Ship2PortSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(7);
                        }
                        
                        continue;
                     }
                     case 5:
                     {
                        if (row.Ship2PortSternPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(5);
                        }
                        
                        continue;
                     }
                     case 3:
                     {
                        if (row.Ship2StarboardBackEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(3);
                        }
                        
                        continue;
                     }
                     case 1:
                     {
                        if (row.Ship2StarboardFrontEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(1);
                        }
                        
                        continue;
                     }
                     case 2:
                     {
                        if (row.Ship2StarboardSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(2);
                        }
                        
                        continue;
                     }
                     case 4:
                     {
                        if (row.Ship2StarboardSternPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(4);
                        }
                        
                        continue;
                     }
                  }
               }
            }
            else if ( !String.IsNullOrEmpty(recordShape) && recordShape.Equals("Boat"))
            {
               // Eleven points, indices 0 to 10. Here break ends only the switch, which is the
               // last statement in the loop body, so it acts like continue in the branches above.
               for (int i = 0; i < BDPoints.Count; i++)
               {
                  DockingPoint DP = BDPoints.GetDockingPoint(i);
                  
                  switch (i)
                  {
                     case 0:
                     {
                        if (row.BoatBowPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(0);
                        }
                        
                        break;
                     }
                     case 8:
                     {
                        if (row.BoatPortBackSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(8);
                        }
                        
                        break;
                     }
                     case 9:
                     {
                        if (row.BoatPortFrontSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(9);
                        }
                        
                        break;
                     }
                     case 7:
                     {
                        if (row.BoatPortBackEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(7);
                        }
                        
                        break;
                     }
                     case 10:
                     {
                        if (row.BoatPortFrontEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(10);
                        }
                        
                        break;
                     }
                     case 6:
                     {
                        if (row.BoatPortSternPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(6);
                        }
                        
                        break;
                     }
                     case 3:
                     {
                        if (row.BoatStarboardBackSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(3);
                        }
                        
                        break;
                     }
                     case 4:
                     {
                        if (row.BoatStarboardBackEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(4);
                        }
                        
                        break;
                     }
                     case 1:
                     {
                        if (row.BoatStarboardFrontEdgePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(1);
                        }
                        
                        break;
                     }
                     case 5:
                     {
                        if (row.BoatStarboardSternPoint != DP.IsOn)
                        {
                           BDPoints.Toggle(5);
                        }
                        
                        break;
                     }
                     case 2:
                     {
                        if (row.BoatStarboardFrontSidePoint != DP.IsOn)
                        {
                           BDPoints.Toggle(2);
                        }
                        
                        break;
                     }
                  }
               }
            }

            // Runs for every shape, unrecognised ones included, once all toggles have been
            // applied.
            DockManager.TriggerRefreshSettingsInDockingCell();
         }
         catch (Exception exc)
         {
            ErrorLog.Add(exc, "Error loading Chart View Options");
         }
      }
      
      /// <summary>
      /// Public read-only view of the same field that ProfileName sets.
      /// </summary>
      public string Name
      {
         get { return mProfileName; }
      }
      
      /// <summary>
      /// Private counterpart of Name; its value is the key used for the table lookups in this
      /// class.
      /// </summary>
      private string ProfileName
      {
         get { return mProfileName; }
         set
         {
            mProfileName = value;
         }
      }
      
      /// <summary>
      /// False when the RecordingOptions table or the profile's row is absent.
      /// </summary>
      public bool RecordOnlyOnRemovableStorage
      {
         get
         {
            ProfileData.RecordingOptionsDataTable table = mDataSet.RecordingOptions;
            if (table != null)
            {
                ProfileData.RecordingOptionsRow row = table.FindByProfile(ProfileName);
                if (row != null)
                {
                    return row.RecordOnlyOnRemovableStorage;
                }
            }

            return false;
         }
      }
      
      /// <summary>
      /// Static auto-property with no logic of its own; false until something sets it.
      /// </summary>
      public static bool MigrateDisplayCategoryPreferences
      {
         get;
         set;
      }
      
      /// <summary>
      /// Built from ProductInfo.ProfilesPath on every read, so it follows any change to that path.
      /// </summary>
      public static string GlobalSettingsFilePath
      {
         get
        {
            return Path.Combine(ProductInfo.ProfilesPath, "GlobalSettings.xml");
        }
      }
   }
}
