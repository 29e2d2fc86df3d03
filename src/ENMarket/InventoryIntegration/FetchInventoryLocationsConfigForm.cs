using System;
using System.Windows.Forms;
using LanveTec.ENFramework;

namespace LanveTec.ENMarket.InventoryIntegration
{
    /// <summary>
    /// Properties dialog of FetchInventoryLocations: the web service address and the names of the
    /// properties to fill, one a line.
    /// </summary>
    public partial class FetchInventoryLocationsConfigForm : Form
    {
        private FetchInventoryLocationsConfig configObj;

        public FetchInventoryLocationsConfigForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The edited configuration, a wrapper over a clone of the add-in's.
        /// </summary>
        internal FetchInventoryLocationsConfig ConfigObj
        {
            get { return this.configObj; }
        }

        public void Initialize(FetchInventoryLocations addin)
        {
            this.configObj = addin.ConfigObj;
            try
            {
                this.propertyListTextBox.Text = this.configObj.PropertyList;
                this.wsdlPathTextBox.Text = this.configObj.WsdlPath;
            }
            catch (FrameworkException)
            {
                // not configured yet: the boxes stay empty
            }
        }

        private void OnOkButtonClick(object sender, EventArgs e)
        {
            this.configObj.WsdlPath = this.wsdlPathTextBox.Text;
            this.configObj.PropertyList = this.propertyListTextBox.Text;
            this.DialogResult = DialogResult.OK;
        }
    }
}
