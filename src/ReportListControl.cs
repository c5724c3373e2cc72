using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using SelvoVan.CommonClasses;
using SelvoVan.AEReportsXML;
using SelvoVan.AEReportsCommon;
using System.Drawing;

namespace SelvoVan.EmailConfigurationControl
{
  /// <summary>
  /// Another top level control that exposes a single form, this one
  /// to display the list of available reports, and permit manipulation
  /// of those reports as well.
  /// </summary>
  /// <returns></returns>
  public partial class ReportListControl : UserControl
  {
    /// <summary>
    /// Construct an instance of our report list control
    /// </summary>
    /// <returns></returns>
    public ReportListControl()
    {
      InitializeComponent();
      // Must follow InitializeComponent, because the columns whose widths are restored are created
      // there.
      ReadSettings();
      // Column widths are saved when the control is disposed, so they are restored the next time
      // it is built.
      this.Disposed += new EventHandler(ReportListControl_Disposed);
    }

    #region Event handlers
    /// <summary>
    /// Handler for when the user disposes of this form.
    /// Responsible for cleaning itself up.
    /// </summary>
    /// <returns></returns>
    void ReportListControl_Disposed(object sender, EventArgs e)
    {
      WriteSettings();
    }
    /// <summary>
    /// Event that an external view control may subscribe to in order to be notified
    /// when selected rows from our grid change.
    /// </summary>
    /// <returns></returns>
    public event RowSelectedEvent OnRowSelected;

    /// <summary>
    /// Event that an external view control may subscribe to in order to be notified
    /// when the user begins the process of adding a new config.
    /// </summary>
    /// <returns></returns>
    public event AddNewEvent OnAddNew;

    /// <summary>
    /// Event that an external view control may subscribe to in order to be notified
    /// when the user begins the process of deleting an existing config.
    /// </summary>
    /// <returns></returns>
    public event DeleteEvent OnDelete;

    /// <summary>
    /// Event that an external view control may subscribe to in order to be notified
    /// when the user begins the process of editing an existing config.
    /// </summary>
    /// <returns></returns>
    public event EditEvent OnEdit;

    /// <summary>
    /// Method invoked when the selected grid row changes
    /// </summary>
    /// <returns></returns>
    void dgvConfigurations_SelectionChanged(object sender, EventArgs e)
    {
      EventsHelper.Fire(OnRowSelected, this, new EventArgs());
    }
    #endregion

