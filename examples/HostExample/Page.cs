/*
 * Builds a client-side field from an XML page document and attaches a FetchInventoryLocations
 * add-in to it. The add-in is then driven by raising the field's events. The constructor reads the
 * root's attributes into a connection and collection. It reads the field element's property and
 * row children into either a table cell or a property-list cell, chosen by the kind attribute, so
 * exactly one of table and propertyList is set. AddRow, AddProperty and Show change the content
 * and raise the matching events. Configure writes the add-in's configuration back into the same
 * document, and FixedValues reports the resulting fixed values as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENMarket.InventoryIntegration;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;

namespace HostExample
{
    /// <summary>
    /// Does the notebook client's part for the one field of a page file: builds the field, loads
    /// FetchInventoryLocations onto it and raises its events.
    /// </summary>
    public class Page
    {
        /// <summary>
        /// Kept so Configure can write the add-in's element into the same document that Program
        /// later saves.
        /// </summary>
        private readonly XmlDocument doc;
        private readonly SectionCell cell;
        /// <summary>
        /// Only one of table and propertyList is non-null, and the methods below branch on which;
        /// AddRow needs the table kind.
        /// </summary>
        private readonly TableSectionCell table;
        private readonly PropertyListCell propertyList;

        public Page(XmlDocument doc)
        {
            this.doc = doc;
            XmlElement page = doc.DocumentElement;
            XmlElement fieldNode = (XmlElement)page.SelectSingleNode("field");
            // The root's userKey becomes the logged-in user and its ticket the session tag;
            // editable below is true only for the exact text "true".
            ENCConnection connection = new ENCConnection { LoggedInUserKey = page.GetAttribute("userKey") };
            connection.Session.Tag = page.GetAttribute("ticket");
            ENCollection collection = new ENCollection
            {
                Connection = connection,
                OwnerKey = page.GetAttribute("ownerKey"),
                IsEditable = page.GetAttribute("editable") == "true"
            };
            // Without annotationLevel the collection's State stays null; with it, Enum.Parse
            // matches the enum names case-sensitively and throws on any other text.
            if (page.HasAttribute("annotationLevel"))
                collection.State = new CollectionState { ExistingAnnotationLevel = (AnnotationLevel)Enum.Parse(typeof(AnnotationLevel), page.GetAttribute("annotationLevel")) };

            // The section cell links the field to the collection through its SectionSet, and is
            // passed as the SectionCell of every event raised here.
            this.Field = new ENCField { Name = fieldNode.GetAttribute("name") };
            this.cell = new SectionCell { Field = this.Field, SectionSet = new SectionSet { Collection = collection } };
            // Any other kind, including a missing attribute, gives a property list.
            if (fieldNode.GetAttribute("kind") == "table")
            {
                // Field.Tag and cell.Tag always hold matching types, and AddProperty casts
                // Field.Tag back to the one its branch expects.
                this.Field.Tag = new TableField();
                this.cell.Tag = this.table = new TableSectionCell();
            }
            else
            {
                this.Field.Tag = new PropertyListField();
                this.cell.Tag = this.propertyList = new PropertyListCell();
            }
            // These properties are added before the add-in exists, so their added events reach no
            // add-in handler; text and fixedValues are true only for the exact text "true".
            foreach (XmlElement property in fieldNode.SelectNodes("property"))
                this.AddProperty(property.GetAttribute("name"), property.GetAttribute("text") == "true", property.GetAttribute("fixedValues") == "true");
            // The rows attribute is parsed only when table is set, so a property-list page needs
            // none; rows='2' adds rows 0 and 1, each already holding a cell for every column.
            for (int i = 0; this.table != null && i < int.Parse(fieldNode.GetAttribute("rows")); i++)
                this.AddRow(false);

            // The field is the host's container, so the add-in works from the field's events; the
            // tests expect the name as the caption of its error window and as its log prefix.
            AddinHost host = new AddinHost { Name = "Inventory Locations", Container = this.Field, Connection = connection };
            XmlElement config = page.SelectSingleNode("fetchInventoryLocations") as XmlElement;
            // Without a saved fetchInventoryLocations element the add-in starts unconfigured;
            // otherwise that element is passed in as its configuration.
            this.Addin = config == null ? new FetchInventoryLocations(host) : new FetchInventoryLocations(host, config);
        }

        public ENCField Field { get; private set; }

        public FetchInventoryLocations Addin { get; private set; }

        public void Show()
        {
            // A new grid control is the sender of each Show.
            this.Field.OnShow(new PropertyGridFieldControl(), new SectionCellEventArgs { SectionCell = this.cell });
        }

        /// <summary>Adds a row with a cell for each column, and reports it when raise is set.</summary>
        public void AddRow(bool raise)
        {
            // The index is the row count before adding, so rows are numbered 0, 1, 2 in order;
            // each gets one cell per existing column.
            TableRow row = new TableRow { SectionCell = this.cell, Index = this.table.TableRows.Count };
            row.LoadedCells.AddRange(this.table.TableProperties.Select(p => new TableCell { TableProperty = p }));
            this.table.TableRows.Add(row);
            // Construction passes false, so those rows raise nothing.
            if (raise)
                this.Field.SectionConfiguration.OnContentChanged(new ContentChangedEventArgs { ChangedContents = new[] { row } });
        }

        /// <summary>Adds a column or a property instance; only a text property gets a text type, only a fixed-values one a fixed-values list.</summary>
        public void AddProperty(string name, bool text, bool fixedValues)
        {
            PropertyEnumerator enumerator = fixedValues ? new FixedValuesEnumerator() : new PropertyEnumerator();
            if (this.table != null)
            {
                TableProperty property = new TableProperty { Text = name };
                property.Configuration.Enumerator = enumerator;
                this.table.TableProperties.Add(property);
                // Rows that already exist get a cell for the new column, keeping one cell per
                // column in column order; the text flag is not used for a column.
                foreach (TableRow row in this.table.TableRows)
                    row.LoadedCells.Add(new TableCell { TableProperty = property });
                ((TableField)this.Field.Tag).OnPropertyAdded(new TablePropertyAddedEventArgs { SectionCell = this.cell, TableProperty = property });
            }
            else
            {
                PropertyInstance instance = new PropertyInstance { Name = name, PropertyType = text ? new TextPropertyType() : new PropertyType() };
                instance.Configuration.Enumerator = enumerator;
                this.propertyList.PropertyInstances.Add(instance);
                ((PropertyListField)this.Field.Tag).OnPropertyInstanceAdded(new PropertyInstanceEventArgs { SectionCell = this.cell, PropertyInstance = instance });
            }
        }

        /// <summary>Opens the add-in's properties and, when they changed, saves them into the page.</summary>
        public bool Configure()
        {
            // False, meaning unchanged, leaves the document untouched.
            if (!((IENCConfigurableAddin)this.Addin).Properties())
                return false;
            // A deep import is needed because the configuration element belongs to another
            // document; it replaces the first saved element or is appended.
            XmlNode saved = this.doc.ImportNode(this.Addin.ConfigXmlElement, true);
            XmlNode old = this.doc.DocumentElement.SelectSingleNode("fetchInventoryLocations");
            if (old == null)
                this.doc.DocumentElement.AppendChild(saved);
            else
                this.doc.DocumentElement.ReplaceChild(saved, old);
            return true;
        }

        /// <summary>The fixed values of every property (for a table, of every row's cells), in order.</summary>
        public string FixedValues()
        {
            // Property list: one "Name: v1 | v2" line each. Table: a "Row N" line, then one
            // two-space-indented line per cell.
            if (this.propertyList != null)
                return string.Concat(this.propertyList.PropertyInstances.Select(p => p.Name + ": " + Join(p.PropertyValues) + Environment.NewLine));
            return string.Concat(this.table.TableRows.Select(r => "Row " + r.Index + Environment.NewLine
                + string.Concat(r.LoadedCells.Select(c => "  " + c.TableProperty.Text + ": " + Join(c.PropertyValues) + Environment.NewLine))));
        }

        private static string Join(IEnumerable<PropertyValue> values)
        {
            // No values give an empty string, so a line reads "Shelf: " with nothing after it.
            return string.Join(" | ", values.Select(v => v.Value));
        }
    }
}
