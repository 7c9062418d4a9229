/*
 * Reads, schema-validates, checks and writes screen layout XML made of an items list and a
 * mainForm holding one root cell. Read and Verify wrap the stream in a validating reader loaded
 * with Layout.xsd from the layouts folder, then walk forward through it. Read builds a tree of
 * Row, Column, Cell and SplitterCell objects, while Verify only walks the same path. Because the
 * walk is one forward pass, each reader method must leave the reader on the tag its caller looks
 * at next. Write walks the tree the other way and leaves out attributes that equal the readers'
 * defaults or the parent's colors, while the static mForceWriteSelector flag is shared state
 * raised for one clone write.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;

using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Application.Layouts.Cells;
using AlreRo.Application.Layouts.Items;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Layouts
{
	/// <summary>
	/// Abstract with only static members, so it is used as a holder of parsing routines and is
	/// never instantiated.
	/// </summary>
	internal abstract class LayoutParser
	{
		/// <summary>
		/// When true, PrintSelector writes selector="true" on every text, custom and empty cell
		/// whatever its ShowSelector. Write with cloneLayout sets it and resets it in its finally
		/// block; as a static field it is seen by any write that runs at the same moment.
		/// </summary>
		public static bool mForceWriteSelector = false;

		//
		// Static Members
		//
		#region Static Members

		public static CellBase Read(Stream layoutStream, Layout layout, bool preview, Hashtable items, out Color back, out Color fore)
		{
			XmlTextReader xmlReader1 = new XmlTextReader(layoutStream);

			XmlValidatingReader reader = new XmlValidatingReader(xmlReader1);
			// With no resolver the reader does not fetch any external resources the document
			// refers to.
			reader.XmlResolver = null;
			try
			{
				// The schema is opened afresh from the layouts folder and registered under the
				// layout namespace, so elements are validated as the walk passes them.
				Stream schemaStream = File.OpenRead(Schema);
				XmlTextReader xmlReader = new XmlTextReader(schemaStream);

				XmlSchema schema = reader.Schemas.Add("http://tempuri.org/Layout.xsd",xmlReader);
				// ReadLayout does the whole walk; schema errors arrive as exceptions from the
				// reader during it, and the finally block closes the reader whether it returns or
				// throws.
				CellBase cell = ReadLayout(reader, layout, preview, items, out back, out fore);
				schemaStream.Close();
				return cell;
			}
			finally
			{
				reader.Close();
			}
		} //Read()

		/// <summary>
		/// Full path of the layout schema under the product's default layouts folder.
		/// </summary>
		public static string Schema
		{
			get {return Path.Combine(AlreRo.Common.Fundamental.Foundation.ProductInfo.DefaultLayoutsPath,"Layout.xsd");}
		} //Schema

		/// <summary>
		/// Full path of new.xml, whose item list ReadItems loads in place of the items read from a
		/// layout.
		/// </summary>
		public static string NewLayoutXML
		{
			get {return Path.Combine(AlreRo.Common.Fundamental.Foundation.ProductInfo.DefaultLayoutsPath,"new.xml");}
		} //NewLayoutXML

		/// <summary>
		/// Walks a layout stream against the schema without building cells and returns true on
		/// success. On any exception it logs the error and then either rethrows (throwOnError) or
		/// returns false.
		/// </summary>
		public static bool Verify(Stream layoutStream, bool throwOnError, bool displayError)
		{
			XmlTextReader xmlReader2 = new XmlTextReader(layoutStream);

			XmlValidatingReader reader = new XmlValidatingReader(xmlReader2);
			reader.XmlResolver = null;
			
			try
			{
				Stream schemaStream = File.OpenRead(Schema);
				XmlTextReader xmlReader = new XmlTextReader(schemaStream);

				XmlSchema schema = reader.Schemas.Add("http://tempuri.org/Layout.xsd",xmlReader);
				Hashtable items = new Hashtable();
				// A throwaway item table is still built, since ReadItems is shared with Read and
				// reads new.xml as well.
				VerifyLayout(reader, items);
 
                //BLUE NUMBER FIX
                ControlFP.controlFP();

				schemaStream.Close();
				return true;
			}
			catch (ParseLayoutException ex)
			{
				// Both catch blocks behave alike: the error is logged under the same source name,
				// then rethrown or turned into false.
				ErrorLog.Add(ex, "LayoutParser.Verify");
				if (throwOnError)
					throw ex;
				return false;
			}
			catch (Exception ex)
			{
				ErrorLog.Add(ex, "LayoutParser.Verify");
				if (throwOnError)
					throw ex;
				return false;
			}
			finally
			{
				reader.Close();
			}
		} //Verify()

		/// <summary>
		/// Writes without forcing selector attributes.
		/// </summary>
		public static void Write(string layoutFilename, Layout layout)
		{
			Write(layoutFilename, layout, false);
		} //Write()

		/// <summary>
		/// Serializes the layout to the named file, creating or overwriting it, as UTF-8 XML
		/// indented by four spaces. With cloneLayout the shared selector flag is raised for this
		/// write, so every leaf cell records selector="true".
		/// </summary>
		public static void Write(string layoutFilename, Layout layout, bool cloneLayout)
		{
			XmlTextWriter writer = new XmlTextWriter(layoutFilename, System.Text.Encoding.UTF8);
			try
			{
				if (cloneLayout)
				{
					mForceWriteSelector = true;
				}
				writer.Formatting = Formatting.Indented;
				writer.IndentChar = ' ';
				writer.Indentation = 4;
				writer.WriteStartDocument();
				WriteLayout(writer, layout);
			}
			finally
			{
				writer.Close();
				// The flag is cleared in finally, so an exception during the write does not leave
				// later writes forcing selectors.
				if (cloneLayout)
				{
					mForceWriteSelector = false;
				}
			}
		} //Write()

		#endregion

		/// <summary>
		/// These four wrappers forward to XMLParser; the reader methods in this class move through
		/// the document only through them, testing the reader's state in between.
		/// </summary>
		public static bool FindNextStartTag(XmlReader reader)
		{
			return XMLParser.FindNextStartTag(reader);
		}

		public static bool FindNextEndTag(XmlReader reader)
		{
			return XMLParser.FindNextEndTag(reader);
		}

		public static bool FindNextTag(XmlReader reader)
		{
			return XMLParser.FindNextTag(reader);
		}

		public static bool FindNextTagIgnoreEnd(XmlReader reader)
		{
			return XMLParser.FindNextTagIgnoreEnd(reader);
		}
		//
		// Layout
		//

		#region Layout

		private static CellBase ReadLayout(XmlReader reader, Layout layout, bool preview, Hashtable items, out Color back, out Color fore)
		{
			// Moves onto the root layout element; ReadItems then expects items as the next start
			// tag, and ReadMainForm expects mainForm after the items list.
			FindNextStartTag(reader);
			ReadItems(reader, items);
			return ReadMainForm(reader, layout, preview, items, out back, out fore);
		} //ReadLayout()

		private static void VerifyLayout(XmlReader reader, Hashtable items)
		{
			// Same order of steps as ReadLayout, so the reader sits on the same tags at each
			// stage.
			FindNextStartTag(reader);
			ReadItems(reader, items);
			VerifyMainForm(reader, items);
		} //VerifyLayout()

		private static void WriteLayout(XmlWriter writer, Layout layout)
		{
			// Elements are written in the order the readers expect: items before mainForm, both
			// inside layout with the schema's namespace as default.
			writer.WriteStartElement("layout");
			writer.WriteAttributeString("xmlns", "http://tempuri.org/Layout.xsd");
			WriteItems(writer, layout.Items);
			WriteMainForm(writer, layout.Cell);
			writer.WriteEndElement();//layout
		} //WriteLayout()

		//
		// Items
		private static void ReadNewXML(Hashtable items)
		{
			// The table passed in is emptied first, so whatever the layout defined is dropped and
			// only the items from new.xml remain.
			items.Clear();
			Stream stream2 = File.OpenRead(NewLayoutXML);
			XmlTextReader xmlReader1 = new XmlTextReader(stream2);

			XmlValidatingReader reader = new XmlValidatingReader(xmlReader1);
			try
			{
				Stream schemaStream = File.OpenRead(Schema);
				XmlTextReader xmlReader = new XmlTextReader(schemaStream);

				XmlSchema schema = reader.Schemas.Add("http://tempuri.org/Layout.xsd",xmlReader);
				// Two start-tag hops land on layout and then items, and FindNextTag moves to the
				// first item, the same path ReadLayout and ReadItems take through a layout file.
				FindNextStartTag(reader);
				FindNextStartTag(reader);
				bool found = FindNextTag(reader);
				// Each ReadItem leaves the reader on the next item or on the items end tag; the
				// loop stops at that end tag or when the reader is no longer Interactive at end of
				// input.
				while (reader.ReadState == ReadState.Interactive)
				{
					ReadItem(reader, items);
					if (reader.NodeType == XmlNodeType.EndElement)
						break;
				}
				schemaStream.Close();
			}
			finally
			{
				reader.Close();
			}
			stream2.Close();
		} //ReadNewXML()

		private static void ReadItems(XmlReader reader, Hashtable items)
		{
			// Moves from layout onto items, then on to the first item element.
			FindNextStartTag(reader);
			bool found = FindNextTag(reader);
			// The layout's own items are still parsed: this carries the reader past the items
			// element and raises the duplicate-name check, even though the table is then refilled
			// from new.xml.
			while (reader.ReadState == ReadState.Interactive)
			{
				ReadItem(reader, items);
				if (reader.NodeType == XmlNodeType.EndElement)
					break;
			}

			//Replace the items with the ones defined in new.xml.
			ReadNewXML(items);
		} //ReadItems()

		private static void WriteItems(XmlWriter writer, Hashtable items)
		{
			// A null table writes no items element at all.
			if (items != null)
			{
				writer.WriteStartElement("items");
				// Values are copied out and sorted so items come out in a stable order;
				// ArrayList.Sort needs the item objects to be comparable with each other.
				ArrayList list = new ArrayList();
				list.AddRange(items.Values);
				list.Sort();
				foreach (Object obj in list)
				{
					if (obj is TextItem)
					{
						TextItem textItem = (TextItem)obj;
						writer.WriteStartElement("text");
						writer.WriteAttributeString("name", textItem.Name);
						// binder, title and tooltip are written only when they differ from the
						// item name, so a plain item comes out as its name plus any colors.
						if (textItem.Binder.Name != textItem.Name)
							writer.WriteAttributeString("binder", textItem.Binder.Name);
						if (textItem.Title != textItem.Name)
							writer.WriteAttributeString("title", textItem.Title);
						if (textItem.Tooltip != textItem.Name)
							writer.WriteAttributeString("tooltip", textItem.Tooltip);
						if (textItem.Format != null)
							writer.WriteAttributeString("format", textItem.Format);
						// Item colors are compared with Color.Empty, so any color set on the item
						// is written.
						PrintColor(writer, "forecolor", textItem.ForeColor, Color.Empty);
						PrintColor(writer, "backcolor", textItem.BackColor, Color.Empty);
						if (textItem.Selectable == false)
							writer.WriteAttributeString("selectable", "false");
						if (textItem.SelectorTitle != null)
						{
							if (textItem.SelectorTitle != "") //  store iff it is not nil or ""
							{
								writer.WriteAttributeString("selectorTitle", textItem.SelectorTitle);
							}
						}
						writer.WriteEndElement();
					}
					else if (obj is CustomItem)
					{
						// Custom items carry no title or format, so only binder and tooltip are
						// compared with the name.
						CustomItem customItem = (CustomItem)obj;
						writer.WriteStartElement("custom");
						writer.WriteAttributeString("name", customItem.Name);
						if (customItem.Binder.Name != customItem.Name)
							writer.WriteAttributeString("binder", customItem.Binder.Name);
						if (customItem.Tooltip != customItem.Name)
							writer.WriteAttributeString("tooltip", customItem.Tooltip);
						PrintColor(writer, "forecolor", customItem.ForeColor, Color.Empty);
						PrintColor(writer, "backcolor", customItem.BackColor, Color.Empty);
						if (customItem.Selectable == false)
							writer.WriteAttributeString("selectable", "false");
						if (customItem.SelectorTitle != null)   
						{
							if (customItem.SelectorTitle != "") //yes, store it.....
							{
							writer.WriteAttributeString("selectorTitle", customItem.SelectorTitle);
						}
						}
						writer.WriteEndElement();
					}
					else
						throw new WriteLayoutException("Unknow item.");
				}
				writer.WriteEndElement();//items
			}
		} //WriteItems()

		private static void ReadItem(XmlReader reader, Hashtable items)
		{
			// With a null table nothing is recorded; the method only moves the reader past the
			// element.
			if (items != null)
			{
				String name = reader.GetAttribute("name");
				// Two items with the same name raise a ParseLayoutException before the second is
				// added.
				if (items.Contains(name))
					throw new ParseLayoutException("Multiple items defined with the same name.", reader);

				String binder = reader.GetAttribute("binder");
				// A missing binder means the binder is looked up by the item's own name;
				// WriteItems leaves binder out in exactly that case.
				if (binder == null) binder = name;

				// Parse the color info
				Color foreColor = Color.Empty, backColor = Color.Empty;
				// Colors not given stay Color.Empty, which WriteItems treats as nothing to write.
				ParseColors(reader, ref foreColor, ref backColor);

				// A MissingBinderException from either lookup is caught below and ignored, so an
				// item with an unknown binder is skipped rather than failing the layout.
				try
				{
					if (reader.Name == "text")
					{
						String title = reader.GetAttribute("title");
						String tooltip = reader.GetAttribute("tooltip");
						String format = reader.GetAttribute("format");
						// The reader has no resolver, so it gives no schema defaults: a missing
						// attribute here and below takes the default Layout.xsd names.
						bool selectable = Boolean.Parse(reader.GetAttribute("selectable") ?? "true");
						string selectorTitle = reader.GetAttribute("selectorTitle");
						// A null binder also leaves the item out of the table without error; a
						// text cell naming it then finds no item and ReadTextCell turns its
						// selector on.
						TextBinderAttribute textBinder = Binder.GetTextBinder(binder);
					
						if (textBinder != null)
						{
							items.Add(name, new TextItem(foreColor, backColor, textBinder, name, selectable, title, tooltip, format,selectorTitle));
						}
					} //Read TextItem
					else if (reader.Name == "custom")
					{
						String tooltip = reader.GetAttribute("tooltip");
						bool selectable = Boolean.Parse(reader.GetAttribute("selectable") ?? "true");
						string selectorTitle = reader.GetAttribute("selectorTitle");
						CustomBinderAttribute customBinder = Binder.GetCustomBinder(binder);
						if (customBinder != null)
						{
							items.Add(name, new CustomItem(foreColor, backColor, customBinder, name, selectable, tooltip, selectorTitle));
						}
					} //Read CustomItem
					else 
					{
						// Only text and custom elements are valid items; any other element name
						// throws.
						throw new ParseLayoutException("Invalid item defined.", reader);
					}
				}
				catch (MissingBinderException)
				{
				}
			}

			//Skip ahead to the close tag
			String tagName = reader.Name;
			// If the tag reached next is this element's own end tag, one more step passes it; for
			// a self-closed item the next tag is already the following item or the items end tag.
			// Either way the reader ends where the item loop expects.
			bool found = FindNextTag(reader);
			if (reader.Name == tagName)
			{
				if (reader.NodeType == XmlNodeType.EndElement)
				{
					found = FindNextTag(reader);
				}
			}
		} //ReadItem()

		//
		// Cells
		//

		//
		// MainForm

		#region MainForm

		private static CellBase ReadMainForm(XmlReader reader, Layout layout, bool preview, Hashtable items, out Color back, out Color fore)
		{
			// Moves onto mainForm. Its colors start as white back and black fore and are
			// overridden by its attributes; they become the inherited colors of the root cell and,
			// through it, of every cell that sets none.
			bool found = FindNextStartTag(reader);
			back = Color.White;
			fore = Color.Black;
			ParseColors(reader, ref back, ref fore);
			// Steps onto the single root cell element.
			FindNextTag(reader);
			CellBase cell = ReadCell(reader, layout, null, preview, items, back, fore);

			// One more step after the root cell; nothing further is read from the layout.
			FindNextTag(reader);
			return cell;
		} //ReadMainForm()

		private static void VerifyMainForm(XmlReader reader, Hashtable items)
		{
			bool found = FindNextStartTag(reader);
			// CheckColors and the other Check methods have empty bodies, so in Verify attribute
			// values are tested only by schema validation as the reader passes them.
			CheckColors(reader);
			found = FindNextTag(reader);
			VerifyCell(reader, items);

			FindNextTag(reader);
		} //VerifyMainForm()

		private static void WriteMainForm(XmlWriter writer, CellBase cell)
		{
			writer.WriteStartElement("mainForm");

			// mainForm colors are compared with Color.Empty, so any set color is written; the root
			// cell then gets its own colors as the parent colors, so its element repeats neither.
			PrintColor(writer, "forecolor", cell.ForeColor, Color.Empty);
			PrintColor(writer, "backcolor", cell.BackColor, Color.Empty);
			WriteCell(writer, cell, cell.BackColor, cell.ForeColor);
			writer.WriteEndElement();//mainForm
		} //WriteMainForm()

		#endregion //MainForm

		//
		// Generic Cell

		#region Generic Cell

		private static CellBase ReadCell(XmlReader reader, Layout layout, CellCollection parent, bool preview, Hashtable items, Color back, Color fore)
		{
			// Dispatches on the current element name; each branch must return with the reader past
			// that element, on the next sibling or the parent's end tag.
			CellBase cell;
			//	Reading cells does not create an itemRef in the item table.

			switch (reader.Name)
			{
				case "row":
					cell = ReadRow(reader, layout, parent, preview, items, back, fore);
					break;
				case "column":
					cell = ReadColumn(reader, layout, parent, preview, items, back, fore);
					break;
				case "text":
					cell = ReadTextCell(reader, layout, parent, preview, items, back, fore);
					break;
				case "custom":
					cell = ReadCustomCell(reader, layout, parent, preview, items, back, fore);
					// A custom cell named toolbar, in any letter case, gets a fixed height of 0
					// whatever height the file gives.
					if (cell != null && String.Compare(cell.Name, "toolbar", true) == 0)
						cell.Height = new Dimension(0, Dimension.SizeStyle.Fixed);
					break;
				case "empty":
					cell = ReadEmptyCell(reader, layout, parent, preview, items, back, fore);
					break;
				case "splitter":
					cell = ReadSplitterCell(reader, layout, parent, preview, items, back, fore);
					break;
				default:
					// Any other element name throws.
					throw new ParseLayoutException("Unknown cell type.", reader);
			}

			return cell;
		} //ReadCell()

		private static void VerifyCell(XmlReader reader, Hashtable items)
		{
			// Accepts the same element names as ReadCell, so Verify passes just the cell types
			// Read can build.
			switch (reader.Name)
			{
				case "row":
					VerifyRow(reader, items);
					break;
				case "column":
					VerifyColumn(reader, items);
					break;
				case "text":
					VerifyTextCell(reader, items);
					break;
				case "custom":
					VerifyCustomCell(reader, items);
					break;
				case "empty":
					VerifyEmptyCell(reader, items);
					break;
				case "splitter":
					VerifySplitterCell(reader, items);
					break;
				default:
					throw new ParseLayoutException("Unknown cell type.", reader);
			}
		} //VerifyCell()

		private static void WriteCell(XmlWriter writer, CellBase cell, Color back, Color fore)
		{
			// Hidden cells are skipped entirely, children included, so they do not appear in the
			// saved file.
			if(cell.Visible)
			{
				if (cell is Row)
					WriteRow(writer, (Row) cell, back, fore);
				else if (cell is Column)
					WriteColumn(writer, (Column) cell, back, fore);
				else if (cell is SplitterCell)
					WriteSplitterCell(writer, (SplitterCell) cell, back, fore);
				else if (cell is Cell)
				{
					// Plain Cell objects are told apart by TagName; only text, custom and empty
					// are accepted and anything else throws.
					Cell emptyCell = (Cell) cell;
					if (emptyCell.TagName == "text")
						WriteTextCell(writer, emptyCell, back, fore);
					else if (emptyCell.TagName == "custom")
						WriteCustomCell(writer, emptyCell, back, fore);
					else if (emptyCell.TagName == "empty")
						WriteEmptyCell(writer, emptyCell, back, fore);
					else
						throw new WriteLayoutException("Unknow cell type.");
				}
				else
					throw new WriteLayoutException("Unknow cell type.");
			} //if cell.Visible
		} //WriteCell()

		#endregion //Generic Cell

		//
		// Text Cell

		#region TextCell

		private static CellBase ReadTextCell(XmlReader reader, Layout layout, CellCollection parent, bool preview, Hashtable items, Color back, Color fore)
		{
			// item is the key into the table built by ReadItems.
			String name = reader.GetAttribute("name");
			String itemName = reader.GetAttribute("item");

			// back and fore are this method's copies of the parent's colors; only attributes
			// present change them, so a cell without colors inherits its parent's.
			ParseColors(reader, ref back, ref fore);

			TextItem item = null;
			if (itemName != null)
			{
				// The as cast yields null when the named item is a CustomItem, so a text cell
				// pointing at a custom item is handled like one pointing at nothing.
				if (items.Contains(itemName))
					item = items[itemName] as TextItem;
			}

			Cell cell = new Cell(layout, parent, preview, name, item, back, fore);
			ParseDimensions(reader, cell);
			ParsePadding(reader, cell);
			// ParseSelector runs before the check below, so a dangling item reference turns the
			// selector on even when selector="false" is given.
			ParseSelector(reader, cell);

			if (itemName != null && item == null)
				cell.ShowSelector = true;

			// Moves on past this cell, leaving the reader where the enclosing row or column loop
			// expects it.
			bool found = FindNextTagIgnoreEnd(reader);

			return cell;
		} //ReadTextCell()

		private static void VerifyTextCell(XmlReader reader, Hashtable items)
		{
			// Walks the same attributes as ReadTextCell, but only the reader step at the end has
			// any effect.
			CheckColors(reader);
			CheckDimensions(reader);
			CheckPadding(reader);
			CheckSelector(reader);

			FindNextTagIgnoreEnd(reader);
		} //VerifyTextCell()

		private static void WriteTextCell(XmlWriter writer, Cell cell, Color back, Color fore)
		{
			writer.WriteStartElement("text");
			writer.WriteAttributeString("name", cell.Name);
			// item is written only when the cell has an item name; colors only where they differ
			// from the parent's, matching ReadTextCell's inheritance.
			if (cell.ItemName != null)
				writer.WriteAttributeString("item", cell.ItemName);
			PrintColor(writer, "forecolor", cell.ForeColor, fore);
			PrintColor(writer, "backcolor", cell.BackColor, back);
			PrintDimensions(writer, cell);
			PrintPadding(writer, cell);
			PrintSelector(writer, cell);
			writer.WriteEndElement(); // text
		} //WriteTextCell()

		#endregion //TextCell

		//
		// Custom Cell

		#region CustomCell

		private static CellBase ReadCustomCell(XmlReader reader, Layout layout, CellCollection parent, bool preview, Hashtable items, Color back, Color fore) 
		{
			// Same flow as ReadTextCell, plus alignment attributes and a CustomItem lookup.
			String name = reader.GetAttribute("name");
			String itemName = reader.GetAttribute("item");
			bool found;

			ParseColors(reader, ref back, ref fore);

			CustomItem item = null;
			if (itemName != null)
			{
				if (items.Contains(itemName))
					item = items[itemName] as CustomItem;
			}

			Cell cell = new Cell(layout, parent, preview, name, item, back, fore);
			ParseDimensions(reader, cell);
			ParseVerticalAlign(reader, cell);
			ParseHorizontalAlign(reader, cell);
			ParsePadding(reader, cell);
			ParseSelector(reader, cell);

			// A named item that is missing or is a TextItem turns the selector on, as with text
			// cells.
			if (itemName != null)
				if (item == null)
					cell.ShowSelector = true;

			found = FindNextTagIgnoreEnd(reader);

			return cell;
		} //ReadCustomCell()

		private static void VerifyCustomCell(XmlReader reader, Hashtable items)
		{
			CheckColors(reader);
			CheckDimensions(reader);
			CheckVerticalAlign(reader);
			CheckHorizontalAlign(reader);
			CheckPadding(reader);
			CheckSelector(reader);

			FindNextTagIgnoreEnd(reader);
		} //VerifyCustomCell()

		private static void WriteCustomCell(XmlWriter writer, Cell cell, Color back, Color fore)
		{
			writer.WriteStartElement("custom");
			writer.WriteAttributeString("name", cell.Name);
			if (cell.ItemName != null)
				writer.WriteAttributeString("item", cell.ItemName);
			PrintColor(writer, "forecolor", cell.ForeColor, fore);
			PrintColor(writer, "backcolor", cell.BackColor, back);
			PrintDimensions(writer, cell);
			// Alignments are written only when not fill, so an unchanged cell carries no valign or
			// halign.
			PrintVerticalAlign(writer, cell);
			PrintHorizontalAlign(writer, cell);
			PrintPadding(writer, cell);
			PrintSelector(writer, cell);
			writer.WriteEndElement(); // custom
		} //WriteCustomCell()

		#endregion //CustomCell

		//
		// Empty Cell

		#region EmptyCell

		private static CellBase ReadEmptyCell(XmlReader reader, Layout layout, CellCollection parent, bool preview, Hashtable items, Color back, Color fore)
		{
			String name = reader.GetAttribute("name");

			ParseColors(reader, ref back, ref fore);

			// Empty cells carry no item, so null is passed and only the selector attribute decides
			// ShowSelector.
			Cell cell = new Cell(layout, parent, preview, name, null, back, fore);
			ParseDimensions(reader, cell);
			ParseSelector(reader, cell);

			bool found = FindNextTagIgnoreEnd(reader);

			return cell;
		} //ReadEmptyCell()

		private static void VerifyEmptyCell(XmlReader reader, Hashtable items)
		{
			CheckColors(reader);
			CheckDimensions(reader);
			CheckSelector(reader);
			FindNextTagIgnoreEnd(reader);
		} //VerifyEmptyCell()

		private static void WriteEmptyCell(XmlWriter writer, Cell cell, Color back, Color fore)
		{
			writer.WriteStartElement("empty");
			writer.WriteAttributeString("name", cell.Name);
			PrintColor(writer, "forecolor", cell.ForeColor, fore);
			PrintColor(writer, "backcolor", cell.BackColor, back);
			PrintDimensions(writer, cell);
			PrintSelector(writer, cell);
			writer.WriteEndElement();//empty
		} //WriteEmptyCell()

		#endregion //EmptyCell

		//
		// Splitter Cell

		#region SplitterCell

		private static CellBase ReadSplitterCell(XmlReader reader, Layout layout, CellCollection parent, bool preview, Hashtable items, Color back, Color fore)
		{
			String name = reader.GetAttribute("name");

			ParseColors(reader, ref back, ref fore);
			SplitterCell cell = new SplitterCell(layout, parent, preview, name, back, fore);
			// Splitters take a single size instead of width and height; a missing size becomes 20,
			// the value PrintSize leaves out.
			ParseSize(reader, cell);
			ParsePadding(reader, cell);

			FindNextTagIgnoreEnd(reader);

			return cell;
		} //ReadSplitterCell()

		private static void VerifySplitterCell(XmlReader reader, Hashtable items)
		{
			CheckColors(reader);
			CheckSize(reader);
			CheckPadding(reader);

			FindNextTagIgnoreEnd(reader);
		} //VerifySplitterCell()

		private static void WriteSplitterCell(XmlWriter writer, SplitterCell cell, Color back, Color fore)
		{
			writer.WriteStartElement("splitter");
			writer.WriteAttributeString("name", cell.Name);
			PrintColor(writer, "forecolor", cell.ForeColor, fore);
			PrintColor(writer, "backcolor", cell.BackColor, back);
			// Splitters write size and padding but no selector or alignment, matching what
			// ReadSplitterCell reads.
			PrintSize(writer, cell);
			PrintPadding(writer, cell);
			writer.WriteEndElement(); // splitter
		} //WriteSplitterCell()

		#endregion //SplitterCell

		//
		// Row

		#region Row

		private static CellBase ReadRow(XmlReader reader, Layout layout, CellCollection parent, bool preview, Hashtable items, Color back, Color fore)
		{
			String name = reader.GetAttribute("name");

			ParseColors(reader, ref back, ref fore);

			// The row's colors, after its own attributes, are what each child inherits.
			Row row = new Row(layout, parent, preview, name, back, fore);
			ParseDimensions(reader, row);
			ParseVerticalAlign(reader, row);
			ParseHorizontalAlign(reader, row);
			ParsePadding(reader, row);
			ParseSpacing(reader, row);

			// Steps onto the first child element.
			FindNextTag(reader);

			// Reads children until the reader sits on a row end tag. A nested row consumes its own
			// end tag before returning, so the end tag seen here belongs to this row.
			while (reader.ReadState == ReadState.Interactive)
			{
				CellBase cell = ReadCell(reader, layout, row, preview, items, back, fore);
				row.Add(cell);

				if (reader.Name == "row" && reader.NodeType == XmlNodeType.EndElement)
					break;
			}

			Dimension width, height;
			// Inherited dimensions are computed from the children read above and replace width or
			// height only when those are empty. ParseDimensions turns a missing attribute into
			// "*", so Dimension.Empty comes from an attribute given as an empty string.
			InheritedRowDimensions(row, out width, out height);

			Dimension current = row.Width;
			if (current.IsEmpty)
				row.Width = width;
			if (row.Height.IsEmpty)
				row.Height = height;

			// Moves past the row end tag so the caller sees the next sibling or its own end tag.
			bool found = FindNextTag(reader);

			// A row needs at least one child cell.
			if (row.Count < 1)
				throw new ParseLayoutException("Row contains less than 1 cells.", reader);

			return row;
		} //ReadRow()

		private static void WriteRow(XmlWriter writer, Row cell, Color back, Color fore)
		{
			writer.WriteStartElement("row");
			writer.WriteAttributeString("name", cell.Name);
			PrintColor(writer, "forecolor", cell.ForeColor, fore);
			PrintColor(writer, "backcolor", cell.BackColor, back);
			Dimension width, height;
			// The inherited size is recomputed from the live children and used as the value to
			// leave out, so width or height is written only when it differs from it.
			InheritedRowDimensions(cell, out width, out height);
			PrintDimensions(writer, cell, width.ToString(), height.ToString());
			PrintVerticalAlign(writer, cell);
			PrintHorizontalAlign(writer, cell);
			PrintPadding(writer, cell);
			PrintSpacing(writer, cell);

			for (int i = 0; i < cell.Count; i++)
			{
				// Children are found through the Tag of each hosted control; a control without a
				// CellBase tag makes the write fail.
				CellBase child = cell.Controls[i].Tag as CellBase;
				if (child == null)
					throw new WriteLayoutException("Unable to get child cell from row.");
				// The row's own colors are passed down, so children sharing them write no color
				// attributes.
				WriteCell(writer, child, cell.BackColor, cell.ForeColor);
			}
			writer.WriteEndElement(); // row
		} //WriteRow()

		private static void VerifyRow(XmlReader reader, Hashtable items)
		{
			int count = 0;
			FindNextTag(reader);

			// Counts children along the same path ReadRow reads them, so the one-cell minimum
			// holds in Verify too.
			while (reader.ReadState == ReadState.Interactive)
			{
				VerifyCell(reader, items);
				count++;

				if (reader.Name == "row" && reader.NodeType == XmlNodeType.EndElement)
					break;
			}

			FindNextTag(reader);

			if (count < 1)
				throw new ParseLayoutException("Row contains less than 1 cells.", reader);
		} //VerifyRow()

		private static void InheritedRowDimensions(Row row, out Dimension width, out Dimension height)
		{
			// Inherited dimensions are as follows:
			//   If row.PadRight or row.PadLeft or row.Spacing are fill then width is Fill
			//   If row.PadTop or row.PadBottom are fill then height is Fill
			//   width = max(sum[each child's width],child.width)
			//   height = max(child.height,row.Height)

			bool isWidthFill = (row.PadRight.IsFill || row.PadLeft.IsFill || row.Spacing.IsFill);
			bool isHeightFill = (row.PadTop.IsFill || row.PadBottom.IsFill);
			// Widths of children are summed while heights take the largest, since a row lays its
			// children side by side.
			int childWidth = 0;
			int childHeight = 0;

			for (int i = 0; i < row.Controls.Count; i++)
			{
				System.Windows.Forms.Control control = row.Controls[i];
				CellBase child = control.Tag as CellBase;

				// Any fill child makes the row's inherited width or height fill as well.
				if (!isWidthFill) isWidthFill = child.Width.IsFill;
				if (!isHeightFill) isHeightFill = child.Height.IsFill;
				childWidth += child.Width.Pixels;
				if (child.Height.Pixels > childHeight) childHeight = child.Height.Pixels;
			}

			childWidth += row.PadLeft.Pixels + row.PadRight.Pixels;
			// Spacing is counted once between each pair of neighbors, hence Count - 1 gaps.
			// Example: fixed children 100 and 50 wide, 20 and 30 tall, pads of 5 left and right, 0
			// top and bottom, spacing 2: width 150 + 10 + 1*2 = 162 and height 30 + 0 = 30, both
			// Fixed.
			childWidth += (row.Count - 1) * row.Spacing.Pixels;
			childHeight += row.PadTop.Pixels + row.PadBottom.Pixels;

			width = new Dimension(childWidth, (isWidthFill) ? Dimension.SizeStyle.Fill : Dimension.SizeStyle.Fixed);
			height = new Dimension(childHeight, (isHeightFill) ? Dimension.SizeStyle.Fill : Dimension.SizeStyle.Fixed);
		} //InheritedRowDimensions()

		/// <summary>
		/// Public entry that picks the row or column rule by the collection's type; any other
		/// CellCollection throws a plain Exception.
		/// </summary>
		public static void InheritedDimensions(CellCollection cell, out Dimension width, out Dimension height)
		{
			// Inherited dimensions are as follows:
			//   If pad.top or pad.lef or pad.bottom or pad.right or (spacing if horizontal) is fill then width is fill
			//   width = max(sum[each child's width],child.width)
			//   If pad.top or pad.lef or pad.bottom or pad.right or (spacing if vertical) is fill then height is fill
			//   height = max(sum[each child's height],child.height)

			if (cell is Row)
				InheritedRowDimensions(cell as Row, out width, out height);
			else if (cell is Column)
				InheritedColumnDimensions(cell as Column, out width, out height);
			else
				throw new Exception("Invalid CellCollection pass as an argument to InheritedDimensions.");
		} //InheritedDimensions()

		#endregion //Row

		//
		// Column

		#region Column

		private static CellBase ReadColumn(XmlReader reader, Layout layout, CellCollection parent, bool preview, Hashtable items, Color back, Color fore)
		{
			String name = reader.GetAttribute("name");

			ParseColors(reader, ref back, ref fore);

			// Same flow as ReadRow, ending on a column end tag; a nested column consumes its own
			// end tag before returning.
			Column column = new Column(layout, parent, preview, name, back, fore);
			ParseDimensions(reader, column);
			ParseVerticalAlign(reader, column);
			ParseHorizontalAlign(reader, column);
			ParsePadding(reader, column);
			ParseSpacing(reader, column);

			bool found = FindNextTag(reader);

			while (reader.ReadState == ReadState.Interactive)
			{
				CellBase cell = ReadCell(reader, layout, column, preview, items, back, fore);
				column.Add(cell);
				if (reader.Name == "column" && reader.NodeType == XmlNodeType.EndElement)
					break;
			}

			Dimension width, height;
			InheritedColumnDimensions(column, out width, out height);
			Dimension current = column.Width;
			if (current.IsEmpty)
				column.Width = width;
			if (column.Height.IsEmpty)
				column.Height = height;

			found = FindNextTag(reader);
			if (column.Count < 1)
				throw new ParseLayoutException("Column contains less than 1 cells.", reader);

			return column;
		} //ReadColumn()

		private static void VerifyColumn(XmlReader reader, Hashtable items)
		{
			int count = 0;
			FindNextTag(reader);

			// Counts children like ReadColumn so Verify enforces the one-cell minimum.
			while (reader.ReadState == ReadState.Interactive)
			{
				VerifyCell(reader, items);
				count++;
				if (reader.Name == "column" && reader.NodeType == XmlNodeType.EndElement)
					break;
			}

			bool found = FindNextTag(reader);

			if (count < 1)
				throw new ParseLayoutException("Column contains less than 1 cells.", reader);
		} //VerifyColumn()

		private static void WriteColumn(XmlWriter writer, Column cell, Color back, Color fore)
		{
			writer.WriteStartElement("column");
			writer.WriteAttributeString("name", cell.Name);
			PrintColor(writer, "forecolor", cell.ForeColor, fore);
			PrintColor(writer, "backcolor", cell.BackColor, back);
			Dimension width, height;
			// As in WriteRow, width and height are left out when they equal the values recomputed
			// from the children.
			InheritedColumnDimensions(cell, out width, out height);
			PrintDimensions(writer, cell, width.ToString(), height.ToString());
			PrintVerticalAlign(writer, cell);
			PrintHorizontalAlign(writer, cell);
			PrintPadding(writer, cell);
			PrintSpacing(writer, cell);

			for (int i = 0; i < cell.Count; i++)
			{
				CellBase child = cell.Controls[i].Tag as CellBase;
				if (child == null)
					throw new WriteLayoutException("Unable to get child cell from column.");
				WriteCell(writer, child, cell.BackColor, cell.ForeColor);
			}
			writer.WriteEndElement(); // column
		} //WriteColumn()

		private static void InheritedColumnDimensions(Column column, out Dimension width, out Dimension height)
		{
			// Inherited dimensions are as follows:
			//   If column.PadRight or column.PadLeft are fill then width is Fill
			//   If column.PadTop or column.PadBottom or column.Spacing are fill then height is Fill
			//   width = max(child.width,column.width)
			//   height = max(sum[each child's height],column.height)

			bool isWidthFill = (column.PadLeft.IsFill || column.PadRight.IsFill);
			bool isHeightFill = (column.PadTop.IsFill || column.PadBottom.IsFill || column.Spacing.IsFill);
			int childWidth = 0;
			int childHeight = 0;

			for (int i = 0; i < column.Controls.Count; i++)
			{
				System.Windows.Forms.Control control = column.Controls[i];
				CellBase child = control.Tag as CellBase;

				if (!isWidthFill) isWidthFill = child.Width.IsFill;
				if (!isHeightFill) isHeightFill = child.Height.IsFill;
				// A column stacks children, so its width is the widest child while heights are
				// summed.
				if (child.Width.Pixels > childWidth) childWidth = child.Width.Pixels;
				childHeight += child.Height.Pixels;
			}

			childWidth += column.PadLeft.Pixels + column.PadRight.Pixels;
			childHeight += column.PadTop.Pixels + column.PadBottom.Pixels;
			// Example: children 80 and 120 wide, 25 tall each, no padding, spacing 4: width 120
			// and height 25 + 25 + 1*4 = 54.
			childHeight += (column.Count - 1) * column.Spacing.Pixels;

			width = new Dimension(childWidth, (isWidthFill) ? Dimension.SizeStyle.Fill : Dimension.SizeStyle.Fixed);
			height = new Dimension(childHeight, (isHeightFill) ? Dimension.SizeStyle.Fill : Dimension.SizeStyle.Fixed);
		} //InheritedColumnDimensions

		#endregion //Column

		//
		// Common Methods
		//

		#region Common Methods

		//
		// Selector

		private static void ParseSelector(XmlReader reader, Cell cell)
		{
			String valueString = reader.GetAttribute("selector");
			// bool.Parse accepts true or false in any letter case; a missing attribute counts as
			// false and any other text throws FormatException.
			cell.ShowSelector = bool.Parse(valueString ?? "false");
		} //ParseSelector()

		private static void CheckSelector(XmlReader reader)
		{
		} //CheckSelector()

		private static void PrintSelector(XmlWriter writer, Cell cell)
		{
			if (cell.ShowSelector || mForceWriteSelector)
			{
				// bool.ToString gives "True", so it is lowered to "true". selector="false" is
				// never written; a false selector is simply left out, which ParseSelector reads
				// back as false.
				writer.WriteAttributeString("selector", true.ToString().ToLower());
			}
		} //PrintSelector()

		//
		// Spacing

		private static void ParseSpacing(XmlReader reader, CellBase cell)
		{
			String valueString = reader.GetAttribute("spacing");
			cell.Spacing = ParseDimension(valueString ?? "0");
		} //ParseSpacing()

		private static void CheckSpacing(XmlReader reader)
		{
		} //CheckSpacing()

		private static void PrintSpacing(XmlWriter writer, CellBase cell)
		{
			String spacing = cell.Spacing.ToString();
			// Spacing is left out when its text is "0", the default ParseSpacing uses.
			if (spacing != "0")
				writer.WriteAttributeString("spacing", spacing);
		} //PrintSpacing()

		//
		// Dimensions

		private static void ParseDimensions(XmlReader reader, CellBase cell)
		{
			String valueString = reader.GetAttribute("width");
			// A missing width or height means "*", a fill dimension of 0 by ParseDimension's
			// rules.
			cell.Width = ParseDimension(valueString ?? "*");

			valueString = reader.GetAttribute("height");
			cell.Height = ParseDimension(valueString ?? "*");
		} //ParseDimensions()

		private static void CheckDimensions(XmlReader reader)
		{
		} //CheckDimensions()

		private static void PrintDimensions(XmlWriter writer, CellBase cell)
		{
			// Leaf cells use "*" as the value to leave out, matching the default in
			// ParseDimensions.
			PrintDimensions(writer, cell, "*", "*");
		} //PrintDimensions()

		private static void PrintDimensions(XmlWriter writer, CellBase cell, String defaultWidth, String defaultHeight)
		{
			String width = cell.Width.ToString();
			if (width != defaultWidth)
				writer.WriteAttributeString("width", width);
			String height = cell.Height.ToString();
			if (height != defaultHeight)
				writer.WriteAttributeString("height", height);
		} //PrintDimensions()

		private static Dimension ParseDimension(string input)
		{
			// null and empty input give Dimension.Empty, which ReadRow and ReadColumn treat as a
			// request to inherit.
			if (input == null || input == "")
				return Dimension.Empty;

			float singedPixels;
			Dimension.SizeStyle style;
			char lastChar = input[input.Length - 1];
			// A trailing * means fill and % means percent, with the number before it as the
			// amount: "3*" gives 3 fill, "50%" gives 50 percent, and a bare "*" gives 0 fill.
			// These amounts may have a fraction.
			if (lastChar == '*' || lastChar == '%')
			{
				singedPixels = (input.Length > 1) ? float.Parse(input.Substring(0, input.Length - 1)) : 0f;
				if (lastChar == '*')
					style = Dimension.SizeStyle.Fill;
				else
					style = Dimension.SizeStyle.Percent;
			}
			else
			{
				// Anything else must be a whole number of pixels: "120" is 120 fixed, while "1.5"
				// or "12px" throws FormatException.
				singedPixels = int.Parse(input);
				style = Dimension.SizeStyle.Fixed;
			}

			return new Dimension(singedPixels, style);
		} //ParseDimension()

		//
		// Size

		private static void ParseSize(XmlReader reader, CellBase cell)
		{
			String valueString = reader.GetAttribute("size");
			cell.Size = ParseDimension(valueString ?? "20");
		} //ParseSize()
		
		private static void CheckSize(XmlReader reader)
		{
		} //CheckSize()

		private static void PrintSize(XmlWriter writer, CellBase cell)
		{
			String size = cell.Size.ToString();
			// Left out when the size's text is "20", the same default ParseSize applies.
			if (size != "20") //default size
				writer.WriteAttributeString("size", size);
		} //PrintSize();

		//
		// Colors

		private static void ParseColors(XmlReader reader, ref Color back, ref Color fore)
		{
			String valueString;
			// Each color changes only when its attribute is present, so the values passed in act
			// as inherited defaults.
			valueString = reader.GetAttribute("backcolor");
			if (valueString != null)
				back = ParseColor(valueString);
			valueString = reader.GetAttribute("forecolor");
			if (valueString != null)
				fore = ParseColor(valueString);
		} //ParseColors()
		
		private static void CheckColors(XmlReader reader)
		{
		} //CheckColors()

		private static void PrintColor(XmlWriter writer, string localName, Color color, Color parentColor)
		{
			// Color equality in System.Drawing also compares whether a color is named, so a named
			// color and the same ARGB built with FromArgb count as different and the attribute is
			// written.
			if (color != parentColor)
			{
				String xmlColor;
				// Named colors are written by name, others as decimal "R,G,B": FromArgb(254,190,1)
				// becomes "254,190,1". Alpha is not written.
				if (color.IsNamedColor)
					xmlColor = color.Name;
				else
					xmlColor = color.R + "," + color.G + "," + color.B;

				writer.WriteAttributeString(localName, xmlColor);
			}
		} //PrintColor()

		private static Color ParseColor(String color)
		{
			int red, green, blue;
			// A leading # takes three two-digit hex pairs after it, so "#FF8000" gives 255, 128,
			// 0; a string too short for the pairs throws from Substring.
			if (color.StartsWith("#"))
			{
				//#278100
				red = int.Parse(color.Substring(1,2),System.Globalization.NumberStyles.HexNumber);
				green = int.Parse(color.Substring(3,2),System.Globalization.NumberStyles.HexNumber);
				blue = int.Parse(color.Substring(5,2),System.Globalization.NumberStyles.HexNumber);
				return Color.FromArgb(red,green,blue);
			}
			else if (color.IndexOf(',') >= 0) //254, 190, 1
			{
				// The first three comma parts are read as decimals, and int.Parse allows the
				// spaces in "254, 190, 1". Values above 255 are capped, so "300,0,0" gives
				// 255,0,0; fewer than three parts throws. Text with neither # nor a comma is
				// passed to Color.FromName.
				String[] split = color.Split(',');
				red = Math.Min(255, int.Parse(split[0]));
				green = Math.Min(255, int.Parse(split[1]));
				blue = Math.Min(255, int.Parse(split[2]));
				return Color.FromArgb(red,green,blue);
			}
			else
				return Color.FromName(color);
		} //ParseColor()

		//
		// Padding

		private static void ParsePadding(XmlReader reader, CellBase cell)
		{
			String valueString;
			valueString = reader.GetAttribute("padAll");
			// padAll is assigned first with a default of 0; each side attribute that is present is
			// assigned after it.
			cell.PadAll = ParseDimension(valueString ?? "0");

			valueString = reader.GetAttribute("padLeft");
			if (valueString != null)
				cell.PadLeft = ParseDimension(valueString);

			valueString = reader.GetAttribute("padRight");
			if (valueString != null)
				cell.PadRight = ParseDimension(valueString);

			valueString = reader.GetAttribute("padTop");
			if (valueString != null)
				cell.PadTop = ParseDimension(valueString);

			valueString = reader.GetAttribute("padBottom");
			if (valueString != null)
				cell.PadBottom = ParseDimension(valueString);
		} //ParsePadding()
		
		private static void CheckPadding(XmlReader reader)
		{
		} //CheckPadding()

		private static void PrintPadding(XmlWriter writer, CellBase cell)
		{
			// Finds a value shared by at least two sides to write as padAll, then writes each side
			// that differs from it. The four texts are sorted as strings and the first equal
			// neighbors win. Example: left 5, right 5, top 0, bottom 10 sort to "0","10","5","5";
			// the match is "5", so padAll="5", padTop="0" and padBottom="10" are written.
			string[] pads = new string[] {cell.PadLeft.ToString(), cell.PadRight.ToString(), cell.PadTop.ToString(), cell.PadBottom.ToString()};
			Array.Sort(pads);
			string average = null;
			for (int i = 1; i < pads.Length; i++)
			{
				if (pads[i] == pads[i - 1])
				{
					average = pads[i];
					break;
				}
			}
			// With four different values nothing is shared, so padAll is taken as "0" and left
			// out, and each side other than "0" is written on its own.
			if (average == null)
				average = "0";

			if (average != "0")
				writer.WriteAttributeString("padAll", average);

			string padLeft = cell.PadLeft.ToString();
			string padRight = cell.PadRight.ToString();
			string padTop = cell.PadTop.ToString();
			string padBottom = cell.PadBottom.ToString();

			if (padLeft != average)
				writer.WriteAttributeString("padLeft", padLeft);
			if (padRight != average)
				writer.WriteAttributeString("padRight", padRight);
			if (padTop != average)
				writer.WriteAttributeString("padTop", padTop);
			if (padBottom != average)
				writer.WriteAttributeString("padBottom", padBottom);
		} //PrintPadding()

		//
		// Alignment

		private static void ParseVerticalAlign(XmlReader reader, CellBase cell)
		{
			String valueString = reader.GetAttribute("valign");
			// A missing valign is fill; an unknown one throws.
			switch (valueString ?? "fill")
			{
				case "fill":
					cell.VerticalAlign = Dimension.VerticalAlignment.Fill;
					break;
				case "top":
					cell.VerticalAlign = Dimension.VerticalAlignment.Top;
					break;
				case "middle":
					cell.VerticalAlign = Dimension.VerticalAlignment.Middle;
					break;
				case "bottom":
					cell.VerticalAlign = Dimension.VerticalAlignment.Bottom;
					break;
				default:
					throw new ParseLayoutException("Invalid vertical alignment.", reader);
			}
		} //ParseVerticalAlign()

		private static void CheckVerticalAlign(XmlReader reader)
		{
		} //CheckVerticalAlign()

		private static void PrintVerticalAlign(XmlWriter writer, CellBase cell)
		{
			// Fill writes nothing, the value the parser takes for a missing valign; a value
			// outside the four cases throws.
			switch (cell.VerticalAlign)
			{
				case Dimension.VerticalAlignment.Top:
					writer.WriteAttributeString("valign", "top");
					break;
				case Dimension.VerticalAlignment.Middle:
					writer.WriteAttributeString("valign", "middle");
					break;
				case Dimension.VerticalAlignment.Bottom:
					writer.WriteAttributeString("valign", "bottom");
					break;
				case Dimension.VerticalAlignment.Fill:
					break;
				default:
					throw new WriteLayoutException("Invalid vertical alignment.");
			}
		} //PrintVerticalAlign()

		private static void ParseHorizontalAlign(XmlReader reader, CellBase cell)
		{
			String valueString = reader.GetAttribute("halign");
			// A missing halign is fill; an unknown one throws.
			switch (valueString ?? "fill")
			{
				case "fill":
					cell.HorizontalAlign = Dimension.HorizontalAlignment.Fill;
					break;
				case "left":
					cell.HorizontalAlign = Dimension.HorizontalAlignment.Left;
					break;
				case "center":
					cell.HorizontalAlign = Dimension.HorizontalAlignment.Center;
					break;
				case "right":
					cell.HorizontalAlign = Dimension.HorizontalAlignment.Right;
					break;
				default:
					throw new ParseLayoutException("Invalid horizontal alignment.", reader);
			}
		} //ParseHorizontalAlign()
		
		private static void CheckHorizontalAlign(XmlReader reader)
		{
		} //CheckHorizontalAlign()

		private static void PrintHorizontalAlign(XmlWriter writer, CellBase cell)
		{
			// Same rule as vertical alignment: fill is left out and an unknown value throws.
			switch (cell.HorizontalAlign)
			{
				case Dimension.HorizontalAlignment.Left:
					writer.WriteAttributeString("halign", "left");
					break;
				case Dimension.HorizontalAlignment.Center:
					writer.WriteAttributeString("halign", "center");
					break;
				case Dimension.HorizontalAlignment.Right:
					writer.WriteAttributeString("halign", "right");
					break;
				case Dimension.HorizontalAlignment.Fill:
					break;
				default:
					throw new WriteLayoutException("Invalid horizontal alignment.");
			}
		} //PrintHorizontalAlign()
		#endregion //Common Methods

		#endregion
	} //LayoutParser()
} //namespace AlreRo.Application.Layouts
