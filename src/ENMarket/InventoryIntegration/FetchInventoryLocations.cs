/*
 * Fills the fixed-value drop-down lists of configured table columns and property-list properties
 * with inventory locations fetched through a web service. The addin attaches to a table or
 * property-list field and hooks its show, content-changed and property-added events. Each handler
 * checks edit rights and configuration, then sends a LocationsLookUp command. The same class
 * answers that command in DoCommand by calling the SOAP service with the session tag. The client
 * splits the reply on colons and stores each piece as a numbered fixed value, reading its settings
 * through FetchInventoryLocationsConfig.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework.Server;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;
using System.Collections.Generic;

namespace LanveTec.ENMarket.InventoryIntegration
{
    class FetchInventoryLocationsConfig
    {
        /// <summary>
        /// Child element of the config XML that holds every settings attribute; the setters create
        /// it when it is absent, while the getters throw.
        /// </summary>
        private const string settingsNode = "settings";
        /// <summary>
        /// Attribute of the settings element holding the service URL that DoCommand assigns to the
        /// SOAP client.
        /// </summary>
        private const string wsdlPathAttribute = "wsdlPath";
        /// <summary>
        /// Prefix of the numbered attributes property1, property2 and so on, each naming one
        /// property or column to fill.
        /// </summary>
        private const string propertyListAttributePrefix = "property";

        /// <summary>
        /// Last split result written by the PropertyList setter; nothing else reads it.
        /// </summary>
        private String[] newPropCollection;
        /// <summary>
        /// Counter for the numbered-attribute loops, shared by both PropertyList accessors; each
        /// accessor resets it before it loops.
        /// </summary>
        private int i;
        /// <summary>
        /// Used only for the host name in error messages.
        /// </summary>
        ENAddin addin;
        /// <summary>
        /// Element under which the settings child lives; the setters change it in place.
        /// </summary>
        XmlElement configXml;

        public string WsdlPath
        {
            get
            {
                XmlElement elem = this.configXml.SelectSingleNode(settingsNode) as XmlElement;

                // A missing settings element and an empty or absent wsdlPath both throw, so
                // reading WsdlPath also serves as a configuration check.
                if (elem == null || string.IsNullOrEmpty(elem.GetAttribute(wsdlPathAttribute)))
                    throw new FrameworkException(addin.Host.Name + " - the Web Service path is not configured properly");

                return elem.GetAttribute(wsdlPathAttribute);
            }
            set
            {
                // When the settings element is absent, it is created through the owner document
                // and appended, so a fresh configuration can be written before it has ever been
                // read.
                XmlElement elem = (this.configXml.SelectSingleNode(settingsNode) as XmlElement) ?? (this.configXml.AppendChild(this.configXml.OwnerDocument.CreateElement(settingsNode)) as XmlElement);
                elem.SetAttribute(wsdlPathAttribute, value);
            }
        }

        public string PropertyList
        {
            get
            {

                // Builds the result by joining the numbered attributes with newlines;
                // property1="Loc" and property2="Bin" give "Loc", a newline, then "Bin".
                string propertyNames = string.Empty;

                XmlElement elem = this.configXml.SelectSingleNode(settingsNode) as XmlElement;
                // Unlike WsdlPath, only a missing settings element throws; a settings element with
                // no property attributes yields an empty string.
                if (elem == null)
                    throw new FrameworkException(addin.Host.Name + " - the Field Property Name list is not configured properly");

                string propertyName = string.Empty;
                // Counting starts at 1 and stops at the first missing or empty attribute, so with
                // property1 and property3 but no property2 only property1 is returned.
                i = 1;

                // GetAttribute returns an empty string for an absent attribute, which is what ends
                // the loop.
                while (!(propertyName = elem.GetAttribute(propertyListAttributePrefix + i.ToString())).Equals(string.Empty))
                {
                    propertyNames += propertyName + Environment.NewLine;
                    i++;
                }

                if (!propertyNames.Equals(string.Empty))
                {
                    // Trim strips carriage-return and line-feed characters from both ends, which
                    // removes the separator appended after the last name.
                    if (propertyNames.EndsWith(Environment.NewLine))
                        propertyNames = propertyNames.Trim(Environment.NewLine.ToCharArray());
                }
                return propertyNames;
            }
            set
            {

                // Gets or creates the settings element in the same way as the WsdlPath setter.
                XmlElement elem = ((this.configXml.SelectSingleNode(settingsNode) as XmlElement)
                    ?? (this.configXml.AppendChild(this.configXml.OwnerDocument.CreateElement(settingsNode)) as XmlElement));

                // Removal runs from property1 up to the total attribute count, which also counts
                // wsdlPath. The value is then split on each carriage-return and line-feed
                // character with empty pieces dropped, so a Windows line break acts as one
                // separator.
                int currentAttrCount = elem.Attributes.Count;

                //loop through existing attributes and remove them
                for (i = 1; i <= currentAttrCount; i++)
                    if (elem.HasAttribute(propertyListAttributePrefix + i))
                        elem.RemoveAttribute(propertyListAttributePrefix + i);

                //create new array
                newPropCollection = value.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                //add new entries as attributes
                i = 0;
                // Numbering restarts at 1, so the lines A, blank, B are stored as property1="A"
                // and property2="B".
                foreach (string item in newPropCollection)
                {
                    i++;
                    elem.SetAttribute(propertyListAttributePrefix + i.ToString(), item);
                }
            }
        }

        /// <summary>
        /// Returned as is, not copied, so changes made through WsdlPath and PropertyList show up in
        /// it.
        /// </summary>
        public XmlElement ConfigXml
        {
            get
            {
                return configXml;
            }
        }

        //------------------ CONSTRUCTOR ---------------------

        public FetchInventoryLocationsConfig(ENAddin addin, XmlElement configXml)
        {
            // No checks are made here; missing settings surface only when a property is read.
            this.addin = addin;
            this.configXml = configXml;
        }
    }

    //Custom XML addin used to provide a locations feature for table and propertylist fields that update property values with a semicolon separated location list retrieved from LanveTec Inventory.
    public class FetchInventoryLocations : XmlConfigAddin, IENCConfigurableAddin, IENCommandHandler
    {
        #region Declarations

        const string settingsNode = "fetchInventoryLocations";
        /// <summary>
        /// Returned by NodeName.
        /// </summary>
        const string nodeName = "fetchInventoryLocations";
        /// <summary>
        /// Both constructors hook the field events right away, so events are attached only if the
        /// host's container is already set during construction.
        /// </summary>
        public FetchInventoryLocations(AddinHost host) : base(host) { this.InitializeEventHandlers(); } //constructors

        public FetchInventoryLocations(AddinHost host, XmlElement initialData) : base(host, initialData) { this.InitializeEventHandlers(); }

        /// <summary>
        /// Replaced by a new object on every ConfigObj read.
        /// </summary>
        FetchInventoryLocationsConfig configObj;


        #endregion Declarations

        #region Private Methods
        private void InitializeEventHandlers()
        {
            // Handlers are hooked only when the container is an ENCField tagged with a TableField
            // or PropertyListField; any other container gets no handlers, and the addin never
            // acts.
            if (this.Host != null && this.Host.Container is ENCField)
            {
                ENCField host = this.Host.Container as ENCField;
                if (host != null)
                {
                    if (host.Tag != null
                        && (host.Tag is TableField || host.Tag is PropertyListField))
                    {
                        // Show and section-configuration changes are hooked for both field kinds;
                        // which property-added event is hooked depends on the tag's type.
                        host.Show += new EventHandler<SectionCellEventArgs>(this.OnContainerShow);
                        host.SectionConfiguration.ContentChanged += new EventHandler<ContentChangedEventArgs>(this.OnSectionConfigurationContentChanged);
                        if (host.Tag as TableField != null)
                            (host.Tag as TableField).PropertyAdded += new EventHandler<TablePropertyAddedEventArgs>(this.OnTableFieldPropertyAdded);
                        else
                            (host.Tag as PropertyListField).PropertyInstanceAdded += new EventHandler<PropertyInstanceEventArgs>(this.OnFieldPropertyInstanceAdded);
                    }
                }
            }
        }

        //table special
        private void OnSectionConfigurationContentChanged(object sender, ContentChangedEventArgs e)
        {
            // currentTask names the step in progress so that the catch block can report where the
            // failure happened.
            string currentTask = string.Empty;

            try
            {
                currentTask = "parsing configuration";

                //Parse configuration file
                string[] containers = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Read only for its side effect: the WsdlPath getter throws when the URL is
                // missing, which lands in the catch block before any service call.
                _ = this.ConfigObj.WsdlPath;
                // An empty property list returns quietly, but only after the WsdlPath check, so a
                // missing URL is reported even when no properties are configured.
                if (containers.Length < 1) //bypass unconfigured addins
                    return;

                IField thisfield = this.Host.Container as IField;
                TableRow thisRow = null;

                // Handles only changed TableRow objects whose field name matches the host field;
                // each one triggers its own service call and updates just that row.
                foreach (IENContentObject item in e.ChangedContents)
                {
                    if (item is TableRow)
                    {
                        thisRow = item as TableRow;
                        if (thisfield != null && thisRow.SectionCell.Field.Name.Equals(thisfield.Name))
                        {
                            currentTask = "fetching inventory locations";
                            string locations = this.GetInventoryLocations();
                            // Empty locations end the whole handler, so later changed rows in the
                            // same event are not updated.
                            if (string.IsNullOrEmpty(locations)) return;

                            currentTask = "updating table field properties with location list";
                            TableSectionCell thiscell = thisRow.SectionCell.Tag as TableSectionCell;

                            // A null grid control means no refresh, an empty property name means
                            // all configured properties, and thisRow.Index limits the update to
                            // that single row.
                            UpdateTable(thiscell, null, locations, string.Empty, thisRow.Index);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Each failure is both shown to the user and written to the log, together with the
                // step name.
                MessageBox.Show("Error while " + currentTask + " - " + Environment.NewLine + exc.Message, this.Host.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ENLogWriter.Log(this.Connection, this.Host.Name + ": Error while " + currentTask + "....." + Environment.NewLine + "..." + exc.Message);
            }
        }


        //Fires on field containers: TableField, PropertyListField
        /// <summary>
        /// Fetches inventory locations based on matching container field object name to Host field object name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnContainerShow(object sender, SectionCellEventArgs e)
        {
            string currentTask = string.Empty;

            try
            {
                currentTask = "parsing configuration";

                // Stops unless the current user may edit the collection; see CannotContinue for
                // the exact conditions.
                if (this.CannotContinue(e.SectionCell.SectionSet.Collection))
                    return;

                var controller = e.SectionCell;
                if (controller == null)
                    return;

                //Parse configuration file
                string[] containers = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Same configuration check as in the content-changed handler, done before the
                // empty-list bypass.
                _ = this.ConfigObj.WsdlPath;
                if (containers.Length < 1) //bypass unconfigured addins
                    return;

                currentTask = "fetching inventory locations";
                // Makes one service call per show, however many properties are configured.
                string locations = this.GetInventoryLocations();
                if (string.IsNullOrEmpty(locations)) return;

                // The cell's tag decides the update: a property-list cell gets all configured
                // properties, and a table cell gets all configured columns on every row, which is
                // what -1 selects.
                if (controller.Tag is PropertyListCell)
                {
                    currentTask = "updating propertylist field properties with location list";

                    PropertyListCell thiscontroller = controller.Tag as PropertyListCell;
                    // sender is cast to the grid control so it can be refreshed after values are
                    // cleared; a sender of another type throws, and the catch block reports it.
                    UpdatePropertyList(thiscontroller, (IPropertyGridFieldControl)sender, locations, string.Empty);
                }
                else if (controller.Tag is TableSectionCell)
                {
                    currentTask = "updating table field properties with location list";

                    TableSectionCell thiscell = controller.Tag as TableSectionCell;
                    UpdateTable(thiscell, (IPropertyGridFieldControl)sender, locations, string.Empty, -1);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error while " + currentTask + " - " + Environment.NewLine + exc.Message, this.Host.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ENLogWriter.Log(this.Connection, this.Host.Name + ": Error while " + currentTask + "....." + Environment.NewLine + "..." + exc.Message);
            }
        }

        //non-table special 
        /// <summary>
        /// Update propertylist property with new property-value pair based on property name match
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFieldPropertyInstanceAdded(object sender, PropertyInstanceEventArgs e)
        {
            string currentTask = string.Empty;

            try
            {
                currentTask = "parsing configuration";

                if (this.CannotContinue(e.SectionCell.SectionSet.Collection))
                    return;

                // Checked only after CannotContinue has already read through e.SectionCell.
                var controller = e.SectionCell;
                if (controller == null)
                    return;

                //Parse configuration file
                string[] containers = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                _ = this.ConfigObj.WsdlPath;
                if (containers.Length < 1) //bypass unconfigured addins
                    return;

                // The added instance's name must be one of the configured names; otherwise the
                // event is ignored before any service call.
                string pname = e.PropertyInstance.Name;

                //bypass non-config changes
                bool skip = true;
                // Stops at the first exact, case-sensitive match against the configured names.
                foreach (var item in containers)
                {
                    if (pname.Equals(item))
                        skip = false;

                    if (!skip)
                        break;
                }

                if (skip)
                    return;

                IField thisfield = this.Host.Container as IField;
                // Also requires that the event's field is the host field and that its cell is a
                // property-list cell.
                if (thisfield != null &&
                    e.SectionCell.Field.Name.Equals(thisfield.Name)
                    && e.SectionCell.Tag is PropertyListCell)
                {
                    //do work
                    currentTask = "fetching inventory locations";
                    string locations = this.GetInventoryLocations();
                    if (string.IsNullOrEmpty(locations)) return;

                    currentTask = "updating propertylist field properties with location list";
                    PropertyListCell thiscell = controller.Tag as PropertyListCell;

                    // Updates only the added property, with no grid refresh.
                    UpdatePropertyList(thiscell, null, locations, pname);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error while " + currentTask + " - " + Environment.NewLine + exc.Message, this.Host.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ENLogWriter.Log(this.Connection, this.Host.Name + ": Error while " + currentTask + "....." + Environment.NewLine + "..." + exc.Message);
            }
        }


        /// <summary>
        /// Update table column TableProperty with new property-value pair based on property name match per matching property name and row index - OnEveryRow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTableFieldPropertyAdded(object sender, TablePropertyAddedEventArgs e)
        {
            string currentTask = string.Empty;

            try
            {
                currentTask = "parsing configuration";
                // Same edit-rights check as the other handlers, done before the configuration is
                // read.
                if (this.CannotContinue(e.SectionCell.SectionSet.Collection))
                    return;

                var controller = e.SectionCell;
                if (controller == null)
                    return;

                //Parse configuration file
                string[] containers = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                _ = this.ConfigObj.WsdlPath;
                if (containers.Length < 1) //bypass unconfigured addins
                    return;

                // Table columns are matched by their display text.
                string pname = e.TableProperty.Text;

                //bypass non-config changes
                bool skip = true;
                foreach (var item in containers)
                {
                    if (pname.Equals(item))
                        skip = false;

                    if (!skip)
                        break;
                }
                if (skip)
                    return;

                IField thisfield = this.Host.Container as IField;
                if (thisfield != null &&
                    e.SectionCell.Field.Name.Equals(thisfield.Name)
                    && e.SectionCell.Tag is TableSectionCell)
                {
                    //do work
                    currentTask = "fetching inventory locations";

                    string locations = this.GetInventoryLocations();
                    // An empty service reply leaves the new column unchanged.
                    if (string.IsNullOrEmpty(locations)) return;

                    TableSectionCell thiscell = controller.Tag as TableSectionCell;
                    currentTask = "updating table field properties with location list";

                    // Only the added column is updated, on every row.
                    UpdateTable(thiscell, null, locations, pname, -1);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show("Error while " + currentTask + " - " + Environment.NewLine + exc.Message, this.Host.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                ENLogWriter.Log(this.Connection, this.Host.Name + ": Error while " + currentTask + "....." + Environment.NewLine + "..." + exc.Message);
            }
        }

        /// <summary>
        /// Updates PropertyValueList with fetched inventory locations
        /// </summary>
        /// <param name="propertyListCell"></param>
        /// <param name="propGridFldCtrl"></param>
        /// <param name="colonSeparatedLocations"></param>
        /// <param name="updateThisPropertyOnly"></param>
        private void UpdatePropertyList(PropertyListCell propertyListCell, IPropertyGridFieldControl propGridFldCtrl, string colonSeparatedLocations, string updateThisPropertyOnly)
        {
            // When updateThisPropertyOnly is set, it is checked against the configured list again
            // and becomes the only target; otherwise every configured name is a target.
            PropertyInstance propertyInstance = null;

            //handle single param mode
            string[] currentContainer;
            bool skip = true;

            if (!string.IsNullOrEmpty(updateThisPropertyOnly))
            {
                string[] containers = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in containers)
                {
                    if (updateThisPropertyOnly.Equals(item))
                        skip = false;

                    if (!skip)
                        break;
                }

                if (skip)
                    return;

                currentContainer = new string[] { updateThisPropertyOnly };
            }
            else
                currentContainer = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            // Locations are split on colons with empty pieces dropped, so "A:B::C" gives A, B and
            // C; a string made only of colons gives nothing, and nothing changes.
            string[] newValues = colonSeparatedLocations.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (newValues.Length < 1) //bypass illegal params
                return;

            foreach (string item in currentContainer)
            {
                // Names not found among the cell's instances leave propertyInstance null and are
                // skipped.
                propertyListCell.PropertyInstances.TryGet(item, out propertyInstance);

                //bypass non-existing props
                if (propertyInstance == null)
                    continue;

                // Only text properties with a fixed-values enumerator are rewritten; properties of
                // any other kind keep their values.
                if (propertyInstance.PropertyType is TextPropertyType
                        && propertyInstance.Configuration.Enumerator is FixedValuesEnumerator)
                {
                    //reset values
                    propertyInstance.PropertyValues.Clear();

                    // The grid refresh runs after clearing and before the new values are added.
                    if (propGridFldCtrl != null)
                    {
                        propGridFldCtrl.RefreshData();
                    }

                    // Values are numbered from 0 in split order: A, B, C become (0,A), (1,B) and
                    // (2,C).
                    int i = 0;
                    foreach (string newValue in newValues)
                    {
                        propertyInstance.PropertyValues.Add(new PropertyValue(i, newValue));
                        i++;
                    }
                }
            }//foreach prop container

        }

        /// <summary>
        /// Updates TableProperty with fetched inventory locations
        /// </summary>
        /// <param name="tabSecCell"></param>
        /// <param name="propGridFldCtrl"></param>
        /// <param name="colonSeparatedLocations"></param>
        private void UpdateTable(TableSectionCell tabSecCell, IPropertyGridFieldControl propGridFldCtrl, string colonSeparatedLocations, string updateThisPropertyOnly, int updateThisRowOnly)
        {
            // Targets are chosen as in UpdatePropertyList; updateThisRowOnly set to -1 means all
            // rows, and any other value means the row at that index.
            TableProperty tableProperty = null;

            //handle single param mode
            string[] currentContainer;
            bool skip = true;

            if (!string.IsNullOrEmpty(updateThisPropertyOnly))
            {
                string[] containers = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in containers)
                {
                    if (updateThisPropertyOnly.Equals(item))
                        skip = false;

                    if (!skip)
                        break;
                }

                if (skip)
                    return;

                currentContainer = new string[] { updateThisPropertyOnly };
            }
            else
                currentContainer = this.ConfigObj.PropertyList.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            string[] newValues = colonSeparatedLocations.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (newValues.Length < 1) //bypass illegal params
                return;

            foreach (string item in currentContainer)
            {
                // Columns that are not found are skipped, just like missing property instances.
                tabSecCell.TableProperties.TryGet(item, out tableProperty);

                //bypass non-existing props
                if (tableProperty == null)
                    continue;

                // Any column with a fixed-values enumerator is rewritten; unlike property lists,
                // the property type is not checked.
                if (tableProperty.Configuration.Enumerator is FixedValuesEnumerator)
                {
                    // In single-row mode, the first pass of the loop handles the given index and
                    // then breaks, so the loop variable is ignored there; a table with no rows is
                    // never visited, even when an index is given.
                    foreach (TableRow row in tabSecCell.TableRows)
                    {
                        TableRow currentRow = null; //currentRow claim

                        if (updateThisRowOnly > -1)
                            currentRow = tabSecCell.TableRows[updateThisRowOnly]; //claim given row only
                        else
                            currentRow = row; //claim all rows

                        // Only loaded cells are searched for the column's cell.
                        foreach (TableCell cell in currentRow.LoadedCells)
                        {
                            // A cell of the matching column is cleared and then refilled with
                            // values numbered from 0, as in UpdatePropertyList.
                            if (cell.TableProperty == tableProperty)
                            {
                                //reset values
                                cell.PropertyValues.Clear();

                                if (propGridFldCtrl != null)
                                {
                                    propGridFldCtrl.RefreshData();
                                }

                                int i = 0;
                                foreach (string newValue in newValues)
                                {
                                    cell.PropertyValues.Add(new PropertyValue(i, newValue));
                                    i++;
                                }

                                //break if we're updating a single row
                                if (updateThisRowOnly > -1)
                                    break;
                            }//matching cell found
                        }//for each cell in all columns

                        //break if we're updating a single row
                        if (updateThisRowOnly > -1)
                            break;
                    }//for each row
                }//matching property type
            }//foreach prop container

        }
        #endregion Private Methods

        #region Other

        /// <summary>
        /// Returns false, which lets handlers proceed, only when the collection exists, is
        /// editable, has a null state or an annotation level other than None, and is owned by the
        /// logged-in user. For example, an editable collection whose state is at
        /// AnnotationLevel.None returns true, and the handler stops.
        /// </summary>
        private bool CannotContinue(ICollection col)
        {
            if (col != null && col.IsEditable)
            {
                if (col.State == null
                        || col.State.ExistingAnnotationLevel != AnnotationLevel.None)
                    return col.OwnerKey != col.Connection.LoggedInUserKey;
            }
            return true;
        }

        /// <summary>
        /// Returns the inner text of the command result; an empty result makes every caller stop
        /// before updating anything.
        /// </summary>
        private string GetInventoryLocations()
        {
            XmlElement result = this.ConstructDataAndCallWebService();
            return result.InnerText;
        }

        private XmlElement ConstructDataAndCallWebService()
        {
            XmlDocument doc = new XmlDocument();
            // The command carries the client's session tag and the configured WSDL URL, and the
            // verb name matches the element that DoCommand builds for its result.
            XmlElement node = XmlCommand.AppendCommand(doc, "LocationsLookUp");
            node.SetAttribute("SessionTag", Convert.ToString(this.Connection.Session.Tag));
            node.SetAttribute("WSDL", this.ConfigObj.WsdlPath);
            XmlCommand.AppendObjectNode(this, node);
            // Returns the result of Connection.DoCommands unchanged.
            return this.Connection.DoCommands(doc);
        }
        #endregion Other
        
        #region 'ENCConfigurableAddin' method implementations
        /// <summary>
        /// Shows the options dialog and returns true only when OK is pressed and the edited XML
        /// differs from the current one; in that case the edited element replaces ConfigXmlElement.
        /// </summary>
        bool IENCConfigurableAddin.Properties()
        {
            using (FetchInventoryLocationsConfigForm form = new FetchInventoryLocationsConfigForm())
            {
                form.Initialize(this);
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK && this.ConfigXmlElement.OuterXml != form.ConfigObj.ConfigXml.OuterXml)
                {
                    this.ConfigXmlElement = form.ConfigObj.ConfigXml;
                    return true;
                }
                else
                    return false;
            }
        }

        #endregion

        #region xml driven config implementation
        protected override string NodeName
        {
            get { return nodeName; }
        }

        protected override void UpdateMembers(XmlElement contents)
        {
            // Replaces the stored configuration with a clone only when the outer XML differs, so
            // equal content keeps the existing element.
            if (contents.OuterXml != this.ConfigXmlElement.OuterXml)
                this.ConfigXmlElement = (XmlElement)contents.Clone();
        }
        #endregion

        #region 'ENCommandHandler' method implementations

        XmlElement IENCommandHandler.DoCommand(XmlElement verbNode, XmlDocument resultDoc)
        {
            // let us write a result
            XmlElement result = resultDoc.CreateElement("LocationsLookUp");
            // init the plugin 
            InventoryIntegration.COWS.COWSWebServiceMethodsSoapPort inventoryservice = new InventoryIntegration.COWS.COWSWebServiceMethodsSoapPort();
            // A new SOAP client is built for each command and pointed at the configured URL; a
            // missing URL throws from WsdlPath before any call is made.
            string locations = string.Empty;
            bool invalidTicket = false;
            string serverSessionTag = verbNode.GetAttribute("SessionTag");
            inventoryservice.Url = new FetchInventoryLocationsConfig(this, this.ConfigXmlElement).WsdlPath; //location taken from the add-in configuration
            // call the server
            Connection.WriteLogStream("Calling GetInvLocationsSSO");
            // Calls the service with the session tag that the client put on the command.
            locations = inventoryservice.GetInvLocationsSSO(serverSessionTag);
            Connection.WriteLogStream("Return from web method GetInvLocationsSSO. Retrieved locations = " + locations);

            XmlDocument doc = new XmlDocument();

            // A well-formed reply contributes its inner text. A non-XML reply is accepted only
            // when it contains the invalid-ticket message, which yields empty locations; any other
            // non-XML reply throws.
            try { doc.LoadXml(locations);/*if well-formed xml get the xml*/ }
            catch (XmlException)
            {
                if (!locations.Contains("ERROR: Not a valid Ticket"))
                    throw new XmlException("Invalid xml returned from server"); //since server still returns xml errors, allow a hardcore string check
                else
                {
                    locations = string.Empty;
                    invalidTicket = true;
                }
            }

            if (!invalidTicket)
                locations = doc.InnerText;

            // Empty text here makes the client handlers stop without changing any values.
            result.InnerText = locations;
            return result;
        }

        internal FetchInventoryLocationsConfig ConfigObj
        {
            get
            {
                // Each read builds a new config over a clone of ConfigXmlElement, so setting
                // WsdlPath or PropertyList on it does not change the addin's stored configuration;
                // a host whose container is not an IField throws instead.
                if (this.Host.Container is IField)
                    configObj = new FetchInventoryLocationsConfig(this, this.ConfigXmlElement.Clone() as XmlElement);
                else
                    throw new InvalidOperationException(this.Host.Name + " must be configured as a Table or PropertyList field listener");
                return configObj;
            }
        }
        #endregion

    }
}
