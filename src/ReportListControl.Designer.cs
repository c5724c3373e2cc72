namespace SelvoVan.EmailConfigurationControl
{
  partial class ReportListControl
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DataGridView dgvConfigurations;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private System.Windows.Forms.Button buttonDelete;
    private System.Windows.Forms.Button buttonEdit;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnReportName;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnOwner;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnServerName;
    private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEventName;
    private System.Windows.Forms.Button buttonAddExisting;

    #region Component Designer generated code
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportListControl));
      this.dgvConfigurations = new System.Windows.Forms.DataGridView();
      this.ColumnReportName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnOwner = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnServerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ColumnEventName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.buttonAdd = new System.Windows.Forms.Button();
      this.buttonEdit = new System.Windows.Forms.Button();
      this.buttonDelete = new System.Windows.Forms.Button();
      this.buttonAddExisting = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.dgvConfigurations)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // dgvConfigurations
      // 
      this.dgvConfigurations.AccessibleDescription = null;
      this.dgvConfigurations.AccessibleName = null;
      this.dgvConfigurations.AllowUserToAddRows = false;
      this.dgvConfigurations.AllowUserToDeleteRows = false;
      resources.ApplyResources(this.dgvConfigurations, "dgvConfigurations");
      this.dgvConfigurations.BackgroundImage = null;
      this.dgvConfigurations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvConfigurations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnReportName,
            this.ColumnOwner,
            this.ColumnServerName,
            this.ColumnEventName});
      this.errorProvider.SetError(this.dgvConfigurations, resources.GetString("dgvConfigurations.Error"));
      this.dgvConfigurations.Font = null;
      this.errorProvider.SetIconAlignment(this.dgvConfigurations, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("dgvConfigurations.IconAlignment"))));
      this.errorProvider.SetIconPadding(this.dgvConfigurations, ((int)(resources.GetObject("dgvConfigurations.IconPadding"))));
      this.dgvConfigurations.MultiSelect = false;
      this.dgvConfigurations.Name = "dgvConfigurations";
      this.dgvConfigurations.ReadOnly = true;
      this.dgvConfigurations.RowHeadersVisible = false;
      this.dgvConfigurations.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgvConfigurations.SelectionChanged += new System.EventHandler(this.dgvConfigurations_SelectionChanged);
      // 
      // ColumnReportName
      // 
      resources.ApplyResources(this.ColumnReportName, "ColumnReportName");
      this.ColumnReportName.Name = "ColumnReportName";
      this.ColumnReportName.ReadOnly = true;
      // 
      // ColumnOwner
      // 
      resources.ApplyResources(this.ColumnOwner, "ColumnOwner");
      this.ColumnOwner.Name = "ColumnOwner";
      this.ColumnOwner.ReadOnly = true;
      // 
      // ColumnServerName
      // 
      resources.ApplyResources(this.ColumnServerName, "ColumnServerName");
      this.ColumnServerName.Name = "ColumnServerName";
      this.ColumnServerName.ReadOnly = true;
      // 
      // ColumnEventName
      // 
      resources.ApplyResources(this.ColumnEventName, "ColumnEventName");
      this.ColumnEventName.Name = "ColumnEventName";
      this.ColumnEventName.ReadOnly = true;
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      resources.ApplyResources(this.errorProvider, "errorProvider");
      // 
      // buttonAdd
      // 
      this.buttonAdd.AccessibleDescription = null;
      this.buttonAdd.AccessibleName = null;
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.BackgroundImage = null;
      this.errorProvider.SetError(this.buttonAdd, resources.GetString("buttonAdd.Error"));
      this.buttonAdd.Font = null;
      this.errorProvider.SetIconAlignment(this.buttonAdd, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonAdd.IconAlignment"))));
      this.errorProvider.SetIconPadding(this.buttonAdd, ((int)(resources.GetObject("buttonAdd.IconPadding"))));
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.UseVisualStyleBackColor = true;
      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // buttonEdit
      // 
      this.buttonEdit.AccessibleDescription = null;
      this.buttonEdit.AccessibleName = null;
      resources.ApplyResources(this.buttonEdit, "buttonEdit");
      this.buttonEdit.BackgroundImage = null;
      this.errorProvider.SetError(this.buttonEdit, resources.GetString("buttonEdit.Error"));
      this.buttonEdit.Font = null;
      this.errorProvider.SetIconAlignment(this.buttonEdit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonEdit.IconAlignment"))));
      this.errorProvider.SetIconPadding(this.buttonEdit, ((int)(resources.GetObject("buttonEdit.IconPadding"))));
      this.buttonEdit.Name = "buttonEdit";
      this.buttonEdit.UseVisualStyleBackColor = true;
      this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
      // 
      // buttonDelete
      // 
      this.buttonDelete.AccessibleDescription = null;
      this.buttonDelete.AccessibleName = null;
      resources.ApplyResources(this.buttonDelete, "buttonDelete");
      this.buttonDelete.BackgroundImage = null;
      this.errorProvider.SetError(this.buttonDelete, resources.GetString("buttonDelete.Error"));
      this.buttonDelete.Font = null;
      this.errorProvider.SetIconAlignment(this.buttonDelete, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonDelete.IconAlignment"))));
      this.errorProvider.SetIconPadding(this.buttonDelete, ((int)(resources.GetObject("buttonDelete.IconPadding"))));
      this.buttonDelete.Name = "buttonDelete";
      this.buttonDelete.UseVisualStyleBackColor = true;
      this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
      // 
      // buttonAddExisting
      // 
      this.buttonAddExisting.AccessibleDescription = null;
      this.buttonAddExisting.AccessibleName = null;
      resources.ApplyResources(this.buttonAddExisting, "buttonAddExisting");
      this.buttonAddExisting.BackgroundImage = null;
      this.errorProvider.SetError(this.buttonAddExisting, resources.GetString("buttonAddExisting.Error"));
      this.buttonAddExisting.Font = null;
      this.errorProvider.SetIconAlignment(this.buttonAddExisting, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonAddExisting.IconAlignment"))));
      this.errorProvider.SetIconPadding(this.buttonAddExisting, ((int)(resources.GetObject("buttonAddExisting.IconPadding"))));
      this.buttonAddExisting.Name = "buttonAddExisting";
      this.buttonAddExisting.UseVisualStyleBackColor = true;
      this.buttonAddExisting.Click += new System.EventHandler(this.buttonAddExisting_Click);
      // 
      // ReportListControl
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add(this.buttonAddExisting);
      this.Controls.Add(this.buttonDelete);
      this.Controls.Add(this.buttonEdit);
      this.Controls.Add(this.buttonAdd);
      this.Controls.Add(this.dgvConfigurations);
      this.DoubleBuffered = true;
      this.errorProvider.SetError(this, resources.GetString("$this.Error"));
      this.Font = null;
      this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
      this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
      this.Name = "ReportListControl";
      ((System.ComponentModel.ISupportInitialize)(this.dgvConfigurations)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
