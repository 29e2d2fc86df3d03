/*
 * Runs the add-in end to end through the example Page, with an InventoryServer on a free loopback
 * port. The server serves two locations and accepts only Ticket. xUnit makes a new instance per
 * test, so each test gets its own server, stopped in Dispose. Each test builds a page with Load
 * and performs one action inside Run, whose timer handles any window the action opens. It then
 * compares FixedValues text or the add-in's configuration XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using HostExample;
using InventoryService;
using LanveTec.ENFramework.Client;
using LanveTec.ENFramework.Server;
using Xunit;

namespace InventoryIntegration.Tests
{
    /// <summary>
    /// Loads the add-in on a field as the example host does, with the inventory service stand-in
    /// running on a free loopback port, and checks the fixed values that land.
    /// </summary>
    public class FetchInventoryLocationsTests : IDisposable
    {
        private const string Ticket = "TICKET-1";
        /// <summary>
        /// The expected fixed-values text: the two served locations joined by Join's " | "
        /// separator.
        /// </summary>
        private const string Locations = "Freezer 1 | Room 101";
        private readonly InventoryServer server;
        private readonly string url;

        public FetchInventoryLocationsTests()
        {
            // Port 0 makes the system pick a free port; the probe is stopped so the server can
            // bind that port itself.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            this.url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/cows/";
            probe.Stop();
            this.server = new InventoryServer(this.url, new[] { "Freezer 1", "Room 101" }, new[] { Ticket });
            this.server.Start();
        }

        public void Dispose()
        {
            this.server.Stop();
        }

        #region Jobs

        [Fact]
        public void PropertyListShownFillsConfiguredFixedTextPropertiesOnly()
        {
            // The {0} placeholder becomes the server URL in Load; only Storage is expected to
            // receive the locations, though Shelf, Amount and Other are also named in the
            // settings.
            Page page = this.Load("propertylist", 0, "wsdlPath='{0}' property1='Storage' property2='Shelf' property3='Amount' property5='Other'");
            Assert.Empty(Run(page.Show));
            Assert.Equal(Lines("Storage: " + Locations, "Shelf: ", "Amount: ", "Other: "), page.FixedValues());
        }

        [Fact]
        public void TableShownFillsEveryRow()
        {
            // Both rows are expected filled in Storage only; Amount is text without fixed values
            // and stays empty.
            Page page = this.Load("table", 2, "wsdlPath='{0}' property1='Storage' property2='Amount'");
            Assert.Empty(Run(page.Show));
            Assert.Equal(Lines("Row 0", "  Storage: " + Locations, "  Shelf: ", "  Amount: ", "  Other: ", "Row 1", "  Storage: " + Locations, "  Shelf: ", "  Amount: ", "  Other: "), page.FixedValues());
        }

        [Fact]
        public void TableRowAddedFillsThatRowOnly()
        {
            // Show is never raised here, so row 0 is expected to stay empty while the row added
            // with raise set is filled.
            Page page = this.Load("table", 1, "wsdlPath='{0}' property1='Storage'");
            Assert.Empty(Run(() => page.AddRow(true)));
            Assert.Equal(Lines("Row 0", "  Storage: ", "  Shelf: ", "  Amount: ", "  Other: ", "Row 1", "  Storage: " + Locations, "  Shelf: ", "  Amount: ", "  Other: "), page.FixedValues());
        }

        [Fact]
        public void TableColumnAddedFillsThatColumnOnEveryRow()
        {
            // Destination becomes a fifth column on both rows and is filled there; Storage stays
            // empty because Show is not raised.
            Page page = this.Load("table", 2, "wsdlPath='{0}' property1='Storage' property2='Destination'");
            Assert.Empty(Run(() => page.AddProperty("Destination", true, true)));
            Assert.Equal(Lines("Row 0", "  Storage: ", "  Shelf: ", "  Amount: ", "  Other: ", "  Destination: " + Locations, "Row 1", "  Storage: ", "  Shelf: ", "  Amount: ", "  Other: ", "  Destination: " + Locations), page.FixedValues());
        }

        [Fact]
        public void PropertyInstanceAddedFillsThatPropertyOnly()
        {
            Page page = this.Load("propertylist", 0, "wsdlPath='{0}' property1='Storage' property2='Destination'");
            Assert.Empty(Run(() => page.AddProperty("Destination", true, true)));
            Assert.Equal(Lines("Storage: ", "Shelf: ", "Amount: ", "Other: ", "Destination: " + Locations), page.FixedValues());
        }

        [Fact]
        public void LocationsLookUpReturnsTheReplyTextAndNothingForARejectedTicket()
        {
            // The add-in is called directly as a command handler; a valid ticket is expected to
            // give the server's raw reply text, in which each location is followed by a colon, and
            // a rejected one empty text.
            IENCommandHandler handler = this.Load("propertylist", 0, "wsdlPath='{0}' property1='Storage'").Addin;
            Assert.Equal("Freezer 1:Room 101:", handler.DoCommand(LookUp(Ticket), new XmlDocument()).InnerText);
            Assert.Equal(string.Empty, handler.DoCommand(LookUp("NOT-A-TICKET"), new XmlDocument()).InnerText);
        }

        [Fact]
        public void PropertiesReplacesTheConfigurationOnOkOnly()
        {
            Page page = this.Load("propertylist", 0, "wsdlPath='{0}' property1='A' property2='B' property3='C'");
            IENCConfigurableAddin addin = page.Addin;
            string before = page.Addin.ConfigXmlElement.OuterXml;
            bool changed = true;
            // First run: cancel is expected to return false and leave the configuration XML
            // unchanged.
            Run(() => changed = addin.Properties(), form => form.CancelButton.PerformClick());
            Assert.False(changed);
            Assert.Equal(before, page.Addin.ConfigXmlElement.OuterXml);

            string shown = null;
            // Second run: reads the boxes, expecting the URL and the three names one per line,
            // then enters new values and accepts.
            Run(() => changed = addin.Properties(), form =>
            {
                shown = form.Controls["wsdlPathTextBox"].Text + "|" + form.Controls["propertyListTextBox"].Text;
                form.Controls["wsdlPathTextBox"].Text = "http://127.0.0.1:1/other/";
                form.Controls["propertyListTextBox"].Text = "D";
                form.AcceptButton.PerformClick();
            });
            Assert.True(changed);
            Assert.Equal(this.url + "|A" + Environment.NewLine + "B" + Environment.NewLine + "C", shown);
            // The old settings are expected replaced wholly: only wsdlPath and property1 remain.
            Assert.Equal("<fetchInventoryLocations><settings wsdlPath=\"http://127.0.0.1:1/other/\" property1=\"D\" /></fetchInventoryLocations>", page.Addin.ConfigXmlElement.OuterXml);
        }

        #endregion

        #region Rules

        [Fact]
        public void PropertiesOfANewAddinOpensWithEmptyBoxes()
        {
            // Null settings give a page without a fetchInventoryLocations element, so the add-in
            // is built unconfigured.
            IENCConfigurableAddin addin = this.Load("propertylist", 0, null).Addin;
            string shown = null;
            Run(() => addin.Properties(), form =>
            {
                shown = form.Controls["wsdlPathTextBox"].Text + form.Controls["propertyListTextBox"].Text;
                form.Close();
            });
            Assert.Equal(string.Empty, shown);
        }

        [Theory]
        [InlineData("ownerKey", "someone-else")]
        [InlineData("editable", "false")]
        public void ShowDoesNothingUnlessTheOwnerCanEdit(string attribute, string value)
        {
            // The override makes ownerKey differ from userKey u1 or sets editable to false; no
            // window and no values are expected.
            Page page = this.Load("propertylist", 0, "wsdlPath='{0}' property1='Storage'", attribute, value);
            Assert.Empty(Run(page.Show));
            Assert.Equal(Lines("Storage: ", "Shelf: ", "Amount: ", "Other: "), page.FixedValues());
        }

        [Fact]
        public void MissingWsdlPathShowsTheErrorAndLogsIt()
        {
            // No wsdlPath: one window captioned Inventory Locations and a log line on standard
            // error are expected, so Console.Error is redirected and restored in finally for later
            // tests.
            Page page = this.Load("propertylist", 0, "property1='Storage'");
            StringWriter log = new StringWriter();
            TextWriter stderr = Console.Error;
            Console.SetError(log);
            try
            {
                Assert.Equal(new[] { "Inventory Locations" }, Run(page.Show));
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Contains("Inventory Locations: Error while parsing configuration", log.ToString());
            Assert.Equal(Lines("Storage: ", "Shelf: ", "Amount: ", "Other: "), page.FixedValues());
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A page whose field has the properties Storage (fixed text), Shelf (fixed, not text),
        /// Amount (text, no fixed values) and Other (fixed text); settings null leaves the add-in new.
        /// </summary>
        private Page Load(string kind, int rows, string settings, string attribute = "ticket", string value = Ticket)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<page userKey='u1' ownerKey='u1' editable='true'><field name='Field' kind='" + kind + "' rows='" + rows + "'>"
                + "<property name='Storage' text='true' fixedValues='true'/><property name='Shelf' fixedValues='true'/>"
                + "<property name='Amount' text='true'/><property name='Other' text='true' fixedValues='true'/></field>"
                + (settings == null ? string.Empty : "<fetchInventoryLocations><settings " + string.Format(settings, this.url) + "/></fetchInventoryLocations>") + "</page>");
            // Ticket is set first so that the attribute override can replace any root attribute,
            // the ticket included; by default it rewrites the same valid ticket.
            doc.DocumentElement.SetAttribute("ticket", Ticket);
            doc.DocumentElement.SetAttribute(attribute, value);
            return new Page(doc);
        }

        /// <summary>Runs the action and handles each window it opens (closing it by default); returns their captions.</summary>
        private static List<string> Run(Action action, Action<Form> handle = null)
        {
            List<string> captions = new List<string>();
            // This Windows Forms timer ticks only while a message loop runs, in effect while the
            // action shows a modal dialog; an action with no dialog returns before any tick, so
            // the list stays empty.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // A snapshot is taken because closing a form changes Application.OpenForms
                    // while it is being enumerated.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        captions.Add(form.Text);
                        (handle ?? (f => f.Close()))(form);
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }

        private static XmlElement LookUp(string ticket)
        {
            // The add-in is expected to read the ticket from the SessionTag attribute of a
            // LocationsLookUp element.
            XmlElement verbNode = new XmlDocument().CreateElement("LocationsLookUp");
            verbNode.SetAttribute("SessionTag", ticket);
            return verbNode;
        }

        private static string Lines(params string[] lines)
        {
            // Each line ends with a newline, matching the format FixedValues produces.
            return string.Concat(lines.Select(l => l + Environment.NewLine));
        }

        #endregion
    }
}
