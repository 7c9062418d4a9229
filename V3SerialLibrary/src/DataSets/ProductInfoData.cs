/*
 * Defines the shape of the product-info data: a DataSet holding a Products table and a ZenriTix
 * table, whose names become the element names when the DataSet's XML is read or written. The
 * constructor builds and registers both tables, and the properties hand out those same instances.
 * Rows are added by column position, and the ZenriTix table creates rows of its own row type.
 */
using System;
using System.Data;

namespace V3SerialLibrary.DataSets
{
	/// <summary>
	/// Typed data set of the product-info file AlreRoProducts.xml: one Products row for each
	/// installed product and the ZenriTix table holding the demo-charts directory.
	/// </summary>
	public class ProductInfoData : DataSet
	{
		#region Fields

		/// <summary>
		/// Set once in the constructor; the properties return these, so they are the same objects
		/// found in Tables.
		/// </summary>
		private ProductsDataTable mProducts;
		private ZenriTixDataTable mZenriTix;

		#endregion Fields

		public ProductInfoData()
		{
			// The DataSet name is the root element of its XML form.
			DataSetName = "ProductInfoData";
			mProducts = new ProductsDataTable();
			mZenriTix = new ZenriTixDataTable();
			Tables.Add(mProducts);
			Tables.Add(mZenriTix);
		}

		#region Properties

		public ProductsDataTable Products
		{
			get { return mProducts; }
		}

		public ZenriTixDataTable ZenriTix
		{
			get { return mZenriTix; }
		}

		#endregion Properties

		#region Tables

		/// <summary>
		/// The Products table; its columns are named by the *_KEY constants of ProductInfoFile.
		/// </summary>
		public class ProductsDataTable : DataTable
		{
			/// <summary>
			/// Column order matters: AddProductsRow fills the columns by position, so a column
			/// added, removed or moved here must be matched in its parameter list.
			/// </summary>
			public ProductsDataTable() : base("Products")
			{
				Columns.Add(ProductInfoFile.PRODUCT_NAME_KEY, typeof(string));
				Columns.Add(ProductInfoFile.VERSION_KEY, typeof(string));
				Columns.Add(ProductInfoFile.SERIAL_KEY, typeof(string));
				Columns.Add(ProductInfoFile.ACTIVATION_KEY, typeof(string));
				Columns.Add(ProductInfoFile.INSTALL_DIR_KEY, typeof(string));
				Columns.Add(ProductInfoFile.FIRST_RUN_KEY, typeof(bool));
				Columns.Add(ProductInfoFile.REGISTERED_KEY, typeof(bool));
				Columns.Add(ProductInfoFile.REMINDER_DATE_KEY, typeof(string));
				Columns.Add(ProductInfoFile.DO_NOT_REGISTER_KEY, typeof(bool));
				Columns.Add(ProductInfoFile.REGISTRATION_KEY, typeof(string));
				Columns.Add(ProductInfoFile.LAST_UPDATE_KEY, typeof(string));
				Columns.Add(ProductInfoFile.DATABASE_DIR_KEY, typeof(string));
				Columns.Add(ProductInfoFile.MAINTENENCE_KEY, typeof(string));
				Columns.Add(ProductInfoFile.CHARTS_IMPORTED_KEY, typeof(bool));
				Columns.Add(ProductInfoFile.CHARTS_INSTALLED_KEY, typeof(bool));
				Columns.Add(ProductInfoFile.CHART_DIR_KEY, typeof(string));
				Columns.Add(ProductInfoFile.HELP_VERSION_KEY, typeof(string));
				Columns.Add(ProductInfoFile.S63ID_KEY, typeof(string));
				Columns.Add(ProductInfoFile.S63_Permit_File, typeof(string));
				Columns.Add(ProductInfoFile.S63_Product_File, typeof(string));
			}

			/// <summary>
			/// Adds a row with the values in column order.
			/// </summary>
			public DataRow AddProductsRow(string productName, string version, string serialNumber,
				string activationCode, string installDirectory, bool firstRun, bool registered,
				string reminderDate, bool doNotRegister, string registrationCode, string lastUpdate,
				string databaseDirectory, string verifyDatabase, bool chartsImported, bool chartsInstalled,
				string chartDirectory, string helpVersion, string s63ID, string s63PermitFileLocation,
				string s63ProductFileLocation)
			{
				// Rows.Add assigns the values to the 20 columns in order, so verifyDatabase lands
				// in the MAINTENENCE_KEY column. Products rows stay plain DataRow, as this table
				// overrides no row factory.
				return Rows.Add(productName, version, serialNumber, activationCode, installDirectory,
					firstRun, registered, reminderDate, doNotRegister, registrationCode, lastUpdate,
					databaseDirectory, verifyDatabase, chartsImported, chartsInstalled, chartDirectory,
					helpVersion, s63ID, s63PermitFileLocation, s63ProductFileLocation);
			}
		}

		/// <summary>
		/// The ZenriTix table: the directory of the ZenriTix demo charts.
		/// </summary>
		public class ZenriTixDataTable : DataTable
		{
			public ZenriTixDataTable() : base("ZenriTix")
			{
				Columns.Add(ProductInfoFile.ZENRITIX_CHARTS_KEY, typeof(string));
			}

			public ZenriTixRow AddZenriTixRow(string zenriTixDemoChartsDirectory)
			{
				return (ZenriTixRow)Rows.Add(zenriTixDemoChartsDirectory);
			}

			/// <summary>
			/// GetRowType and NewRowFromBuilder go together: DataTable builds its rows through
			/// NewRowFromBuilder, and without it the cast in AddZenriTixRow would fail.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(ZenriTixRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ZenriTixRow(builder);
			}
		}

		public class ZenriTixRow : DataRow
		{
			/// <summary>
			/// Internal constructor: rows come only from the table's NewRowFromBuilder, with a
			/// builder the DataTable supplies.
			/// </summary>
			internal ZenriTixRow(DataRowBuilder builder) : base(builder)
			{
			}
		}

		#endregion Tables
	}
}
