/*
 * Collects export options and a target Excel file path, then closes with OK so the caller can
 * carry out the export. Load fills the controls with defaults from CablemanagerSettings. Export
 * requires at least one checked category, then stores the chosen folder in CablemanagerSettings
 * and the full path in Cablemanager.FileName before closing. The naming checkbox writes
 * CablemanagerSettings.UseBuildingInNaming on every change, and the user base point radio button
 * turns the pick-point button and coordinate fields on or off.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Cablemanager.Cablemanager
{
    public partial class ExportToCablemanagerForm : Form
    {
        public ExportToCablemanagerForm()
        {
            // InitializeComponent has to run first: it creates every control and sets the base
            // title that the next line extends.
            InitializeComponent();
            this.Text = this.Text + " - TEST 2025";
        }

        private void ExportToCableManagerForm_Load(object sender, EventArgs e)
        {
            this.MaxFillFactorTextBox.Text = CablemanagerSettings.GetDefaultFillFactor().ToString();
            this.MaxWeightFactorTextBox.Text = CablemanagerSettings.GetDefaultWeightFactor().ToString();
            this.SegregationCodeTextBox.Text = CablemanagerSettings.GetDefaultSegregationCode();
            this.ViewRadioButton.Checked = true;
            this.CableTraysCheckBox.Checked = true;
            // The coordinate controls are disabled by hand below because
            // UserBasePointRadioButton_CheckedChanged only runs on a change, and starting
            // unchecked is not one.
            this.InternalBasePointRadioButton.Checked = true;
            this.UserPointButton.Enabled = false;
            this.XCoordLabel.Enabled = false;
            this.YCoordLabel.Enabled = false;
            this.ZCoordLabel.Enabled = false;
            this.XCoordTextBox.Enabled = false;
            this.YCoordTextBox.Enabled = false;
            this.ZCoordTextBox.Enabled = false;
            this.ReferenceInstallationMethodComboBox.Items.AddRange(CablemanagerSettings.GetInstallationMethods());
            // Index 0 needs GetInstallationMethods to return at least one item; an empty array
            // makes this assignment throw ArgumentOutOfRangeException.
            this.ReferenceInstallationMethodComboBox.SelectedIndex = 0;
            // Toggle to fire CheckedChanged so the naming preview is filled in
            this.BuildingCheckBox.Checked = true;
            this.BuildingCheckBox.Checked = false;
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            // Only direct children of the category group box are checked, which holds all twelve
            // category checkboxes.
            if (IsAtLeastOneCategorySelected(this.CategoriesToExportGroupBox.Controls))
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "Excel file (*.xlsx)|*.xlsx";
                saveFileDialog.AddExtension = true;
                saveFileDialog.InitialDirectory = CablemanagerSettings.GetProjectPath();
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Path.GetDirectoryName returns null for a root path, so an empty string is
                    // stored instead.
                    CablemanagerSettings.SetProjectPath(Path.GetDirectoryName(saveFileDialog.FileName) ?? "");
                    Cablemanager.FileName = saveFileDialog.FileName;
                    // The Export button has no DialogResult of its own: only a chosen file closes
                    // the form with OK, so the warning or a dismissed save dialog keeps it open.
                    this.DialogResult = DialogResult.OK;
                    return;
                }
                // The save dialog was dismissed, so this form stays open.
                return;
            }
            ShowError("Nothing to export", "Please select at least one category to export!");
        }

        /// <summary>
        /// Returns true at the first checked CheckBox and skips controls of other types; an empty
        /// collection or one with no checked box gives false.
        /// </summary>
        private bool IsAtLeastOneCategorySelected(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                CheckBox checkBox = control as CheckBox;
                if (checkBox != null && checkBox.Checked)
                {
                    return true;
                }
            }
            return false;
        }

        private void ShowError(string mainInstruction, string mainContent)
        {
            // TitleAutoPrefix is false, so the caption shows exactly the title given here.
            new Autodesk.Revit.UI.TaskDialog("Export To Cablemanager")
            {
                MainIcon = Autodesk.Revit.UI.TaskDialogIcon.TaskDialogIconWarning,
                TitleAutoPrefix = false,
                CommonButtons = Autodesk.Revit.UI.TaskDialogCommonButtons.Ok,
                MainInstruction = mainInstruction,
                MainContent = mainContent
            }.Show();
        }

        /// <summary>
        /// The preview text only shows the chosen name pattern. Because the setting is written on
        /// each change, the toggle in Load always leaves UseBuildingInNaming false when the form
        /// opens.
        /// </summary>
        private void NamingCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.BuildingCheckBox.Checked)
            {
                this.NamingTextBox.Text = "BUILDING_LEVEL_ID";
            }
            else
            {
                this.NamingTextBox.Text = "LEVEL_ID";
            }
            CablemanagerSettings.UseBuildingInNaming = this.BuildingCheckBox.Checked;
        }

        /// <summary>
        /// Runs when the button becomes checked and again when another base point is picked and it
        /// becomes unchecked, so the controls follow the current choice.
        /// </summary>
        private void UserBasePointRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UserBasePointRadioButton.Checked)
            {
                this.UserPointButton.Enabled = true;
                this.XCoordLabel.Enabled = true;
                this.YCoordLabel.Enabled = true;
                this.ZCoordLabel.Enabled = true;
                this.XCoordTextBox.Enabled = true;
                this.YCoordTextBox.Enabled = true;
                this.ZCoordTextBox.Enabled = true;
                return;
            }
            this.UserPointButton.Enabled = false;
            this.XCoordLabel.Enabled = false;
            this.YCoordLabel.Enabled = false;
            this.ZCoordLabel.Enabled = false;
            this.XCoordTextBox.Enabled = false;
            this.YCoordTextBox.Enabled = false;
            this.ZCoordTextBox.Enabled = false;
        }

        private void UserPointButton_Click(object sender, EventArgs e)
        {
            // Hides the form without closing it or setting a DialogResult.
            this.Hide();
        }
    }
}
