/*
 * Lets the user pick a vessel file and merges its vessels, matched by MMSI, into Vessels.xml in
 * the profiles folder. That store is read first, so imported rows add to what is already saved.
 * Vessels with a known MMSI are overwritten in place, and unknown ones are added. The store is
 * rewritten after every processed row. A message box then reports whether a row failed to convert.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using System.Windows.Forms;
using System.Data;
using System.IO;
using AlreRo.AlreRoWpfControls.DataSets;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Used to import a vessel file.
	/// </summary>
	[ActionBinder("Action.ImportVessels")]
	public class ImportVessels : Action
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ImportVessels()
			: base("Action.ImportVessels")
		{
		}

		/// <summary>
		/// Overridden from Action.
		/// </summary>
		/// <param name="sender">The sender of the trigger event.</param>
		/// <param name="e">The event args.</param>
		/// <returns>True on success.</returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Vessels (*.csv,*.xml)|*.csv;*.xml|All files (*.*)|*.*";
			openFileDialog.FilterIndex = 1;
			openFileDialog.RestoreDirectory = true;

			// Set by any row whose fields fail to convert; it picks the message shown once all
			// files are processed.
			bool importError = false;

			// The DialogResult is compared by name, so Cancel skips the import entirely.
			if (openFileDialog.ShowDialog().ToString() == "OK")
			{
				Vessels newDataSet = new Vessels();
				string fileName = Path.Combine(ProductInfo.ProfilesPath, "Vessels.xml");
				try
				{
					// When no store exists yet, the import starts from an empty data set.
					if (File.Exists(fileName))
					{
						newDataSet.ReadXml(fileName);
					}

					Vessels tempVesselsDataSet = new Vessels();

					//Loop through the files that are selected.
					foreach (string file in openFileDialog.FileNames)
					{
						if (File.Exists(file))
						{
							FileInfo info = new FileInfo(file);

							// The extension keeps its dot and its case on disk, and the switch
							// compares exactly, so only ".xml" and ".csv" are processed and other
							// files are ignored.
							switch (info.Extension)
							{
								case ".xml":
									tempVesselsDataSet.ReadXml(file);
									foreach (DataRow row in tempVesselsDataSet.SavedVessels.Rows)
									{
										// XML rows with an unknown MMSI are copied whole through
										// ImportRow in the finally block. Rows with a known MMSI
										// have columns 1 to 13 copied by position onto the saved
										// row.
										bool dataHasBeenImported = false;

										//Get the MMSI from this column - it's the first one.
										string mmsi = row.ItemArray[0].ToString();

										//Try to find a Vessel with this MMSI in newDataSet's SavedVessels table.
										Vessels.SavedVesselsRow vesselRow = newDataSet.SavedVessels.FindByMMSI(mmsi.ToString());

										try
										{
											//Update the General columns.
											if (vesselRow == null)
											{
												dataHasBeenImported = true;												
											}
											else
											{
												vesselRow.MMSI = mmsi;
												vesselRow.CallSign = row.ItemArray[1].ToString();
												vesselRow.VesselName = row.ItemArray[2].ToString();

												vesselRow.VesselLength = Convert.ToDouble(row.ItemArray[3]);
												vesselRow.VesselBeam = Convert.ToDouble(row.ItemArray[4]);
												vesselRow.VesselDraft = Convert.ToDouble(row.ItemArray[5]);
												vesselRow.TurningRadius = Convert.ToDouble(row.ItemArray[6]);
												vesselRow.ConningX = Convert.ToDouble(row.ItemArray[7]);
												vesselRow.ConningY = Convert.ToDouble(row.ItemArray[8]);
												vesselRow.GPSX = Convert.ToDouble(row.ItemArray[9]);
												vesselRow.GPSY = Convert.ToDouble(row.ItemArray[10]);
												vesselRow.AISX = Convert.ToDouble(row.ItemArray[11]);
												vesselRow.AISY = Convert.ToDouble(row.ItemArray[12]);

												vesselRow.Notes = row.ItemArray[13].ToString();
											}																						
										}
										catch (System.Exception)
										{
											importError = true;
											break;
										}
										finally
										{
											//Take whatever data was able to be imported and add it to the vessel
											//SavedVessels data set.
											if (dataHasBeenImported == true)
											{
												newDataSet.SavedVessels.ImportRow(row);
											}

											// Accepting and writing after each row means rows
											// handled before a failure stay saved.
											newDataSet.AcceptChanges();
											newDataSet.WriteXml(fileName);
										}
									}
									break;

								case ".csv":
									StreamReader sr;
									using (sr = new StreamReader(file))
									{
										string line = string.Empty;
										while ((line = sr.ReadLine()) != null)
										{
											// Fields are split on every comma. For example,
											// "1,A,B,10,3,2,5,0,0,0,0,0,0,note" gives 14 fields.
											string[] dataValue = line.Split(',');

											// A line with fewer than 13 fields stops reading the
											// rest of this file rather than skipping only that
											// line.
											if (dataValue.Length < 13)
											{
												break;
											}

											bool dataHasBeenImported = false;

											//Get the MMSI from this column - it's the first one.
											string mmsi = dataValue[0];

											//Try to find a Vessel with this MMSI in newDataSet's SavedVessels table.
											Vessels.SavedVesselsRow vesselRow = newDataSet.SavedVessels.FindByMMSI(mmsi);

											try
											{
												//Update the General columns.
												if (vesselRow == null)
												{
													dataHasBeenImported = true;
													// The new row is added only in the finally block. If
													// a field fails to convert, the catch clears
													// dataHasBeenImported, so the half-filled row is
													// discarded.
													vesselRow = newDataSet.SavedVessels.NewSavedVesselsRow();
												}
												vesselRow.MMSI = mmsi;
												vesselRow.CallSign = dataValue[1].ToString();
												vesselRow.VesselName = dataValue[2].ToString();

												vesselRow.VesselLength = Convert.ToDouble(dataValue[3]);
												vesselRow.VesselBeam = Convert.ToDouble(dataValue[4]);
												vesselRow.VesselDraft = Convert.ToDouble(dataValue[5]);
												vesselRow.TurningRadius = Convert.ToDouble(dataValue[6]);
												vesselRow.ConningX = Convert.ToDouble(dataValue[7]);
												vesselRow.ConningY = Convert.ToDouble(dataValue[8]);
												vesselRow.GPSX = Convert.ToDouble(dataValue[9]);
												vesselRow.GPSY = Convert.ToDouble(dataValue[10]);
												vesselRow.AISX = Convert.ToDouble(dataValue[11]);
												vesselRow.AISY = Convert.ToDouble(dataValue[12]);

												// Notes are optional: exactly 13 fields gives empty
												// notes, and any fields after index 13 are ignored.
												vesselRow.Notes = dataValue.Length > 13 ? dataValue[13] : string.Empty;
											}
											catch (System.Exception)
											{
												importError = true;
												dataHasBeenImported = false;
												break;
											}
											finally
											{
												//A new vessel is added to the SavedVessels data set only when its row
												//converted.
												if (dataHasBeenImported == true)
												{
													newDataSet.SavedVessels.Rows.Add(vesselRow);
												}
												newDataSet.AcceptChanges();
												newDataSet.WriteXml(fileName);
											}
										}
									}
									break;

								default:
									break;
							}
						}
					}
				}
				catch (System.Exception)
				{
					// Catches failures outside the row loops, such as reading the existing store
					// or opening a selected file.
					DialogResult _result = MessageBox.Show("One or more selected files failed to import.", "Import Failed");
				}

                if (!importError)
                {
                    DialogResult _result = MessageBox.Show("Vessels imported sucessfully.", "Import Successful");
                }

                else
                {
                    DialogResult _result = MessageBox.Show("One or more selected files failed to import.", "Import Failed");
                }
				

			}

			

			// Reports true whether the user cancelled, the import succeeded or a file failed.
			return true;
		}
	}
}
