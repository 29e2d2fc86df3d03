namespace LanveTec.ENMarket.InventoryIntegration
{
    partial class FetchInventoryLocationsConfigForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.wsdlPathLabel = new System.Windows.Forms.Label();
            this.wsdlPathTextBox = new System.Windows.Forms.TextBox();
            this.propertyListLabel = new System.Windows.Forms.Label();
            this.propertyListTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // wsdlPathLabel
            // 
            this.wsdlPathLabel.AutoSize = true;
            this.wsdlPathLabel.Location = new System.Drawing.Point(12, 12);
            this.wsdlPathLabel.Name = "wsdlPathLabel";
            this.wsdlPathLabel.Text = "Web service address:";
            // 
            // wsdlPathTextBox
            // 
            this.wsdlPathTextBox.Location = new System.Drawing.Point(12, 30);
            this.wsdlPathTextBox.Name = "wsdlPathTextBox";
            this.wsdlPathTextBox.Size = new System.Drawing.Size(360, 20);
            this.wsdlPathTextBox.TabIndex = 0;
            // 
            // propertyListLabel
            // 
            this.propertyListLabel.AutoSize = true;
            this.propertyListLabel.Location = new System.Drawing.Point(12, 60);
            this.propertyListLabel.Name = "propertyListLabel";
            this.propertyListLabel.Text = "Property names (one a line):";
            // 
            // propertyListTextBox
            // 
            this.propertyListTextBox.AcceptsReturn = true;
            this.propertyListTextBox.Location = new System.Drawing.Point(12, 78);
            this.propertyListTextBox.Multiline = true;
            this.propertyListTextBox.Name = "propertyListTextBox";
            this.propertyListTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.propertyListTextBox.Size = new System.Drawing.Size(360, 120);
            this.propertyListTextBox.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(216, 210);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OnOkButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 210);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            // 
            // FetchInventoryLocationsConfigForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 245);
            this.Controls.Add(this.wsdlPathLabel);
            this.Controls.Add(this.wsdlPathTextBox);
            this.Controls.Add(this.propertyListLabel);
            this.Controls.Add(this.propertyListTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FetchInventoryLocationsConfigForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Fetch Inventory Locations";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label wsdlPathLabel;
        private System.Windows.Forms.TextBox wsdlPathTextBox;
        private System.Windows.Forms.Label propertyListLabel;
        private System.Windows.Forms.TextBox propertyListTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