    #region Propertes
    /// <summary>
    /// Get our currently-selected merged config
    /// </summary>
    /// <returns></returns>
    internal ReportAndEmailConfiguration SelectedConfiguration
    {
      get
      {
        if (dgvConfigurations.SelectedRows.Count <= 0)
          return null;

        // Tag always holds the ReportAndEmailConfiguration for its row. MultiSelect is off, so
        // index 0 is the only selected row.
        return (ReportAndEmailConfiguration)dgvConfigurations.SelectedRows[0].Tag;
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// This control offers a disposable setup.  Fix the
    /// disposable bits.
    /// </summary>
    /// <returns></returns>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Write out our local settings
    /// </summary>
    /// <returns></returns>
    void WriteSettings()
    {
      // Save persists the widths immediately. Assigning them alone would not outlast the session.
      Properties.Settings.Default.WidthReportListControlReportName = ColumnReportName.Width;
      Properties.Settings.Default.WidthReportListControlOwner = ColumnOwner.Width;
      Properties.Settings.Default.WidthReportListControlServerName = ColumnServerName.Width;
      Properties.Settings.Default.WidthReportListControlEventName = ColumnEventName.Width;
      Properties.Settings.Default.Save();
    }

    /// <summary>
    /// Read in our local settings
    /// </summary>
    /// <returns></returns>
    void ReadSettings()
    {
      ColumnReportName.Width = Properties.Settings.Default.WidthReportListControlReportName;
      ColumnOwner.Width = Properties.Settings.Default.WidthReportListControlOwner;
      ColumnServerName.Width = Properties.Settings.Default.WidthReportListControlServerName;
      ColumnEventName.Width = Properties.Settings.Default.WidthReportListControlEventName;
    }

    /// <summary>
    /// Set the GUI state based upon the currently selected configuration
    /// </summary>
    /// <returns></returns>
    internal void UpdateGuiState()
    {
      if (SelectedConfiguration == null)
      {
        buttonDelete.Enabled = buttonEdit.Enabled = false;
        return;
      }

      // Edit and delete are disabled whenever the configuration reports a lock. This line does not
      // check who holds the lock.
      buttonDelete.Enabled = buttonEdit.Enabled = !SelectedConfiguration.ReportConfiguration.ConfigurationLock.IsLocked;
    }
    #endregion

    #region Handlers
    /// <summary>
    /// Handler for the Add Button Press.  Create a new template for the user
    /// to edit.
    /// </summary>
    /// <returns></returns>
    private void buttonAdd_Click(object sender, EventArgs e)
    {
      // Clear any template left at the shared path, for example by EditTemplate, so the new report
      // does not start from a previous one.
      if (File.Exists(AEReportsRegistry.AEReportsTemplatePath))
        File.Delete(AEReportsRegistry.AEReportsTemplatePath);
      ReportAndEmailConfiguration config = AEReportsParser.CreateReportTemplate(AEReportsRegistry.AEReportsTemplatePath, AEReportsRegistry.AEReportsAppPath, null, ParentForm);
      // A null result adds nothing and raises no event.
      if (config == null)
        return;

      AddNewReport(config);
    }

    /// <summary>
    /// Handler for the Add Existing Button press.  Get an existing
    /// XML template the user has saved somewhere and plunk it in place.
    /// </summary>
    /// <returns></returns>
    void buttonAddExisting_Click(object sender, EventArgs e)
    {
      ReportAndEmailConfiguration config = LoadReport();
      AddNewReport(config);
    }

    /// <summary>
    /// Add a new report to the local GUI
    /// </summary>
    /// <returns></returns>
    void AddNewReport(ReportAndEmailConfiguration config)
    {
      // Make sure we got one to add
      if (config == null)
        return;

      // Add the config default settings.
      config.ReportConfiguration.ReportName = Properties.EmailConfigurationControlResources.DefaultReportName;
      // A new report is owned by the current user and carries that user's lock until it is saved.
      config.ReportConfiguration.Owner = AEReportsMSMQ.User;
      config.EmailConfiguration.ReportFrequency = Frequency.Daily;
      config.ReportConfiguration.ConfigurationLock.LockOwner = AEReportsMSMQ.User;

      // And add it to the grid
      int rowIdx = dgvConfigurations.Rows.Add(new object[] { config.ReportConfiguration.ReportName, String.Format(Properties.EmailConfigurationControlResources.ReportConfigurationRowLock, config.ReportConfiguration.Owner), 
        config.ReportConfiguration.HostName, config.ReportConfiguration.EventType.Description });
      // The Tag must be set before the current cell changes. Moving the cell selects the row and
      // raises OnRowSelected, and listeners read SelectedConfiguration at that moment.
      dgvConfigurations.Rows[rowIdx].Tag = config;
      // Full-row selection is on, so this selects the new row. OnRowSelected therefore fires
      // before OnAddNew.
      dgvConfigurations.CurrentCell = dgvConfigurations.Rows[rowIdx].Cells[0];
      UpdateLockState(dgvConfigurations.Rows[rowIdx], AEReportsMSMQ.User, true);

      // And let our listeners know
      EventsHelper.Fire(OnAddNew, this, new EventArgs());
    }

    /// <summary>
    /// Routine to handle the gory details of loading a new
    /// report from disk.
    /// </summary>
    /// <returns></returns>
    ReportAndEmailConfiguration LoadReport()
    {
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.Filter = Properties.EmailConfigurationControlResources.LoadReportFileFilter;
        dialog.Title = Properties.EmailConfigurationControlResources.LoadReportFileCaption;
        DialogResult result = dialog.ShowDialog();
        if (result == DialogResult.OK)
          return AEReportsParser.OpenAndParseAEReportsTemplateContent(dialog.FileName, null);
      }
      
      return null;
    }

    /// <summary>
    /// Handler for the edit button
    /// </summary>
    /// <returns></returns>
    void buttonEdit_Click(object sender, EventArgs e)
    {
      if (SelectedConfiguration == null)
        return;

      EventsHelper.Fire(OnEdit, this, new EventArgs());
    }

    /// <summary>
    /// Handler for our delete button
    /// </summary>
    /// <returns></returns>
    void buttonDelete_Click(object sender, EventArgs e)
    {
      if (SelectedConfiguration == null)
        return;

      if (DialogResult.No == MessageBox.Show(String.Format(Properties.EmailConfigurationControlResources.ReportConfigurationDeleteConfirmation, SelectedConfiguration.ReportConfiguration.ReportName), Properties.EmailConfigurationControlResources.ReportConfigurationDeleteCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
        return;

      EventsHelper.Fire(OnDelete, this, new EventArgs());
    } 
    #endregion

    // The italic font of locked rows, made once and shared by their cells.
    Font lockedFont;

    /// <summary>
    /// Update our local GUI lock state for the specified user
    /// </summary>
    /// <returns></returns>
    void UpdateLockState(DataGridViewRow row, string user, bool locked)
    {
      DataGridViewCellStyle style = new DataGridViewCellStyle()
      {
        ForeColor = locked && !LockableUserControl.IsUserMe(user) ? Color.Red : Color.Black,
        Font = locked ? lockedFont ?? (lockedFont = new Font(this.Parent.Font, FontStyle.Italic)) : this.Parent.Font
      };

      // An empty user leaves the owner cell unchanged. The lost-connection reset relies on this
      // and clears only the styling.
      if (!String.IsNullOrEmpty(user))
      {
        if (locked)
          row.Cells[ColumnOwner.Name].Value = String.Format(Properties.EmailConfigurationControlResources.ReportConfigurationRowLock, user);
        else
          row.Cells[ColumnOwner.Name].Value = user;
      }

      foreach (DataGridViewCell cell in row.Cells)
        cell.Style = style;

      ReportAndEmailConfiguration config = (ReportAndEmailConfiguration)row.Tag;
      // The Tag can be null when rows are added without one, so the lock model is updated only
      // when a config is attached.
      if (config != null)
      {
        if (locked)
          config.ReportConfiguration.ConfigurationLock.LockOwner = user;
        else
          config.ReportConfiguration.ConfigurationLock.Reset();
      }
    }

    #region Public methods
    /// <summary>
    /// Set the GUI from the specified configuration.
    /// </summary>
    /// <returns></returns>
    internal delegate void SetGuiFromConfigDel(ReportAndEmailConfiguration config);
    internal void SetGuiFromConfig(AEReportsEmailConfiguration config)
    {
      dgvConfigurations.Rows.Clear();
      foreach (ReportConfiguration reportConfiguration in config.ReportConfigurations)
      {
        foreach (Guid id in reportConfiguration.EmailConfigurationIds)
        {
          foreach (EmailConfiguration emailConfiguration in config.EmailConfigurations)
          {
            // GUIDs are compared as case-insensitive strings. Each matching report/email pair gets
            // its own row, so one report with several email IDs produces several rows that share a
            // ReportId.
            if (String.Compare(id.ToString(), emailConfiguration.EmailConfigurationId.ToString(), true) == 0)
            {
              ReportAndEmailConfiguration reportAndEmailConfiguration = new ReportAndEmailConfiguration(reportConfiguration, emailConfiguration);
              int rowIdx = dgvConfigurations.Rows.Add(new object[] { reportConfiguration.ReportName, reportConfiguration.Owner, 
                reportConfiguration.HostName, reportConfiguration.EventType.Description });
              dgvConfigurations.Rows[rowIdx].Tag = reportAndEmailConfiguration;
              UpdateLockState(dgvConfigurations.Rows[rowIdx], reportConfiguration.ConfigurationLock.LockOwner, reportConfiguration.ConfigurationLock.IsLocked);
            }
          }
        }
      }

      // Clearing and refilling may leave no selection. The first row is selected and listeners are
      // notified explicitly, so the detail view follows the new list.
      if (dgvConfigurations.Rows.Count > 0)
      {
        dgvConfigurations.Rows[0].Selected = true;
        EventsHelper.Fire(OnRowSelected, this, new EventArgs());
      }
    }

    /// <summary>
    /// Set the report GUI based upon the specified configuration
    /// </summary>
    /// <returns></returns>
    internal void SetGuiFromConfig(ReportAndEmailConfiguration config)
    {
      // Remote updates can arrive off the UI thread. The call is marshalled back onto it before
      // the grid is touched.
      if (InvokeRequired)
      {
        SetGuiFromConfigDel d = new SetGuiFromConfigDel(SetGuiFromConfig);
        Invoke(d, new object[] { config });
        return;
      }

      // We need to find out whether we have an existing report configuration, or
      // whether we're in the process of removing one that we used to have.
      bool found = false;
      DataGridViewRow row = null;
      foreach (DataGridViewRow dgvRow in dgvConfigurations.Rows)
      {
        ReportAndEmailConfiguration dgvRowConfig = (ReportAndEmailConfiguration)dgvRow.Tag;
        // Only the first row with this ReportId is updated or removed, because both branches break
        // out of the loop.
        if (config.ReportConfiguration.ReportId.CompareTo(dgvRowConfig.ReportConfiguration.ReportId) == 0)
        {
          // A config with no email part signals that the report was removed rather than changed.
          if (config.EmailConfiguration == null)
          {
            row = dgvRow;
            break;
          }

          found = true;
          dgvRow.Cells[ColumnReportName.Name].Value = config.ReportConfiguration.ReportName;
          dgvRow.Cells[ColumnOwner.Name].Value = config.ReportConfiguration.Owner;
          dgvRow.Cells[ColumnServerName.Name].Value = config.ReportConfiguration.HostName;
          dgvRow.Cells[ColumnEventName.Name].Value = config.ReportConfiguration.EventType.Description;
          dgvRow.Tag = config;
          UpdateLockState(dgvRow, config.ReportConfiguration.ConfigurationLock.LockOwner, config.ReportConfiguration.ConfigurationLock.IsLocked);
          break;
        }
      }

      // The removal waits until the loop ends because the collection being enumerated must not be
      // modified inside it.
      if (row != null)
      {
        dgvConfigurations.Rows.Remove(row);
        return;
      }

      // A ReportId not yet in the grid is appended as a new row, unless the notice removes it.
      if (!found && config.EmailConfiguration != null)
      {
        // Add the new report to the GUI
        int rowIdx = dgvConfigurations.Rows.Add(new object[] { config.ReportConfiguration.ReportName, config.ReportConfiguration.Owner, 
            config.ReportConfiguration.HostName, config.ReportConfiguration.EventType.Description });
        dgvConfigurations.Rows[rowIdx].Tag = config;
        UpdateLockState(dgvConfigurations.Rows[rowIdx], config.ReportConfiguration.ConfigurationLock.LockOwner, config.ReportConfiguration.ConfigurationLock.IsLocked);
      }
    }

    /// <summary>
    /// Delete the specified config
    /// </summary>
    /// <returns></returns>
    protected delegate void DeleteConfigDel(Guid reportId);
    internal void DeleteConfig(Guid reportId)
    {
      // Marshalled to the UI thread for the same reason as SetGuiFromConfig.
      if (InvokeRequired)
      {
        DeleteConfigDel d = new DeleteConfigDel(DeleteConfig);
        Invoke(d, new object[] { reportId });
        return;
      }

      // Find the report
      DataGridViewRow row = null;
      foreach (DataGridViewRow dgvRow in dgvConfigurations.Rows)
      {
        ReportAndEmailConfiguration dgvRowConfig = (ReportAndEmailConfiguration)dgvRow.Tag;
        Guid dgvRowReportId = dgvRowConfig.ReportConfiguration.ReportId;
        if (dgvRowReportId.CompareTo(reportId) == 0)
        {
          row = dgvRow;
          break;
        }
      }

      // Fully remove, if a row still holds it
      if (row != null)
        dgvConfigurations.Rows.Remove(row);
      // Listeners are told the selection changed, because removing the selected row leaves them
      // showing a config that no longer exists.
      EventsHelper.Fire(OnRowSelected, this, new EventArgs());
    }

    /// <summary>
    /// Check for a duplicate report name
    /// </summary>
    /// <returns></returns>
    internal bool IsDuplicateReportName(string reportName)
    {
      foreach (DataGridViewRow row in dgvConfigurations.Rows)
      {
        // The comparison ignores case. The selected row is skipped, so a report keeping its own
        // name while being edited is not counted as a duplicate.
        if (String.Compare(row.Cells[ColumnReportName.Name].Value.ToString(), reportName, true) == 0 && !row.Selected)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Save off the current template, and open it for editing.  Return the template
    /// we edit as our result, so we can save off any changes to our report list.
    /// </summary>
    /// <returns></returns>
    internal ReportAndEmailConfiguration EditTemplate()
    {
      // Write our current template, and open it for edit
      AEReportsParser.WriteReportTemplate(AEReportsRegistry.AEReportsTemplatePath, SelectedConfiguration);
      // The selected config is written to the shared template path first, so the editor opens its
      // current content. The return value is the edited config for the caller to save.
      return AEReportsParser.CreateReportTemplate(AEReportsRegistry.AEReportsTemplatePath, AEReportsRegistry.AEReportsAppPath, SelectedConfiguration, ParentForm);
    }

    /// <summary>
    /// Update our local GUI lock state for the specified user
    /// </summary>
    /// <returns></returns>
    internal void UpdateLockState(LockEventArgs lockEvent)
    {
      foreach (DataGridViewRow row in dgvConfigurations.Rows)
      {
        ReportAndEmailConfiguration config = (ReportAndEmailConfiguration)row.Tag;
        if (String.Compare(lockEvent.ConfigurationId, config.ReportConfiguration.ReportId.ToString(), true) != 0)
          continue;

        // Any state that includes the Lock flag counts as locked, and every other state counts as
        // unlocked.
        UpdateLockState(row, lockEvent.User, ((lockEvent.LockState & LockState.Lock) != LockState.None));
        break;
      }
    }

    /// <summary>
    /// Remove all locks, regardless of who originated them.  Used when we've lost
    /// a connection.
    /// </summary>
    /// <returns></returns>
    internal void ResetLockStateOnLostConnection()
    {
      foreach (DataGridViewRow row in dgvConfigurations.Rows)
      {
        ReportAndEmailConfiguration config = (ReportAndEmailConfiguration)row.Tag;
        // The lock is cleared in the model here. Passing an empty user below also keeps the owner
        // cell text and resets only the styling.
        config.ReportConfiguration.ConfigurationLock.Reset();
        UpdateLockState(row, String.Empty, false);
      }
    } 
    #endregion
  }
}
