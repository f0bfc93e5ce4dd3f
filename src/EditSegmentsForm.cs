/*
 * Dialog used by EditConduitSegment to edit segment values. The caller adds the columns and two
 * rows to SegmentsDataGridView and sets StatusLabel before calling ShowDialog. The Load handler
 * then shrinks the window to fit those rows. The OK and Cancel buttons close the dialog through
 * their DialogResult values.
 */
using System;
using System.Windows.Forms;

namespace Cablemanager.Cablemanager
{
    public class EditSegmentsForm : Form
    {
        // Define form controls
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private Button button1;
        /// <summary>
        /// Internal so that the command can build the columns and rows and read the edited cells.
        /// </summary>
        internal DataGridView SegmentsDataGridView;
        private Button button2;
        internal Label StatusLabel;

        // Define form
        public EditSegmentsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This runs on ShowDialog, after the caller has added the rows, so Rows[1] exists.
        /// </summary>
        private void EditSegmentsForm_Load(object sender, EventArgs e)
        {
            // Get current form and data grid view height
            int formHeight = this.Height;
            int dataGridViewHeight = this.SegmentsDataGridView.Height;

            // Get rows count and height
            int rowHeight = SegmentsDataGridView.Rows[1].Height;
            int rowsCount = SegmentsDataGridView.RowCount;

            // Get header height
            int headerHeight = SegmentsDataGridView.ColumnHeadersHeight;

            // Count data grid view height

            int dataGridViewCountHeight = headerHeight + (rowHeight * rowsCount);

            // The form loses the empty space below the rows. For example, a form 300 high, a grid
            // 182 high, a header 23 and 2 rows of 22 give 300 - (182 - 67) = 185.
            int offset = formHeight - (dataGridViewHeight - dataGridViewCountHeight);

            this.Height = offset + 2;

            SegmentsDataGridView.Columns[0].Width = 125;
            // Column 4 is the installation method combo, which gets extra width for its dropdown.
            SegmentsDataGridView.Columns[4].Width = 160;
        }

        private void SegmentsDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Columns 2 and 3 are the double-typed width and fill factor columns, so failed number
            // conversions show this message.
            if (e.ColumnIndex == 2 || e.ColumnIndex == 3)
            {
                MessageBox.Show("Only numbers allowed", "Wrong input", MessageBoxButtons.OK);
                e.Cancel = false;
            }
            else
            {
                MessageBox.Show("Something is wrong with the input", "Wrong input", MessageBoxButtons.OK);
                e.Cancel = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.groupBox1 = new GroupBox();
            this.SegmentsDataGridView = new DataGridView();
            this.button1 = new Button();
            this.button2 = new Button();
            this.StatusLabel = new Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SegmentsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.groupBox1.Controls.Add(this.SegmentsDataGridView);
            this.groupBox1.Location = new System.Drawing.Point(13, 13);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(659, 207);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Segments";
            // 
            // SegmentsDataGridView
            // 
            this.SegmentsDataGridView.AllowUserToAddRows = false;
            this.SegmentsDataGridView.AllowUserToDeleteRows = false;
            this.SegmentsDataGridView.AllowUserToResizeRows = false;
            this.SegmentsDataGridView.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.SegmentsDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.SegmentsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SegmentsDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
            this.SegmentsDataGridView.Location = new System.Drawing.Point(6, 19);
            this.SegmentsDataGridView.Name = "SegmentsDataGridView";
            this.SegmentsDataGridView.RowHeadersVisible = false;
            this.SegmentsDataGridView.Size = new System.Drawing.Size(647, 182);
            this.SegmentsDataGridView.TabIndex = 0;
            this.SegmentsDataGridView.DataError += new DataGridViewDataErrorEventHandler(this.SegmentsDataGridView_DataError);
            // 
            // button1
            // 
            this.button1.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(516, 226);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right);
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(597, 226);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // StatusLabel
            // 
            this.StatusLabel.Anchor = (AnchorStyles)(AnchorStyles.Left | AnchorStyles.Bottom);
            this.StatusLabel.AutoSize = true;
            this.StatusLabel.Location = new System.Drawing.Point(10, 231);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(35, 13);
            this.StatusLabel.TabIndex = 3;
            this.StatusLabel.Text = "label1";
            // 
            // EditSegmentsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 261);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditSegmentsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Edit Segments";
            this.Load += new EventHandler(this.EditSegmentsForm_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SegmentsDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
