using System.ComponentModel;

namespace Cablemanager.Cablemanager
{
    partial class ExportToCablemanagerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToCablemanagerForm));
            this.MainPanel = new System.Windows.Forms.Panel();
            this.BasePointGroupBox = new System.Windows.Forms.GroupBox();
            this.UserPointButton = new System.Windows.Forms.Button();
            this.UserBasePointRadioButton = new System.Windows.Forms.RadioButton();
            this.SurveyBasePointRadioButton = new System.Windows.Forms.RadioButton();
            this.ProjectBasePointRadioButton = new System.Windows.Forms.RadioButton();
            this.InternalBasePointRadioButton = new System.Windows.Forms.RadioButton();
            this.ZCoordLabel = new System.Windows.Forms.Label();
            this.YCoordLabel = new System.Windows.Forms.Label();
            this.ZCoordTextBox = new System.Windows.Forms.TextBox();
            this.YCoordTextBox = new System.Windows.Forms.TextBox();
            this.XCoordTextBox = new System.Windows.Forms.TextBox();
            this.XCoordLabel = new System.Windows.Forms.Label();
            this.NodeNamingGroupBox = new System.Windows.Forms.GroupBox();
            this.NamingTextBox = new System.Windows.Forms.TextBox();
            this.BuildingCheckBox = new System.Windows.Forms.CheckBox();
            this.ExportGroupBox = new System.Windows.Forms.GroupBox();
            this.ProjectRadioButton = new System.Windows.Forms.RadioButton();
            this.ViewRadioButton = new System.Windows.Forms.RadioButton();
            this.CablewaySettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.ReferenceInstallationMethodComboBox = new System.Windows.Forms.ComboBox();
            this.ReferenceInstallationMethodLabel = new System.Windows.Forms.Label();
            this.SegregationCodeTextBox = new System.Windows.Forms.TextBox();
            this.SegregationCodeLabel = new System.Windows.Forms.Label();
            this.MaxFillFactorTextBox = new System.Windows.Forms.TextBox();
            this.MaxFillFactorLabel = new System.Windows.Forms.Label();
            this.MaxWeightFactorLabel = new System.Windows.Forms.Label();
            this.MaxWeightFactorTextBox = new System.Windows.Forms.TextBox();
            this.CategoriesToExportGroupBox = new System.Windows.Forms.GroupBox();
            this.TelephoneDevicesCheckBox = new System.Windows.Forms.CheckBox();
            this.SecurityDevicesCheckBox = new System.Windows.Forms.CheckBox();
            this.NurseCallCheckBox = new System.Windows.Forms.CheckBox();
            this.FireAlarmCheckBox = new System.Windows.Forms.CheckBox();
            this.DataDevicesCheckBox = new System.Windows.Forms.CheckBox();
            this.CommunicationDevicesCheckBox = new System.Windows.Forms.CheckBox();
            this.LightingDevicesCheckBox = new System.Windows.Forms.CheckBox();
            this.LightingFixturesCheckBox = new System.Windows.Forms.CheckBox();
            this.ElectricalFixturesCheckBox = new System.Windows.Forms.CheckBox();
            this.ElectricalEquipmentCheckBox = new System.Windows.Forms.CheckBox();
            this.CableTraysCheckBox = new System.Windows.Forms.CheckBox();
            this.ConduitsCheckBox = new System.Windows.Forms.CheckBox();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.ExportButton = new System.Windows.Forms.Button();
            this.ClButton = new System.Windows.Forms.Button();
            this.MainPanel.SuspendLayout();
            this.BasePointGroupBox.SuspendLayout();
            this.NodeNamingGroupBox.SuspendLayout();
            this.ExportGroupBox.SuspendLayout();
            this.CablewaySettingsGroupBox.SuspendLayout();
            this.CategoriesToExportGroupBox.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.BasePointGroupBox);
            this.MainPanel.Controls.Add(this.NodeNamingGroupBox);
            this.MainPanel.Controls.Add(this.ExportGroupBox);
            this.MainPanel.Controls.Add(this.CablewaySettingsGroupBox);
            this.MainPanel.Controls.Add(this.CategoriesToExportGroupBox);
            this.MainPanel.Controls.Add(this.BottomPanel);
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPanel.Location = new System.Drawing.Point(0, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(639, 371);
            this.MainPanel.TabIndex = 0;
            // 
            // BasePointGroupBox
            // 
            this.BasePointGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BasePointGroupBox.Controls.Add(this.UserPointButton);
            this.BasePointGroupBox.Controls.Add(this.UserBasePointRadioButton);
            this.BasePointGroupBox.Controls.Add(this.SurveyBasePointRadioButton);
            this.BasePointGroupBox.Controls.Add(this.ProjectBasePointRadioButton);
            this.BasePointGroupBox.Controls.Add(this.InternalBasePointRadioButton);
            this.BasePointGroupBox.Controls.Add(this.ZCoordLabel);
            this.BasePointGroupBox.Controls.Add(this.YCoordLabel);
            this.BasePointGroupBox.Controls.Add(this.ZCoordTextBox);
            this.BasePointGroupBox.Controls.Add(this.YCoordTextBox);
            this.BasePointGroupBox.Controls.Add(this.XCoordTextBox);
            this.BasePointGroupBox.Controls.Add(this.XCoordLabel);
            this.BasePointGroupBox.Location = new System.Drawing.Point(483, 12);
            this.BasePointGroupBox.Name = "BasePointGroupBox";
            this.BasePointGroupBox.Size = new System.Drawing.Size(144, 308);
            this.BasePointGroupBox.TabIndex = 10;
            this.BasePointGroupBox.TabStop = false;
            this.BasePointGroupBox.Text = "Select Basepoint";
            // 
            // UserPointButton
            // 
            this.UserPointButton.Location = new System.Drawing.Point(7, 115);
            this.UserPointButton.Name = "UserPointButton";
            this.UserPointButton.Size = new System.Drawing.Size(131, 23);
            this.UserPointButton.TabIndex = 3;
            this.UserPointButton.Text = "Pick Point";
            this.UserPointButton.UseVisualStyleBackColor = true;
            this.UserPointButton.Visible = false;
            this.UserPointButton.Click += new System.EventHandler(this.UserPointButton_Click);
            // 
            // UserBasePointRadioButton
            // 
            this.UserBasePointRadioButton.AutoSize = true;
            this.UserBasePointRadioButton.Location = new System.Drawing.Point(7, 91);
            this.UserBasePointRadioButton.Name = "UserBasePointRadioButton";
            this.UserBasePointRadioButton.Size = new System.Drawing.Size(101, 17);
            this.UserBasePointRadioButton.TabIndex = 2;
            this.UserBasePointRadioButton.TabStop = true;
            this.UserBasePointRadioButton.Text = "User Base Point";
            this.UserBasePointRadioButton.UseVisualStyleBackColor = true;
            this.UserBasePointRadioButton.Visible = false;
            this.UserBasePointRadioButton.CheckedChanged += new System.EventHandler(this.UserBasePointRadioButton_CheckedChanged);
            // 
            // SurveyBasePointRadioButton
            // 
            this.SurveyBasePointRadioButton.AutoSize = true;
            this.SurveyBasePointRadioButton.Location = new System.Drawing.Point(7, 67);
            this.SurveyBasePointRadioButton.Name = "SurveyBasePointRadioButton";
            this.SurveyBasePointRadioButton.Size = new System.Drawing.Size(112, 17);
            this.SurveyBasePointRadioButton.TabIndex = 2;
            this.SurveyBasePointRadioButton.TabStop = true;
            this.SurveyBasePointRadioButton.Text = "Survey Base Point";
            this.SurveyBasePointRadioButton.UseVisualStyleBackColor = true;
            // 
            // ProjectBasePointRadioButton
            // 
            this.ProjectBasePointRadioButton.AutoSize = true;
            this.ProjectBasePointRadioButton.Location = new System.Drawing.Point(7, 43);
            this.ProjectBasePointRadioButton.Name = "ProjectBasePointRadioButton";
            this.ProjectBasePointRadioButton.Size = new System.Drawing.Size(112, 17);
            this.ProjectBasePointRadioButton.TabIndex = 1;
            this.ProjectBasePointRadioButton.TabStop = true;
            this.ProjectBasePointRadioButton.Text = "Project Base Point";
            this.ProjectBasePointRadioButton.UseVisualStyleBackColor = true;
            // 
            // InternalBasePointRadioButton
            // 
            this.InternalBasePointRadioButton.AutoSize = true;
            this.InternalBasePointRadioButton.Location = new System.Drawing.Point(7, 19);
            this.InternalBasePointRadioButton.Name = "InternalBasePointRadioButton";
            this.InternalBasePointRadioButton.Size = new System.Drawing.Size(114, 17);
            this.InternalBasePointRadioButton.TabIndex = 0;
            this.InternalBasePointRadioButton.TabStop = true;
            this.InternalBasePointRadioButton.Text = "Internal Base Point";
            this.InternalBasePointRadioButton.UseVisualStyleBackColor = true;
            // 
            // ZCoordLabel
            // 
            this.ZCoordLabel.AutoSize = true;
            this.ZCoordLabel.Location = new System.Drawing.Point(6, 200);
            this.ZCoordLabel.Name = "ZCoordLabel";
            this.ZCoordLabel.Size = new System.Drawing.Size(17, 13);
            this.ZCoordLabel.TabIndex = 1;
            this.ZCoordLabel.Text = "Z:";
            this.ZCoordLabel.Visible = false;
            // 
            // YCoordLabel
            // 
            this.YCoordLabel.AutoSize = true;
            this.YCoordLabel.Location = new System.Drawing.Point(6, 174);
            this.YCoordLabel.Name = "YCoordLabel";
            this.YCoordLabel.Size = new System.Drawing.Size(17, 13);
            this.YCoordLabel.TabIndex = 1;
            this.YCoordLabel.Text = "Y:";
            this.YCoordLabel.Visible = false;
            // 
            // ZCoordTextBox
            // 
            this.ZCoordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ZCoordTextBox.Location = new System.Drawing.Point(29, 196);
            this.ZCoordTextBox.Name = "ZCoordTextBox";
            this.ZCoordTextBox.Size = new System.Drawing.Size(108, 20);
            this.ZCoordTextBox.TabIndex = 0;
            this.ZCoordTextBox.Visible = false;
            // 
            // YCoordTextBox
            // 
            this.YCoordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.YCoordTextBox.Location = new System.Drawing.Point(29, 170);
            this.YCoordTextBox.Name = "YCoordTextBox";
            this.YCoordTextBox.Size = new System.Drawing.Size(108, 20);
            this.YCoordTextBox.TabIndex = 0;
            this.YCoordTextBox.Visible = false;
            // 
            // XCoordTextBox
            // 
            this.XCoordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.XCoordTextBox.Location = new System.Drawing.Point(29, 144);
            this.XCoordTextBox.Name = "XCoordTextBox";
            this.XCoordTextBox.Size = new System.Drawing.Size(108, 20);
            this.XCoordTextBox.TabIndex = 0;
            this.XCoordTextBox.Visible = false;
            // 
            // XCoordLabel
            // 
            this.XCoordLabel.AutoSize = true;
            this.XCoordLabel.Location = new System.Drawing.Point(6, 148);
            this.XCoordLabel.Name = "XCoordLabel";
            this.XCoordLabel.Size = new System.Drawing.Size(17, 13);
            this.XCoordLabel.TabIndex = 1;
            this.XCoordLabel.Text = "X:";
            this.XCoordLabel.Visible = false;
            // 
            // NodeNamingGroupBox
            // 
            this.NodeNamingGroupBox.Controls.Add(this.NamingTextBox);
            this.NodeNamingGroupBox.Controls.Add(this.BuildingCheckBox);
            this.NodeNamingGroupBox.Location = new System.Drawing.Point(240, 170);
            this.NodeNamingGroupBox.Name = "NodeNamingGroupBox";
            this.NodeNamingGroupBox.Size = new System.Drawing.Size(231, 77);
            this.NodeNamingGroupBox.TabIndex = 9;
            this.NodeNamingGroupBox.TabStop = false;
            this.NodeNamingGroupBox.Text = "Node Naming";
            // 
            // NamingTextBox
            // 
            this.NamingTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NamingTextBox.Location = new System.Drawing.Point(7, 44);
            this.NamingTextBox.Name = "NamingTextBox";
            this.NamingTextBox.ReadOnly = true;
            this.NamingTextBox.Size = new System.Drawing.Size(218, 20);
            this.NamingTextBox.TabIndex = 1;
            // 
            // BuildingCheckBox
            // 
            this.BuildingCheckBox.AutoSize = true;
            this.BuildingCheckBox.Location = new System.Drawing.Point(7, 20);
            this.BuildingCheckBox.Name = "BuildingCheckBox";
            this.BuildingCheckBox.Size = new System.Drawing.Size(206, 17);
            this.BuildingCheckBox.TabIndex = 0;
            this.BuildingCheckBox.Text = "Use \'Building\' parameter in node name";
            this.BuildingCheckBox.UseVisualStyleBackColor = true;
            this.BuildingCheckBox.CheckedChanged += new System.EventHandler(this.NamingCheckBox_CheckedChanged);
            // 
            // ExportGroupBox
            // 
            this.ExportGroupBox.Controls.Add(this.ProjectRadioButton);
            this.ExportGroupBox.Controls.Add(this.ViewRadioButton);
            this.ExportGroupBox.Location = new System.Drawing.Point(240, 253);
            this.ExportGroupBox.Name = "ExportGroupBox";
            this.ExportGroupBox.Size = new System.Drawing.Size(231, 67);
            this.ExportGroupBox.TabIndex = 6;
            this.ExportGroupBox.TabStop = false;
            this.ExportGroupBox.Text = "Export All Instances";
            // 
            // ProjectRadioButton
            // 
            this.ProjectRadioButton.AutoSize = true;
            this.ProjectRadioButton.Location = new System.Drawing.Point(7, 44);
            this.ProjectRadioButton.Name = "ProjectRadioButton";
            this.ProjectRadioButton.Size = new System.Drawing.Size(100, 17);
            this.ProjectRadioButton.TabIndex = 1;
            this.ProjectRadioButton.TabStop = true;
            this.ProjectRadioButton.Text = "In Entire Project";
            this.ProjectRadioButton.UseVisualStyleBackColor = true;
            // 
            // ViewRadioButton
            // 
            this.ViewRadioButton.AutoSize = true;
            this.ViewRadioButton.Location = new System.Drawing.Point(7, 20);
            this.ViewRadioButton.Name = "ViewRadioButton";
            this.ViewRadioButton.Size = new System.Drawing.Size(93, 17);
            this.ViewRadioButton.TabIndex = 0;
            this.ViewRadioButton.TabStop = true;
            this.ViewRadioButton.Text = "Visible In View";
            this.ViewRadioButton.UseVisualStyleBackColor = true;
            // 
            // CablewaySettingsGroupBox
            // 
            this.CablewaySettingsGroupBox.Controls.Add(this.ReferenceInstallationMethodComboBox);
            this.CablewaySettingsGroupBox.Controls.Add(this.ReferenceInstallationMethodLabel);
            this.CablewaySettingsGroupBox.Controls.Add(this.SegregationCodeTextBox);
            this.CablewaySettingsGroupBox.Controls.Add(this.SegregationCodeLabel);
            this.CablewaySettingsGroupBox.Controls.Add(this.MaxFillFactorTextBox);
            this.CablewaySettingsGroupBox.Controls.Add(this.MaxFillFactorLabel);
            this.CablewaySettingsGroupBox.Controls.Add(this.MaxWeightFactorLabel);
            this.CablewaySettingsGroupBox.Controls.Add(this.MaxWeightFactorTextBox);
            this.CablewaySettingsGroupBox.Location = new System.Drawing.Point(240, 12);
            this.CablewaySettingsGroupBox.Name = "CablewaySettingsGroupBox";
            this.CablewaySettingsGroupBox.Size = new System.Drawing.Size(231, 152);
            this.CablewaySettingsGroupBox.TabIndex = 5;
            this.CablewaySettingsGroupBox.TabStop = false;
            this.CablewaySettingsGroupBox.Text = "Default Cableway Values";
            // 
            // ReferenceInstallationMethodComboBox
            // 
            this.ReferenceInstallationMethodComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ReferenceInstallationMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ReferenceInstallationMethodComboBox.FormattingEnabled = true;
            this.ReferenceInstallationMethodComboBox.Location = new System.Drawing.Point(10, 116);
            this.ReferenceInstallationMethodComboBox.Name = "ReferenceInstallationMethodComboBox";
            this.ReferenceInstallationMethodComboBox.Size = new System.Drawing.Size(215, 21);
            this.ReferenceInstallationMethodComboBox.TabIndex = 7;
            // 
            // ReferenceInstallationMethodLabel
            // 
            this.ReferenceInstallationMethodLabel.AutoSize = true;
            this.ReferenceInstallationMethodLabel.Location = new System.Drawing.Point(7, 100);
            this.ReferenceInstallationMethodLabel.Name = "ReferenceInstallationMethodLabel";
            this.ReferenceInstallationMethodLabel.Size = new System.Drawing.Size(152, 13);
            this.ReferenceInstallationMethodLabel.TabIndex = 6;
            this.ReferenceInstallationMethodLabel.Text = "Reference Installation Method:";
            // 
            // SegregationCodeTextBox
            // 
            this.SegregationCodeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SegregationCodeTextBox.Location = new System.Drawing.Point(150, 70);
            this.SegregationCodeTextBox.Name = "SegregationCodeTextBox";
            this.SegregationCodeTextBox.Size = new System.Drawing.Size(75, 20);
            this.SegregationCodeTextBox.TabIndex = 5;
            // 
            // SegregationCodeLabel
            // 
            this.SegregationCodeLabel.AutoSize = true;
            this.SegregationCodeLabel.Location = new System.Drawing.Point(7, 74);
            this.SegregationCodeLabel.Name = "SegregationCodeLabel";
            this.SegregationCodeLabel.Size = new System.Drawing.Size(95, 13);
            this.SegregationCodeLabel.TabIndex = 4;
            this.SegregationCodeLabel.Text = "Segregation Code:";
            // 
            // MaxFillFactorTextBox
            // 
            this.MaxFillFactorTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MaxFillFactorTextBox.Location = new System.Drawing.Point(150, 44);
            this.MaxFillFactorTextBox.Name = "MaxFillFactorTextBox";
            this.MaxFillFactorTextBox.Size = new System.Drawing.Size(75, 20);
            this.MaxFillFactorTextBox.TabIndex = 3;
            // 
            // MaxFillFactorLabel
            // 
            this.MaxFillFactorLabel.AutoSize = true;
            this.MaxFillFactorLabel.Location = new System.Drawing.Point(7, 48);
            this.MaxFillFactorLabel.Name = "MaxFillFactorLabel";
            this.MaxFillFactorLabel.Size = new System.Drawing.Size(78, 13);
            this.MaxFillFactorLabel.TabIndex = 2;
            this.MaxFillFactorLabel.Text = "Max Fill Factor:";
            // 
            // MaxWeightFactorLabel
            // 
            this.MaxWeightFactorLabel.AutoSize = true;
            this.MaxWeightFactorLabel.Location = new System.Drawing.Point(7, 22);
            this.MaxWeightFactorLabel.Name = "MaxWeightFactorLabel";
            this.MaxWeightFactorLabel.Size = new System.Drawing.Size(100, 13);
            this.MaxWeightFactorLabel.TabIndex = 1;
            this.MaxWeightFactorLabel.Text = "Max Weight Factor:";
            // 
            // MaxWeightFactorTextBox
            // 
            this.MaxWeightFactorTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MaxWeightFactorTextBox.Location = new System.Drawing.Point(150, 18);
            this.MaxWeightFactorTextBox.Name = "MaxWeightFactorTextBox";
            this.MaxWeightFactorTextBox.Size = new System.Drawing.Size(75, 20);
            this.MaxWeightFactorTextBox.TabIndex = 0;
            // 
            // CategoriesToExportGroupBox
            // 
            this.CategoriesToExportGroupBox.Controls.Add(this.TelephoneDevicesCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.SecurityDevicesCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.NurseCallCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.FireAlarmCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.DataDevicesCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.CommunicationDevicesCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.LightingDevicesCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.LightingFixturesCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.ElectricalFixturesCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.ElectricalEquipmentCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.CableTraysCheckBox);
            this.CategoriesToExportGroupBox.Controls.Add(this.ConduitsCheckBox);
            this.CategoriesToExportGroupBox.Location = new System.Drawing.Point(12, 12);
            this.CategoriesToExportGroupBox.Name = "CategoriesToExportGroupBox";
            this.CategoriesToExportGroupBox.Size = new System.Drawing.Size(216, 308);
            this.CategoriesToExportGroupBox.TabIndex = 1;
            this.CategoriesToExportGroupBox.TabStop = false;
            this.CategoriesToExportGroupBox.Text = "Categories To Export";
            // 
            // TelephoneDevicesCheckBox
            // 
            this.TelephoneDevicesCheckBox.AutoSize = true;
            this.TelephoneDevicesCheckBox.Location = new System.Drawing.Point(6, 283);
            this.TelephoneDevicesCheckBox.Name = "TelephoneDevicesCheckBox";
            this.TelephoneDevicesCheckBox.Size = new System.Drawing.Size(119, 17);
            this.TelephoneDevicesCheckBox.TabIndex = 5;
            this.TelephoneDevicesCheckBox.Text = "Telephone Devices";
            this.TelephoneDevicesCheckBox.UseVisualStyleBackColor = true;
            // 
            // SecurityDevicesCheckBox
            // 
            this.SecurityDevicesCheckBox.AutoSize = true;
            this.SecurityDevicesCheckBox.Location = new System.Drawing.Point(6, 259);
            this.SecurityDevicesCheckBox.Name = "SecurityDevicesCheckBox";
            this.SecurityDevicesCheckBox.Size = new System.Drawing.Size(106, 17);
            this.SecurityDevicesCheckBox.TabIndex = 5;
            this.SecurityDevicesCheckBox.Text = "Security Devices";
            this.SecurityDevicesCheckBox.UseVisualStyleBackColor = true;
            // 
            // NurseCallCheckBox
            // 
            this.NurseCallCheckBox.AutoSize = true;
            this.NurseCallCheckBox.Location = new System.Drawing.Point(6, 235);
            this.NurseCallCheckBox.Name = "NurseCallCheckBox";
            this.NurseCallCheckBox.Size = new System.Drawing.Size(116, 17);
            this.NurseCallCheckBox.TabIndex = 5;
            this.NurseCallCheckBox.Text = "Nurse Call Devices";
            this.NurseCallCheckBox.UseVisualStyleBackColor = true;
            // 
            // FireAlarmCheckBox
            // 
            this.FireAlarmCheckBox.AutoSize = true;
            this.FireAlarmCheckBox.Location = new System.Drawing.Point(6, 211);
            this.FireAlarmCheckBox.Name = "FireAlarmCheckBox";
            this.FireAlarmCheckBox.Size = new System.Drawing.Size(114, 17);
            this.FireAlarmCheckBox.TabIndex = 5;
            this.FireAlarmCheckBox.Text = "Fire Alarm Devices";
            this.FireAlarmCheckBox.UseVisualStyleBackColor = true;
            // 
            // DataDevicesCheckBox
            // 
            this.DataDevicesCheckBox.AutoSize = true;
            this.DataDevicesCheckBox.Location = new System.Drawing.Point(6, 187);
            this.DataDevicesCheckBox.Name = "DataDevicesCheckBox";
            this.DataDevicesCheckBox.Size = new System.Drawing.Size(91, 17);
            this.DataDevicesCheckBox.TabIndex = 5;
            this.DataDevicesCheckBox.Text = "Data Devices";
            this.DataDevicesCheckBox.UseVisualStyleBackColor = true;
            // 
            // CommunicationDevicesCheckBox
            // 
            this.CommunicationDevicesCheckBox.AutoSize = true;
            this.CommunicationDevicesCheckBox.Location = new System.Drawing.Point(6, 163);
            this.CommunicationDevicesCheckBox.Name = "CommunicationDevicesCheckBox";
            this.CommunicationDevicesCheckBox.Size = new System.Drawing.Size(140, 17);
            this.CommunicationDevicesCheckBox.TabIndex = 5;
            this.CommunicationDevicesCheckBox.Text = "Communication Devices";
            this.CommunicationDevicesCheckBox.UseVisualStyleBackColor = true;
            // 
            // LightingDevicesCheckBox
            // 
            this.LightingDevicesCheckBox.AutoSize = true;
            this.LightingDevicesCheckBox.Location = new System.Drawing.Point(6, 139);
            this.LightingDevicesCheckBox.Name = "LightingDevicesCheckBox";
            this.LightingDevicesCheckBox.Size = new System.Drawing.Size(105, 17);
            this.LightingDevicesCheckBox.TabIndex = 5;
            this.LightingDevicesCheckBox.Text = "Lighting Devices";
            this.LightingDevicesCheckBox.UseVisualStyleBackColor = true;
            // 
            // LightingFixturesCheckBox
            // 
            this.LightingFixturesCheckBox.AutoSize = true;
            this.LightingFixturesCheckBox.Location = new System.Drawing.Point(6, 115);
            this.LightingFixturesCheckBox.Name = "LightingFixturesCheckBox";
            this.LightingFixturesCheckBox.Size = new System.Drawing.Size(102, 17);
            this.LightingFixturesCheckBox.TabIndex = 5;
            this.LightingFixturesCheckBox.Text = "Lighting Fixtures";
            this.LightingFixturesCheckBox.UseVisualStyleBackColor = true;
            // 
            // ElectricalFixturesCheckBox
            // 
            this.ElectricalFixturesCheckBox.AutoSize = true;
            this.ElectricalFixturesCheckBox.Location = new System.Drawing.Point(6, 91);
            this.ElectricalFixturesCheckBox.Name = "ElectricalFixturesCheckBox";
            this.ElectricalFixturesCheckBox.Size = new System.Drawing.Size(108, 17);
            this.ElectricalFixturesCheckBox.TabIndex = 4;
            this.ElectricalFixturesCheckBox.Text = "Electrical Fixtures";
            this.ElectricalFixturesCheckBox.UseVisualStyleBackColor = true;
            // 
            // ElectricalEquipmentCheckBox
            // 
            this.ElectricalEquipmentCheckBox.AutoSize = true;
            this.ElectricalEquipmentCheckBox.Location = new System.Drawing.Point(6, 67);
            this.ElectricalEquipmentCheckBox.Name = "ElectricalEquipmentCheckBox";
            this.ElectricalEquipmentCheckBox.Size = new System.Drawing.Size(122, 17);
            this.ElectricalEquipmentCheckBox.TabIndex = 3;
            this.ElectricalEquipmentCheckBox.Text = "Electrical Equipment";
            this.ElectricalEquipmentCheckBox.UseVisualStyleBackColor = true;
            // 
            // CableTraysCheckBox
            // 
            this.CableTraysCheckBox.AutoSize = true;
            this.CableTraysCheckBox.Location = new System.Drawing.Point(6, 19);
            this.CableTraysCheckBox.Name = "CableTraysCheckBox";
            this.CableTraysCheckBox.Size = new System.Drawing.Size(82, 17);
            this.CableTraysCheckBox.TabIndex = 2;
            this.CableTraysCheckBox.Text = "Cable Trays";
            this.CableTraysCheckBox.UseVisualStyleBackColor = true;
            // 
            // ConduitsCheckBox
            // 
            this.ConduitsCheckBox.AutoSize = true;
            this.ConduitsCheckBox.Location = new System.Drawing.Point(6, 43);
            this.ConduitsCheckBox.Name = "ConduitsCheckBox";
            this.ConduitsCheckBox.Size = new System.Drawing.Size(67, 17);
            this.ConduitsCheckBox.TabIndex = 2;
            this.ConduitsCheckBox.Text = "Conduits";
            this.ConduitsCheckBox.UseVisualStyleBackColor = true;
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.LogoPictureBox);
            this.BottomPanel.Controls.Add(this.ExportButton);
            this.BottomPanel.Controls.Add(this.ClButton);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomPanel.Location = new System.Drawing.Point(0, 326);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(639, 45);
            this.BottomPanel.TabIndex = 0;
            // 
            // LogoPictureBox
            // 
            this.LogoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("LogoPictureBox.Image")));
            this.LogoPictureBox.Location = new System.Drawing.Point(12, 3);
            this.LogoPictureBox.Name = "LogoPictureBox";
            this.LogoPictureBox.Size = new System.Drawing.Size(78, 37);
            this.LogoPictureBox.TabIndex = 4;
            this.LogoPictureBox.TabStop = false;
            // 
            // ExportButton
            // 
            this.ExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ExportButton.Location = new System.Drawing.Point(471, 10);
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(75, 23);
            this.ExportButton.TabIndex = 1;
            this.ExportButton.Text = "Export";
            this.ExportButton.UseVisualStyleBackColor = true;
            this.ExportButton.Click += new System.EventHandler(this.ExportButton_Click);
            // 
            // ClButton
            // 
            this.ClButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ClButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ClButton.Location = new System.Drawing.Point(552, 10);
            this.ClButton.Name = "ClButton";
            this.ClButton.Size = new System.Drawing.Size(75, 23);
            this.ClButton.TabIndex = 0;
            this.ClButton.Text = "Cancel";
            this.ClButton.UseVisualStyleBackColor = true;
            // 
            // ExportToCablemanagerForm
            // 
            this.AcceptButton = this.ExportButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 371);
            this.Controls.Add(this.MainPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(655, 410);
            this.Name = "ExportToCablemanagerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Export To PCSCHEMATIC Cablemanager";
            this.Load += new System.EventHandler(this.ExportToCableManagerForm_Load);
            this.MainPanel.ResumeLayout(false);
            this.BasePointGroupBox.ResumeLayout(false);
            this.BasePointGroupBox.PerformLayout();
            this.NodeNamingGroupBox.ResumeLayout(false);
            this.NodeNamingGroupBox.PerformLayout();
            this.ExportGroupBox.ResumeLayout(false);
            this.ExportGroupBox.PerformLayout();
            this.CablewaySettingsGroupBox.ResumeLayout(false);
            this.CablewaySettingsGroupBox.PerformLayout();
            this.CategoriesToExportGroupBox.ResumeLayout(false);
            this.CategoriesToExportGroupBox.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Panel BottomPanel;
        private System.Windows.Forms.Button ExportButton;
        private System.Windows.Forms.Button ClButton;
        private System.Windows.Forms.PictureBox LogoPictureBox;
        internal System.Windows.Forms.CheckBox LightingFixturesCheckBox;
        internal System.Windows.Forms.CheckBox ElectricalFixturesCheckBox;
        internal System.Windows.Forms.CheckBox ElectricalEquipmentCheckBox;
        internal System.Windows.Forms.CheckBox ConduitsCheckBox;
        private System.Windows.Forms.GroupBox CablewaySettingsGroupBox;
        private System.Windows.Forms.Label MaxWeightFactorLabel;
        private System.Windows.Forms.Label MaxFillFactorLabel;
        private System.Windows.Forms.Label ReferenceInstallationMethodLabel;
        private System.Windows.Forms.Label SegregationCodeLabel;
        internal System.Windows.Forms.TextBox MaxWeightFactorTextBox;
        internal System.Windows.Forms.TextBox MaxFillFactorTextBox;
        internal System.Windows.Forms.ComboBox ReferenceInstallationMethodComboBox;
        internal System.Windows.Forms.TextBox SegregationCodeTextBox;
        private System.Windows.Forms.GroupBox ExportGroupBox;
        internal System.Windows.Forms.RadioButton ProjectRadioButton;
        internal System.Windows.Forms.RadioButton ViewRadioButton;
        internal System.Windows.Forms.CheckBox CableTraysCheckBox;
        internal System.Windows.Forms.CheckBox TelephoneDevicesCheckBox;
        internal System.Windows.Forms.CheckBox SecurityDevicesCheckBox;
        internal System.Windows.Forms.CheckBox NurseCallCheckBox;
        internal System.Windows.Forms.CheckBox FireAlarmCheckBox;
        internal System.Windows.Forms.CheckBox DataDevicesCheckBox;
        internal System.Windows.Forms.CheckBox CommunicationDevicesCheckBox;
        internal System.Windows.Forms.CheckBox LightingDevicesCheckBox;
        internal System.Windows.Forms.GroupBox CategoriesToExportGroupBox;
        private System.Windows.Forms.GroupBox NodeNamingGroupBox;
        private System.Windows.Forms.TextBox NamingTextBox;
        internal System.Windows.Forms.CheckBox BuildingCheckBox;
        private System.Windows.Forms.GroupBox BasePointGroupBox;
        internal System.Windows.Forms.RadioButton SurveyBasePointRadioButton;
        internal System.Windows.Forms.RadioButton ProjectBasePointRadioButton;
        internal System.Windows.Forms.RadioButton InternalBasePointRadioButton;
        internal System.Windows.Forms.Button UserPointButton;
        internal System.Windows.Forms.RadioButton UserBasePointRadioButton;
        internal System.Windows.Forms.TextBox XCoordTextBox;
        internal System.Windows.Forms.TextBox ZCoordTextBox;
        internal System.Windows.Forms.TextBox YCoordTextBox;
        internal System.Windows.Forms.Label ZCoordLabel;
        internal System.Windows.Forms.Label YCoordLabel;
        internal System.Windows.Forms.Label XCoordLabel;
    }
}
