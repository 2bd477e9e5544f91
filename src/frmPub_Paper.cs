/*
 * Presents a modal picker that lists every entry of Print.ghPaperSize in a grid, showing its name
 * and its width and height in centimetres. The caller passes the current size to ShowAndReturn,
 * and on load the row with the same name becomes the current row. OK or a double-click looks the
 * chosen name up through Print.ghPaperName to replace that size. A search box highlights each
 * visible cell that contains the query, ignoring case, and draws one current match in a different
 * colour. The up and down buttons cycle that match and wrap at both ends, and HighlightMatches
 * must run before UpdateSearchStatus so the count it reports is fresh.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;

public class frmPub_Paper : System.Windows.Forms.Form
{
    /// <summary>
    /// Number of cells the last HighlightMatches pass matched; the up and down buttons wrap against
    /// it and are enabled only while it is above zero.
    /// </summary>
    private int matchCount;
    /// <summary>
    /// While true, UpdateSearchStatus still sets the buttons and the clear icon but leaves the
    /// result label and the search box width untouched.
    /// </summary>
    private bool suppressStatus;
    /// <summary>
    /// Holds the caller's size while the dialog is open; Load reads its PaperName, so it must be
    /// set before the form is shown.
    /// </summary>
    private System.Drawing.Printing.PaperSize selectedPaper;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblCurrent;
    private System.Windows.Forms.TextBox txtPaper;
    private System.Windows.Forms.DataGridView Grid;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    internal System.Windows.Forms.TextBox SearchBox;
    private System.Windows.Forms.Label lblResult;
    internal System.Windows.Forms.Button UpButton;
    internal System.Windows.Forms.Button DownButton;
    internal System.Windows.Forms.Button ClearButton;
    internal System.Windows.Forms.ImageList Icons;
    /// <summary>
    /// Each of these two style objects is shared by every cell it is assigned to.
    /// </summary>
    private System.Windows.Forms.DataGridViewCellStyle matchStyle = new System.Windows.Forms.DataGridViewCellStyle();
    private System.Windows.Forms.DataGridViewCellStyle currentMatchStyle = new System.Windows.Forms.DataGridViewCellStyle();
    private int resultLabelWidth = 180;
    /// <summary>
    /// One-based index of the match drawn in orange.
    /// </summary>
    private int currentMatch = 1;

    public frmPub_Paper()
    {
        InitializeComponent();
        this.matchStyle.BackColor = Color.Yellow;
        this.currentMatchStyle.BackColor = Color.Orange;
        // Must follow InitializeComponent because it reads control widths; with the label at zero
        // width the search box gets 524 - 3 × 28 = 440 pixels.
        this.ResetSearch();
    }

    public DialogResult ShowAndReturn(ref PaperSize paperSize)
    {
        // ShowDialog blocks until the form closes, so the next line reads the size left by OK or
        // double-click, or the unchanged one after Cancel.
        this.selectedPaper = paperSize;
        this.ShowDialog();
        paperSize = this.selectedPaper;

        return this.DialogResult;
    }

    private void frmPub_Paper_Load(object sender, System.EventArgs e)
    {
        try
        {
            // Any failure while loading or filling is only shown in a message box, and the dialog
            // stays open with whatever was filled.
            ResourceControl.LoadResStrings(this, true);
            this.txtPaper.Text = this.selectedPaper.PaperName;
            this.InitGridColumns();
            this.FillGrid();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void InitGridColumns()
    {
        // Each column takes its name and header from the same resource id, in the order FillGrid
        // writes name, width and height.
        this.Grid.Columns.Add(ResourceExternal.Name(23403), ResourceExternal.Name(23403));
        this.Grid.Columns.Add(ResourceExternal.Name(23404), ResourceExternal.Name(23404));
        this.Grid.Columns.Add(ResourceExternal.Name(23405), ResourceExternal.Name(23405));
        this.Grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.Grid.Columns[0].ReadOnly = true;
        this.Grid.Columns[1].ReadOnly = true;
        this.Grid.Columns[2].ReadOnly = true;
    }

    private void FillGrid()
    {
        PaperSize paperSize;
        int i = 0;
        this.Grid.AllowUserToAddRows = false;
        // Because the placeholder row is turned off first, the rows match the dictionary entries
        // one for one, so index i can walk the dictionary.
        this.Grid.RowCount = Print.ghPaperSize.Count;
        foreach (KeyValuePair<int, PaperSize> item in Print.ghPaperSize)
        {
            paperSize = item.Value;
            DataGridViewRow dataGridViewRow = this.Grid.Rows[i];
            object[] values = new object[3];
            values[0] = paperSize.PaperName;
            // Sizes are hundredths of an inch; for example 827 becomes 8.27 × 2.54 = 21.0058,
            // rounds to 21.0 and prints as "21.00".
            values[1] = Math.Round((paperSize.Width / 100f) * 2.54f, 1).ToString("0.00");
            values[2] = Math.Round((paperSize.Height / 100f) * 2.54f, 1).ToString("0.00");
            dataGridViewRow.SetValues(values);

            // Compared by name, so if several entries share a name the last one becomes current.
            if (paperSize.PaperName == this.selectedPaper.PaperName)
            {
                this.Grid.CurrentCell = this.Grid[0, i];
            }
            i++;
        }
    }

    private void btnOk_Click(object sender, System.EventArgs e)
    {
        // With no current row, for instance when the grid is empty, OK does nothing and the dialog
        // stays open.
        if (this.Grid.CurrentRow == null || this.Grid.CurrentRow.Cells[0] == null)
        {
            return;
        }
        string paperName = (string)this.Grid.CurrentRow.Cells[0].Value;
        this.selectedPaper = Print.ghPaperSize[Print.ghPaperName[paperName]];
        this.Close();
        this.DialogResult = DialogResult.OK;
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
        this.Close();
        this.DialogResult = DialogResult.Cancel;
    }

    private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.ColumnIndex < 0 || e.RowIndex < 0)
        {
            return;
        }

        if (this.Grid.Rows[e.RowIndex].Cells[e.ColumnIndex] == null)
        {
            return;
        }

        // Reads the current row rather than e.RowIndex, relying on the click having already moved
        // the current row.
        string paperName = (string)this.Grid.CurrentRow.Cells[0].Value;
        this.selectedPaper = Print.ghPaperSize[Print.ghPaperName[paperName]];
        this.Close();
        this.DialogResult = DialogResult.OK;
    }

    private void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.ColumnIndex < 0 || e.RowIndex < 0)
        {
            return;
        }

        if (this.Grid.Rows[e.RowIndex].Cells[e.ColumnIndex] == null)
        {
            return;
        }

        // Mirrors the clicked row's name into the disabled text box, so the choice shows before it
        // is confirmed.
        this.txtPaper.Text = (string)this.Grid.CurrentRow.Cells[0].Value;
    }

    private void ResetSearch()
    {
        this.SearchBox.Text = "";
        this.lblResult.Text = "";
        this.lblResult.Width = 0;
        this.ResizeSearchBox();
        this.currentMatch = 1;
        this.matchCount = 0;
    }

    private void ResizeSearchBox()
    {
        this.SearchBox.Width = this.Grid.Width - this.ClearButton.Width - this.DownButton.Width - this.UpButton.Width - this.lblResult.Width;
    }

    private void SearchBox_TextChanged(object sender, System.EventArgs e)
    {
        // A new query starts again at its first match.
        this.currentMatch = 1;
        this.HighlightMatches();
        this.UpdateSearchStatus();
    }

    private void HighlightMatches()
    {
        int row = 0;
        // The query is trimmed and the cell text is not, so a query of only spaces matches
        // nothing.
        string query = this.SearchBox.Text.Trim().ToLower();
        int matchNo = 0;
        for (row = 0; row < this.Grid.RowCount; row++)
        {
            for (int i = 0; i < this.Grid.ColumnCount; i++)
            {
                DataGridViewCell cell = this.Grid.Rows[row].Cells[i];
                // Hidden cells and cells in checkbox columns are skipped and never count as
                // matches.
                if (cell.Visible && (cell.OwningColumn.GetType().Name != "DataGridViewCheckBoxColumn"))
                {
                    string cellText;
                    if (cell.Value == null)
                    {
                        cellText = "";
                    }
                    else
                    {
                        cellText = cell.FormattedValue.ToString().ToLower();
                    }
                    // With three matches and currentMatch 2, the first and third turn yellow and
                    // the second turns orange and is scrolled to. A cell that does not match loses
                    // any earlier highlight.
                    if (!string.IsNullOrEmpty(cellText) && !string.IsNullOrEmpty(query) && cellText.Contains(query))
                    {
                        matchNo++;
                        if (matchNo == this.currentMatch)
                        {
                            cell.Style = this.currentMatchStyle;
                            this.ScrollToRow(row);
                        }
                        else
                        {
                            cell.Style = this.matchStyle;
                        }
                    }
                    else if (cell.HasStyle)
                    {
                        cell.Style = null;
                    }
                }
            }
        }
        // If currentMatch is above the new count, no cell is orange.
        this.matchCount = matchNo;
        this.Grid.Invalidate();
    }

    private void ScrollToRow(int i)
    {
        // Counts how many rows of the first row's height fit. With 399 / 23 = 17, a match in row
        // 20 scrolls so that row 6 is at the top, and a match in rows 0 to 17 scrolls to the top.
        int visibleRows = this.Grid.Height / this.Grid.Rows[0].Height;
        int firstRow;
        if (i > visibleRows)
        {
            firstRow = i - visibleRows + 3;
        }
        else
        {
            firstRow = 0;
        }
        this.Grid.FirstDisplayedScrollingRowIndex = firstRow;
    }

    private void UpdateSearchStatus()
    {
        this.UpButton.Enabled = this.matchCount > 0;
        this.DownButton.Enabled = this.matchCount > 0;
        if (string.IsNullOrEmpty(this.SearchBox.Text))
        {
            // Icon 0 is shown for an empty box and icon 1 once anything is typed.
            this.ClearButton.Image = this.Icons.Images[0];
        }
        else
        {
            this.ClearButton.Image = this.Icons.Images[1];
        }
        if (!this.suppressStatus)
        {
            if (!string.IsNullOrEmpty(this.SearchBox.Text.Trim()))
            {
                if (this.matchCount == 0)
                {
                    this.lblResult.Text = ResourceControl.LoadResString("R23410", "没有找到相关记录");
                }
                else
                {
                    // The two values filled into the template are the current match number and the
                    // total.
                    this.lblResult.Text = ResourceControl.GetErrMsg(ResourceControl.LoadResString("R23411", "第 @ 条，共 @ 条"), new string[] { this.currentMatch.ToString(), this.matchCount.ToString() });
                }
                this.lblResult.Width = this.resultLabelWidth;
                this.ResizeSearchBox();
            }
            else
            {
                this.lblResult.Text = "";
                this.lblResult.Width = 0;
                this.ResizeSearchBox();
            }
        }
    }

    private void UpButton_Click(object sender, System.EventArgs e)
    {
        if (this.currentMatch > 1)
        {
            this.currentMatch--;
        }
        else
        {
            // Going up from the first match wraps to the last one.
            this.currentMatch = this.matchCount;
        }
        this.HighlightMatches();
        this.UpdateSearchStatus();
    }

    private void DownButton_Click(object sender, System.EventArgs e)
    {
        if (this.currentMatch < this.matchCount)
        {
            this.currentMatch++;
        }
        else
        {
            // Going down from the last match wraps to the first one.
            this.currentMatch = 1;
        }
        this.HighlightMatches();
        this.UpdateSearchStatus();
    }

    private void ClearButton_Click(object sender, System.EventArgs e)
    {
        // If the box held text, this assignment already raises SearchBox_TextChanged. The explicit
        // calls below still clear the highlights when it was already empty.
        this.SearchBox.Text = "";
        this.HighlightMatches();
        this.UpdateSearchStatus();
    }

    protected override void Dispose(bool disposing)
    {
        // components owns the ImageList that supplies the clear button icons.
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Every event handler is hooked up here, so one with no subscription below never runs.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPub_Paper));
        this.lblCurrent = new System.Windows.Forms.Label();
        this.txtPaper = new System.Windows.Forms.TextBox();
        this.Grid = new System.Windows.Forms.DataGridView();
        this.btnOk = new System.Windows.Forms.Button();
        this.btnCancel = new System.Windows.Forms.Button();
        this.SearchBox = new System.Windows.Forms.TextBox();
        this.lblResult = new System.Windows.Forms.Label();
        this.UpButton = new System.Windows.Forms.Button();
        this.DownButton = new System.Windows.Forms.Button();
        this.ClearButton = new System.Windows.Forms.Button();
        this.Icons = new System.Windows.Forms.ImageList(this.components);
        ((System.ComponentModel.ISupportInitialize)this.Grid).BeginInit();
        this.SuspendLayout();

        this.lblCurrent.AutoSize = true;
        this.lblCurrent.Location = new System.Drawing.Point(12, 447);
        this.lblCurrent.Name = "label1";
        this.lblCurrent.Size = new System.Drawing.Size(59, 12);
        this.lblCurrent.TabIndex = 0;
        this.lblCurrent.Tag = "23401";
        this.lblCurrent.Text = "当前选中:";

        this.txtPaper.Enabled = false;
        this.txtPaper.Location = new System.Drawing.Point(86, 444);
        this.txtPaper.Name = "txtPaper";
        this.txtPaper.Size = new System.Drawing.Size(452, 21);
        this.txtPaper.TabIndex = 1;

        this.Grid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.Grid.Location = new System.Drawing.Point(14, 39);
        this.Grid.Name = "Grid";
        this.Grid.RowTemplate.Height = 23;
        this.Grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.Grid.Size = new System.Drawing.Size(524, 399);
        this.Grid.TabIndex = 2;
        this.Grid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellClick);
        this.Grid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Grid_CellDoubleClick);

        this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.btnOk.Location = new System.Drawing.Point(382, 471);
        this.btnOk.Name = "btnOk";
        this.btnOk.Size = new System.Drawing.Size(75, 23);
        this.btnOk.TabIndex = 4;
        this.btnOk.Tag = "1";
        this.btnOk.Text = "确定";
        this.btnOk.UseVisualStyleBackColor = true;
        this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

        this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.btnCancel.Location = new System.Drawing.Point(465, 471);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(75, 23);
        this.btnCancel.TabIndex = 5;
        this.btnCancel.Tag = "2";
        this.btnCancel.Text = "取消";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

        this.SearchBox.Cursor = System.Windows.Forms.Cursors.Default;
        this.SearchBox.Location = new System.Drawing.Point(14, 8);
        this.SearchBox.Name = "txtContent";
        this.SearchBox.Size = new System.Drawing.Size(247, 21);
        this.SearchBox.TabIndex = 6;
        this.SearchBox.TextChanged += new System.EventHandler(this.SearchBox_TextChanged);

        this.lblResult.Location = new System.Drawing.Point(271, 7);
        this.lblResult.Name = "lblResult";
        this.lblResult.Size = new System.Drawing.Size(180, 22);
        this.lblResult.TabIndex = 7;
        this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

        this.UpButton.BackColor = System.Drawing.SystemColors.ControlLightLight;
        this.UpButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        this.UpButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.UpButton.FlatAppearance.BorderSize = 0;
        this.UpButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
        this.UpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.UpButton.Image = (System.Drawing.Image)resources.GetObject("btnUp.Image");
        this.UpButton.Location = new System.Drawing.Point(454, 7);
        this.UpButton.Margin = new System.Windows.Forms.Padding(0);
        this.UpButton.MaximumSize = new System.Drawing.Size(35, 22);
        this.UpButton.MinimumSize = new System.Drawing.Size(22, 22);
        this.UpButton.Name = "btnUp";
        this.UpButton.Size = new System.Drawing.Size(28, 22);
        this.UpButton.TabIndex = 10;
        this.UpButton.UseVisualStyleBackColor = false;
        this.UpButton.Click += new System.EventHandler(this.UpButton_Click);

        this.DownButton.BackColor = System.Drawing.SystemColors.ControlLightLight;
        this.DownButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.DownButton.FlatAppearance.BorderSize = 0;
        this.DownButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
        this.DownButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.DownButton.Image = (System.Drawing.Image)resources.GetObject("btnDown.Image");
        this.DownButton.Location = new System.Drawing.Point(482, 7);
        this.DownButton.Margin = new System.Windows.Forms.Padding(0);
        this.DownButton.MaximumSize = new System.Drawing.Size(35, 22);
        this.DownButton.MinimumSize = new System.Drawing.Size(22, 22);
        this.DownButton.Name = "btnDown";
        this.DownButton.Size = new System.Drawing.Size(28, 22);
        this.DownButton.TabIndex = 9;
        this.DownButton.UseVisualStyleBackColor = false;
        this.DownButton.Click += new System.EventHandler(this.DownButton_Click);

        this.ClearButton.BackColor = System.Drawing.SystemColors.ControlLightLight;
        this.ClearButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.ClearButton.FlatAppearance.BorderSize = 0;
        this.ClearButton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
        this.ClearButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.ClearButton.ImageIndex = 0;
        this.ClearButton.ImageList = this.Icons;
        this.ClearButton.Location = new System.Drawing.Point(510, 7);
        this.ClearButton.Margin = new System.Windows.Forms.Padding(0);
        this.ClearButton.MaximumSize = new System.Drawing.Size(35, 22);
        this.ClearButton.MinimumSize = new System.Drawing.Size(22, 22);
        this.ClearButton.Name = "btnClear";
        this.ClearButton.Size = new System.Drawing.Size(28, 22);
        this.ClearButton.TabIndex = 8;
        this.ClearButton.UseVisualStyleBackColor = false;
        this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);

        this.Icons.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("ImageList1.ImageStream");
        this.Icons.TransparentColor = System.Drawing.Color.Transparent;
        this.Icons.Images.SetKeyName(0, "c.png");
        this.Icons.Images.SetKeyName(1, "d.png");

        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(552, 501);
        this.Controls.Add(this.UpButton);
        this.Controls.Add(this.DownButton);
        this.Controls.Add(this.ClearButton);
        this.Controls.Add(this.lblResult);
        this.Controls.Add(this.SearchBox);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.Grid);
        this.Controls.Add(this.txtPaper);
        this.Controls.Add(this.lblCurrent);
        this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "frmPub_Paper";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Tag = "23400";
        this.Text = "选择打印时使用的纸张大小";
        this.Load += new System.EventHandler(this.frmPub_Paper_Load);
        ((System.ComponentModel.ISupportInitialize)this.Grid).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
