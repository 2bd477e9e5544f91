/*
 * Shows a modal dialog that edits per-sheet print settings held in an XML string: orientation,
 * margins, monochrome, paper, printer and zoom. ShowAndReturn passes the string in. Load parses
 * it, takes the RT element under RTSheetProp, fills the printer list and builds the sheet combo
 * from the RT children whose sh key is in the caller's comma-separated pairs. Choosing a sheet
 * copies that node's Prop children into the controls. The handlers write changes back into the
 * same node, appending a Prop element when it is missing. OK serializes the whole edited document
 * back to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Xml;

namespace ESPrinter3
{
    /// <summary>
    /// 打印输出参数
    /// </summary>
    public class frmRun_PrintConfig : Form
    {
        /// <summary>
        /// The RT element of the parsed settings. The printer handler writes its Printer attribute
        /// and OK serializes its OwnerDocument; it stays null when Load exits early.
        /// </summary>
        private XmlElement CurrElement;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cboSheet;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GroupBox groupBox1;
        private RadioButton optVOrientation;
        private RadioButton optHOrientation;
        private GroupBox groupBox2;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label2;
        private GroupBox groupBox3;
        private CheckBox chkIgnoreColor;
        private Label label6;
        private TextBox txtPaperSize;
        private Button btnSelPaper;
        private GroupBox groupBox4;
        private Label label8;
        private TextBox txtPaperWidth;
        private Label label7;
        private TextBox txtPaperHeight;
        private GroupBox groupBox5;
        private RadioButton rdoPound;
        private RadioButton rdoInch;
        private RadioButton rdoCM;
        private Label label9;
        private ComboBox cboPrint;
        private GroupBox groupBox6;
        private RadioButton rdoZoomType1;
        private NumericUpDown txtZoom;
        private Label label10;
        private RadioButton rdoZoomType2;
        private NumericUpDown txtFitToPagesWide;
        private Label label12;
        private NumericUpDown txtFitToPagesTall;
        private Label label11;
        private Button btnOk;
        private Button btnCancel;
        private NumericUpDown txtMarginB;
        private NumericUpDown txtMarginT;
        private NumericUpDown txtMarginR;
        private NumericUpDown txtMarginL;
        /// <summary>
        /// Holds the caller's XML on entry and, only after OK, the serialized edited document.
        /// ShowAndReturn copies it back either way.
        /// </summary>
        private string strResult = "";        //对话框返回的参数
        /// <summary>
        /// Comma-separated key,name pairs from the caller, for example "1,Sheet A,2,Sheet B".
        /// </summary>
        private string strSheets = "";

        /// <summary>
        /// Maps each sheet key from strSheets to the name shown in cboSheet.
        /// </summary>
        private Dictionary<string, string> shs = new Dictionary<string, string>();
        private List<XmlNode> sheetNodes = new List<XmlNode>();      //cboSheet 各项对应的 Sheet 节点

        public frmRun_PrintConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both arguments are inputs, and only prop is written back. The form edits a parsed copy
        /// and strResult changes only on OK, so a cancelled or closed dialog returns prop unchanged
        /// along with the non-OK result.
        /// </summary>
        public DialogResult ShowAndReturn(ref string prop, ref string printSheet)
        {
            strResult = prop;
            strSheets = printSheet;
            ShowDialog();
            prop = strResult;
            return this.DialogResult;
        }

        private void frmRun_PrintConfig_Load(object sender, EventArgs e)
        {
            ResourceControl.LoadResStrings(this, true);

            XmlDocument mDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities named in the
            // input. Input that fails to parse leaves every list empty and CurrElement null.
            mDoc.XmlResolver = null;
            try
            {
                mDoc.LoadXml(strResult);
            }
            catch (Exception)
            {
                return;
            }
            // Expects a root RTSheetProp with an RT child. A missing RT leaves the form empty,
            // while a missing RTSheetProp makes the chained call throw.
            XmlNode mSheetNode = mDoc.SelectSingleNode("RTSheetProp").SelectSingleNode("RT");
            if (mSheetNode == null)
            {
                return;
            }

            this.CurrElement = (XmlElement)(mSheetNode);

            // Uses the stored printer name, falling back to the application's current printer when
            // the attribute is absent or empty.
            string mPrinterName = "";
            if (!string.IsNullOrEmpty(CurrElement.GetAttribute("Printer")))
            {
                mPrinterName = CurrElement.GetAttribute("Printer");
            }
            else
            {
                mPrinterName = ESPrinterMain.Printer.PrinterSettings.PrinterName;
            }

            string p;
            // Setting SelectedIndex for the match fires cboPrint_SelectedIndexChanged, which
            // writes the name back to Printer, so a fallback name becomes stored. With no
            // installed match nothing is selected and the attribute is left as is.
            for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
            {
                p = PrinterSettings.InstalledPrinters[i];
                cboPrint.Items.Add(p);
                if (p == mPrinterName)
                {
                    cboPrint.SelectedIndex = i;
                }
            }

            //工作簿名称
            cboSheet.Items.Clear();
            sheetNodes.Clear();
            shs.Clear();
            // Pairs are read two at a time, and a trailing odd element is ignored: "1,Sheet A,2"
            // yields only 1 → Sheet A. A repeated key makes Add throw, and a name containing a
            // comma shifts every later pair.
            string[] strShs = strSheets.Split(',');
            for (int i = 0; i + 1 < strShs.Length; i += 2)
            {
                shs.Add(strShs[i], strShs[i + 1]);
            }
            // Only child nodes whose "sh" key appears in the caller's list are added, and each
            // combo item's node is kept in sheetNodes at the same index for the other handlers.
            for (int i = 0; i < CurrElement.ChildNodes.Count; i++)
            {
                if (CurrElement.ChildNodes[i].Attributes.GetNamedItem("sh") != null && shs.ContainsKey(CurrElement.ChildNodes[i].Attributes.GetNamedItem("sh").Value))
                {
                    cboSheet.Items.Add(shs[CurrElement.ChildNodes[i].Attributes.GetNamedItem("sh").Value]);
                    sheetNodes.Add(CurrElement.ChildNodes[i]);
                }
            }
            // Selecting the first sheet fires cboSheet_SelectedIndexChanged to fill the controls.
            // With no matching sheet nothing is selected, and handlers that index sheetNodes with
            // SelectedIndex -1 throw.
            if (cboSheet.Items.Count > 0)
            {
                cboSheet.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Copies the selected sheet's Prop values into the controls, using a default when a Prop
        /// is missing. Only the margin spinners have ValueChanged handlers, so setting them here
        /// rewrites the Margin Prop. The radio buttons and checkbox react to Click, which these
        /// assignments do not raise.
        /// </summary>
        private void cboSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            //加载当前说明书
            XmlNode sheetNode = sheetNodes[cboSheet.SelectedIndex];
            //打印方向
            XmlNode mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='Orientation']");
            XmlElement mxElement;
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                // PropValue1 "1" selects optVOrientation and any other value selects the other
                // button; a missing Prop also selects optVOrientation.
                optVOrientation.Checked = mxElement.GetAttribute("PropValue1") == "1";
            }
            else
            {
                optVOrientation.Checked = true;
            }

            optHOrientation.Checked = !optVOrientation.Checked;

            mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='Margin']");
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                string mxValue = mxElement.GetAttribute("PropValue1");
                //左|上|右|下
                string[] strMargin = mxValue.Split('|');
                // Margin holds four '|'-separated numbers (left, top, right, bottom), each
                // multiplied by 0.035 and rounded to one decimal, so 100 shows as 3.5. Each
                // assignment fires txtMargin_ValueChanged, which writes all four spinners back
                // divided by 0.035, so a value that doesn't survive the rounding is replaced.
                // Fewer than four parts, text double.Parse rejects, or a scaled value outside the
                // spinners' default 0 to 100 range throws.
                txtMarginL.Value = (decimal)Math.Round(double.Parse(strMargin[0]) * 0.035, 1);
                txtMarginT.Value = (decimal)Math.Round(double.Parse(strMargin[1]) * 0.035, 1);
                txtMarginR.Value = (decimal)Math.Round(double.Parse(strMargin[2]) * 0.035, 1);
                txtMarginB.Value = (decimal)Math.Round(double.Parse(strMargin[3]) * 0.035, 1);
            }
            else
            {
                // Zeroing fires ValueChanged only for spinners not already at 0, so a Margin Prop
                // is created here only when the previous sheet showed nonzero margins.
                txtMarginL.Value = 0;
                txtMarginT.Value = 0;
                txtMarginR.Value = 0;
                txtMarginB.Value = 0;
            }

            //单色打印
            mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='IgnoreColor']");
            // A missing IgnoreColor Prop shows as checked; when the Prop exists, only "1" checks
            // the box.
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                chkIgnoreColor.Checked = mxElement.GetAttribute("PropValue1") == "1";
            }
            else
            {
                chkIgnoreColor.Checked = true;
            }

            //纸张
            mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='PaperName']");
            // A stored PaperName takes precedence, with width and height from PaperWidth and
            // PaperHeight divided by 100, so 2101 shows as "21.01". If either Prop is missing, its
            // text box keeps the previous sheet's text.
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                txtPaperSize.Text = mxElement.GetAttribute("PropValue1");
                mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='PaperHeight']");
                if (mxVProp != null)
                {
                    mxElement = (XmlElement)(mxVProp);
                    txtPaperHeight.Text = (double.Parse(mxElement.GetAttribute("PropValue1")) / 100).ToString("##.00");
                }
                mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='PaperWidth']");
                if (mxVProp != null)
                {
                    mxElement = (XmlElement)(mxVProp);
                    txtPaperWidth.Text = (double.Parse(mxElement.GetAttribute("PropValue1")) / 100).ToString("##.00");
                }
            }
            else
            {
                // Without PaperName, the number in PaperSize indexes Print.ghPaperSize. That
                // PaperSize's Width and Height, in hundredths of an inch, are converted: 827 gives
                // 827/100*2.54 = 21.0058, rounded to 21.0 and shown as "21.00".
                mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='PaperSize']");
                if (mxVProp != null)
                {
                    mxElement = (XmlElement)(mxVProp);

                    txtPaperSize.Text = Print.ghPaperSize[int.Parse(mxElement.GetAttribute("PropValue1"))].PaperName;
                    PaperSize mPS = Print.ghPaperSize[int.Parse(mxElement.GetAttribute("PropValue1"))];
                    txtPaperWidth.Text = Math.Round(mPS.Width / 100d * 2.54, 1).ToString("##.00");
                    txtPaperHeight.Text = Math.Round(mPS.Height / 100d * 2.54, 1).ToString("##.00");
                }
                else
                {
                    // With neither PaperName nor PaperSize, entry 9 of Print.ghPaperSize is shown.
                    txtPaperSize.Text = Print.ghPaperSize[9].PaperName;
                    PaperSize mPS = Print.ghPaperSize[9];
                    txtPaperWidth.Text = Math.Round(mPS.Width / 100d * 2.54, 1).ToString("##.00");
                    txtPaperHeight.Text = Math.Round(mPS.Height / 100d * 2.54, 1).ToString("##.00");
                }
            }

            //缩放
            string mZoomType = "";
            string mFitToPagesWide = "";
            string mFitToPagesTall = "";
            // Missing Props default to zoom "100" and fit counts "0".
            mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='Zoom']");
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                mZoomType = mxElement.GetAttribute("PropValue1");
            }
            else
            {
                mZoomType = "100";
            }

            mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='FitToPagesWide']");
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                mFitToPagesWide = mxElement.GetAttribute("PropValue1");
            }
            else
            {
                mFitToPagesWide = "0";
            }

            mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='FitToPagesTall']");
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                mFitToPagesTall = mxElement.GetAttribute("PropValue1");
            }
            else
            {
                mFitToPagesTall = "0";
            }

            // A zoom of "0" or empty means fit-to-pages mode. Zoom "0", FitToPagesWide "1" and
            // FitToPagesTall "0" check rdoZoomType2, show 1 and 0, and reset txtZoom to 100.
            // Otherwise the zoom must parse within txtZoom's 1 to 400 range and the fit counts
            // within 0 to 32767, or the assignment throws.
            if (mZoomType == "0" || string.IsNullOrEmpty(mZoomType))
            {
                txtZoom.Value = 100;
                txtFitToPagesWide.Value = decimal.Parse(mFitToPagesWide);
                txtFitToPagesTall.Value = decimal.Parse(mFitToPagesTall);
                rdoZoomType2.Checked = true;
            }
            else
            {
                txtFitToPagesWide.Value = decimal.Parse(mFitToPagesWide);
                txtFitToPagesTall.Value = decimal.Parse(mFitToPagesTall);
                txtZoom.Value = decimal.Parse(mZoomType);
                rdoZoomType1.Checked = true;
            }
        }

        /// <summary>
        /// The zoom and fit spinners have no change handlers, so their values reach the XML only
        /// through Set_Zoom. Clicking the combo saves them into the still-selected sheet's node
        /// before a new choice reloads the controls.
        /// </summary>
        private void cboSheet_Click(object sender, EventArgs e)
        {
            Set_Zoom();
        }

        /// <summary>
        /// Shared by both orientation buttons. It runs after the click has checked a button and
        /// stores "1" for optVOrientation and "2" otherwise, matching what the loader reads.
        /// </summary>
        private void optOrientation_Click(object sender, EventArgs e)
        {
            //加载当前说明书
            XmlNode sheetNode = sheetNodes[cboSheet.SelectedIndex];
            //打印方向
            XmlNode mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='Orientation']");
            XmlElement mxElement;
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                mxElement.SetAttribute("PropValue1", optVOrientation.Checked ? "1" : "2");
            }
            else
            {
                mxElement = sheetNode.OwnerDocument.CreateElement("Prop");
                mxElement.SetAttribute("PropType", "0");
                mxElement.SetAttribute("PropName", "Orientation");
                mxElement.SetAttribute("PropValue1", optVOrientation.Checked ? "1" : "2");
                mxElement.SetAttribute("PropValue2", "");
                mxElement.SetAttribute("DisplayValue", "");
                sheetNode.AppendChild(mxElement);
            }
        }

        /// <summary>
        /// Runs for any of the four margin spinners, including programmatic changes while a sheet
        /// loads, and writes all four values so the Prop stays complete.
        /// </summary>
        private void txtMargin_ValueChanged(object sender, EventArgs e)
        {
            double mwMarginL = (double)txtMarginL.Value;
            double mwMarginT = (double)txtMarginT.Value;
            double mwMarginR = (double)txtMarginR.Value;
            double mwMarginB = (double)txtMarginB.Value;

            //加载当前说明书

            XmlNode sheetNode = sheetNodes[cboSheet.SelectedIndex];

            XmlNode mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='Margin']");
            XmlElement mxElement;
            if (mxVProp != null)
            {

                mxElement = (XmlElement)(mxVProp);

                // Dividing by 0.035 reverses the load scaling, so 3.5 gives about 100 in full
                // double text, joined as left|top|right|bottom.
                mxElement.SetAttribute("PropValue1", (mwMarginL / 0.035) + "|" + (mwMarginT / 0.035) + "|" + (mwMarginR / 0.035) + "|" + (mwMarginB / 0.035));
            }
            else
            {
                mxElement = sheetNode.OwnerDocument.CreateElement("Prop");
                mxElement.SetAttribute("PropType", "0");
                mxElement.SetAttribute("PropName", "Margin");
                mxElement.SetAttribute("PropValue1", (mwMarginL / 0.035) + "|" + (mwMarginT / 0.035) + "|" + (mwMarginR / 0.035) + "|" +
                    (mwMarginB / 0.035));
                mxElement.SetAttribute("PropValue2", "");
                mxElement.SetAttribute("DisplayValue", "");
                sheetNode.AppendChild(mxElement);
            }
        }

        //单色打印设置
        private void chkIgnoreColor_Click(object sender, EventArgs e)
        {
            //加载当前说明书

            XmlNode sheetNode = sheetNodes[cboSheet.SelectedIndex];

            XmlNode mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='IgnoreColor']");
            XmlElement mxElement;
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                // An existing IgnoreColor Prop becomes "1" when checked and "0" when not.
                mxElement.SetAttribute("PropValue1", chkIgnoreColor.Checked ? "1" : "0");
            }
            else
            {
                mxElement = sheetNode.OwnerDocument.CreateElement("Prop");
                mxElement.SetAttribute("PropType", "0");
                mxElement.SetAttribute("PropName", "IgnoreColor");
                mxElement.SetAttribute("PropValue1", "0");
                mxElement.SetAttribute("PropValue2", "");
                mxElement.SetAttribute("DisplayValue", "");
                sheetNode.AppendChild(mxElement);
            }
        }

        /// <summary>
        /// Opens frmPub_Paper on the current paper. On OK it shows the chosen size in centimetres
        /// and stores the paper's name, kind and size in the selected sheet's node.
        /// </summary>
        private void btnSelPaper_Click(object sender, EventArgs e)
        {
            string mPaperName = txtPaperSize.Text;
            // A4 is the starting choice. If looking up the displayed name throws, the exception is
            // swallowed and A4 stays.
            PaperSize mPS = Print.ghPaperSize[Print.ghPaperName["A4"]];
            try
            {
                mPS = Print.ghPaperSize[Print.ghPaperName[mPaperName]];
            }
            catch (Exception)
            {
            }
            frmPub_Paper mPaper = new frmPub_Paper();
            if (mPaper.ShowAndReturn(ref mPS) == DialogResult.OK)
            {
                txtPaperSize.Tag = mPS.RawKind;
                txtPaperSize.Text = mPS.PaperName;
                // Width/100*2.54 converts hundredths of an inch to centimetres, rounded to one
                // decimal and shown with two, so 827 gives "21.00".
                txtPaperWidth.Text = Math.Round((double)(mPS.Width / 100f * 2.54f), 1).ToString("0.00");
                txtPaperHeight.Text = Math.Round((double)(mPS.Height / 100f * 2.54f), 1).ToString("0.00");

                //加载当前说明书
                XmlNode sheetNode = sheetNodes[cboSheet.SelectedIndex];
                //纸张
                if (Set_PaperProp(sheetNode, "PaperName", txtPaperSize.Text))
                {
                    // Set_PaperProp returns true when PaperName already existed, and only then is
                    // the Tag holding RawKind cleared.
                    txtPaperSize.Tag = "";
                }
                Set_PaperProp(sheetNode, "PaperSize", mPS.RawKind.ToString());
                // Sizes are stored as hundredths of an inch times 2.54, rounded to a whole number:
                // 827 becomes 2101, which the loader divides by 100 to show "21.01".
                Set_PaperProp(sheetNode, "PaperWidth", Math.Round((double)(mPS.Width * 2.54f), 0).ToString());
                Set_PaperProp(sheetNode, "PaperHeight", Math.Round((double)(mPS.Height * 2.54f), 0).ToString());
            }
        }

        //设置纸张属性，属性已存在时返回true
        private bool Set_PaperProp(XmlNode sheetNode, string propName, string propValue)
        {
            // Finds the Prop by name, updates PropValue1 and returns true. Otherwise it appends a
            // Prop with PropType 0 and empty PropValue2 and DisplayValue, and returns false.
            XmlNode mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='" + propName + "']");
            XmlElement mxElement;
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                mxElement.SetAttribute("PropValue1", propValue);
                return true;
            }
            mxElement = sheetNode.OwnerDocument.CreateElement("Prop");
            mxElement.SetAttribute("PropType", "0");
            mxElement.SetAttribute("PropName", propName);
            mxElement.SetAttribute("PropValue1", propValue);
            mxElement.SetAttribute("PropValue2", "");
            mxElement.SetAttribute("DisplayValue", "");
            sheetNode.AppendChild(mxElement);
            return false;
        }

        private void cboPrint_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also fires while Load fills the list, so the matched name is stored even if the user
            // never picks a printer.
            CurrElement.SetAttribute("Printer",cboPrint.Text);
        }

        /// <summary>
        /// Set_Zoom runs first so the spinners' values land in the document before it is serialized
        /// into strResult. Any exception, such as having no selected sheet, is shown in a message
        /// box and the form stays open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                Set_Zoom();

                strResult = CurrElement.OwnerDocument.OuterXml;
                this.Close();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Leaves strResult untouched, so ShowAndReturn hands back the caller's original string.
        /// Closing a modal form this way sets DialogResult to Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Zoom takes txtZoom's text when rdoZoomType1 is checked and "0" otherwise, which the
        /// loader reads as fit-to-pages mode. Fit counts are written only in that mode, so in zoom
        /// mode the stored counts keep their old values. Empty spinner text is stored as "0".
        /// </summary>
        private void Set_Zoom()
        {
            XmlNode sheetNode = sheetNodes[cboSheet.SelectedIndex];

            XmlNode mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='Zoom']");
            XmlElement mxElement;
            if (mxVProp != null)
            {
                mxElement = (XmlElement)(mxVProp);
                mxElement.SetAttribute("PropValue1", rdoZoomType1.Checked ? (string.IsNullOrEmpty(txtZoom.Text) ? "0" : txtZoom.Text) : "0");
            }
            else
            {
                mxElement = sheetNode.OwnerDocument.CreateElement("Prop");
                mxElement.SetAttribute("PropType", "0");
                mxElement.SetAttribute("PropName", "Zoom");
                mxElement.SetAttribute("PropValue1", rdoZoomType1.Checked ? (string.IsNullOrEmpty(txtZoom.Text) ? "0" : txtZoom.Text) : "0");
                mxElement.SetAttribute("PropValue2", "");
                mxElement.SetAttribute("DisplayValue", "");
                sheetNode.AppendChild(mxElement);
            }

            if (this.rdoZoomType2.Checked)
            {
                mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='FitToPagesWide']");
                if (mxVProp != null)
                {
                    mxElement = (XmlElement)(mxVProp);
                    mxElement.SetAttribute("PropValue1", (string.IsNullOrEmpty(txtFitToPagesWide.Text) ? "0" : txtFitToPagesWide.Text));
                }
                else
                {
                    mxElement = sheetNode.OwnerDocument.CreateElement("Prop");
                    mxElement.SetAttribute("PropType", "0");
                    mxElement.SetAttribute("PropName", "FitToPagesWide");
                    mxElement.SetAttribute("PropValue1", (string.IsNullOrEmpty(txtFitToPagesWide.Text) ? "0" : txtFitToPagesWide.Text));
                    mxElement.SetAttribute("PropValue2", "");
                    mxElement.SetAttribute("DisplayValue", "");
                    sheetNode.AppendChild(mxElement);
                }

                mxVProp = sheetNode.SelectSingleNode("Prop[@PropName='FitToPagesTall']");
                if (mxVProp != null)
                {
                    mxElement = (XmlElement)(mxVProp);
                    mxElement.SetAttribute("PropValue1", string.IsNullOrEmpty(txtFitToPagesTall.Text) ? "0" : txtFitToPagesTall.Text);
                }
                else
                {
                    mxElement = sheetNode.OwnerDocument.CreateElement("Prop");
                    mxElement.SetAttribute("PropType", "0");
                    mxElement.SetAttribute("PropName", "FitToPagesTall");
                    mxElement.SetAttribute("PropValue1", string.IsNullOrEmpty(txtFitToPagesTall.Text) ? "0" : txtFitToPagesTall.Text);
                    mxElement.SetAttribute("PropValue2", "");
                    mxElement.SetAttribute("DisplayValue", "");
                    sheetNode.AppendChild(mxElement);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and wires the controls. The margin spinners get one decimal and ValueChanged,
        /// txtZoom is limited to 1 to 400 and the fit spinners to 0 to 32767, and the unit buttons
        /// are disabled with centimetres checked. optHOrientation starts checked here, but loading
        /// a sheet resets orientation.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRun_PrintConfig));
            this.label1 = new System.Windows.Forms.Label();
            this.cboSheet = new System.Windows.Forms.ComboBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtFitToPagesTall = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.txtFitToPagesWide = new System.Windows.Forms.NumericUpDown();
            this.rdoZoomType2 = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.txtZoom = new System.Windows.Forms.NumericUpDown();
            this.rdoZoomType1 = new System.Windows.Forms.RadioButton();
            this.cboPrint = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rdoPound = new System.Windows.Forms.RadioButton();
            this.rdoInch = new System.Windows.Forms.RadioButton();
            this.rdoCM = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.txtPaperHeight = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPaperWidth = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnSelPaper = new System.Windows.Forms.Button();
            this.txtPaperSize = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkIgnoreColor = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtMarginB = new System.Windows.Forms.NumericUpDown();
            this.txtMarginT = new System.Windows.Forms.NumericUpDown();
            this.txtMarginR = new System.Windows.Forms.NumericUpDown();
            this.txtMarginL = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.optVOrientation = new System.Windows.Forms.RadioButton();
            this.optHOrientation = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFitToPagesTall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFitToPagesWide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZoom)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginL)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 0;
            this.label1.Tag = "23702";
            this.label1.Text = "当前工作簿:";
            // 
            // cboSheet
            // 
            this.cboSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSheet.FormattingEnabled = true;
            this.cboSheet.Location = new System.Drawing.Point(121, 13);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(238, 20);
            this.cboSheet.TabIndex = 1;
            this.cboSheet.SelectedIndexChanged += new System.EventHandler(this.cboSheet_SelectedIndexChanged);
            this.cboSheet.Click += new System.EventHandler(this.cboSheet_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Location = new System.Drawing.Point(12, 39);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(454, 374);
            this.tabControl1.TabIndex = 2;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox6);
            this.tabPage1.Controls.Add(this.cboPrint);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.btnSelPaper);
            this.tabPage1.Controls.Add(this.txtPaperSize);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(446, 348);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Tag = "23703";
            this.tabPage1.Text = "页";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label12);
            this.groupBox6.Controls.Add(this.txtFitToPagesTall);
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Controls.Add(this.txtFitToPagesWide);
            this.groupBox6.Controls.Add(this.rdoZoomType2);
            this.groupBox6.Controls.Add(this.label10);
            this.groupBox6.Controls.Add(this.txtZoom);
            this.groupBox6.Controls.Add(this.rdoZoomType1);
            this.groupBox6.Location = new System.Drawing.Point(8, 268);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(432, 74);
            this.groupBox6.TabIndex = 10;
            this.groupBox6.TabStop = false;
            this.groupBox6.Tag = "23724";
            this.groupBox6.Text = "缩放比例";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(263, 51);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(29, 12);
            this.label12.TabIndex = 7;
            this.label12.Tag = "23729";
            this.label12.Text = "页高";
            // 
            // txtFitToPagesTall
            // 
            this.txtFitToPagesTall.Location = new System.Drawing.Point(204, 47);
            this.txtFitToPagesTall.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.txtFitToPagesTall.Name = "txtFitToPagesTall";
            this.txtFitToPagesTall.Size = new System.Drawing.Size(52, 21);
            this.txtFitToPagesTall.TabIndex = 6;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(148, 52);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 12);
            this.label11.TabIndex = 5;
            this.label11.Tag = "23728";
            this.label11.Text = "页宽";
            // 
            // txtFitToPagesWide
            // 
            this.txtFitToPagesWide.Location = new System.Drawing.Point(85, 48);
            this.txtFitToPagesWide.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.txtFitToPagesWide.Name = "txtFitToPagesWide";
            this.txtFitToPagesWide.Size = new System.Drawing.Size(52, 21);
            this.txtFitToPagesWide.TabIndex = 4;
            // 
            // rdoZoomType2
            // 
            this.rdoZoomType2.AutoSize = true;
            this.rdoZoomType2.Location = new System.Drawing.Point(9, 50);
            this.rdoZoomType2.Name = "rdoZoomType2";
            this.rdoZoomType2.Size = new System.Drawing.Size(65, 16);
            this.rdoZoomType2.TabIndex = 3;
            this.rdoZoomType2.TabStop = true;
            this.rdoZoomType2.Tag = "23727";
            this.rdoZoomType2.Text = "调整为:";
            this.rdoZoomType2.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(148, 21);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(59, 12);
            this.label10.TabIndex = 2;
            this.label10.Tag = "23726";
            this.label10.Text = "%正常尺寸";
            // 
            // txtZoom
            // 
            this.txtZoom.Location = new System.Drawing.Point(85, 18);
            this.txtZoom.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.txtZoom.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtZoom.Name = "txtZoom";
            this.txtZoom.Size = new System.Drawing.Size(52, 21);
            this.txtZoom.TabIndex = 1;
            this.txtZoom.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // rdoZoomType1
            // 
            this.rdoZoomType1.AutoSize = true;
            this.rdoZoomType1.Location = new System.Drawing.Point(8, 21);
            this.rdoZoomType1.Name = "rdoZoomType1";
            this.rdoZoomType1.Size = new System.Drawing.Size(77, 16);
            this.rdoZoomType1.TabIndex = 0;
            this.rdoZoomType1.TabStop = true;
            this.rdoZoomType1.Tag = "23725";
            this.rdoZoomType1.Text = "缩放比例:";
            this.rdoZoomType1.UseVisualStyleBackColor = true;
            // 
            // cboPrint
            // 
            this.cboPrint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrint.FormattingEnabled = true;
            this.cboPrint.Location = new System.Drawing.Point(68, 238);
            this.cboPrint.Name = "cboPrint";
            this.cboPrint.Size = new System.Drawing.Size(372, 20);
            this.cboPrint.TabIndex = 9;
            this.cboPrint.SelectedIndexChanged += new System.EventHandler(this.cboPrint_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 243);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(47, 12);
            this.label9.TabIndex = 8;
            this.label9.Tag = "23723";
            this.label9.Text = "打印机:";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rdoPound);
            this.groupBox5.Controls.Add(this.rdoInch);
            this.groupBox5.Controls.Add(this.rdoCM);
            this.groupBox5.Location = new System.Drawing.Point(271, 149);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(169, 82);
            this.groupBox5.TabIndex = 7;
            this.groupBox5.TabStop = false;
            this.groupBox5.Tag = "23719";
            this.groupBox5.Text = "单位";
            // 
            // rdoPound
            // 
            this.rdoPound.AutoSize = true;
            this.rdoPound.Enabled = false;
            this.rdoPound.Location = new System.Drawing.Point(12, 60);
            this.rdoPound.Name = "rdoPound";
            this.rdoPound.Size = new System.Drawing.Size(35, 16);
            this.rdoPound.TabIndex = 2;
            this.rdoPound.Tag = "23722";
            this.rdoPound.Text = "磅";
            this.rdoPound.UseVisualStyleBackColor = true;
            // 
            // rdoInch
            // 
            this.rdoInch.AutoSize = true;
            this.rdoInch.Enabled = false;
            this.rdoInch.Location = new System.Drawing.Point(12, 38);
            this.rdoInch.Name = "rdoInch";
            this.rdoInch.Size = new System.Drawing.Size(47, 16);
            this.rdoInch.TabIndex = 1;
            this.rdoInch.Tag = "23721";
            this.rdoInch.Text = "英寸";
            this.rdoInch.UseVisualStyleBackColor = true;
            // 
            // rdoCM
            // 
            this.rdoCM.AutoSize = true;
            this.rdoCM.Checked = true;
            this.rdoCM.Enabled = false;
            this.rdoCM.Location = new System.Drawing.Point(12, 16);
            this.rdoCM.Name = "rdoCM";
            this.rdoCM.Size = new System.Drawing.Size(47, 16);
            this.rdoCM.TabIndex = 0;
            this.rdoCM.TabStop = true;
            this.rdoCM.Tag = "23720";
            this.rdoCM.Text = "厘米";
            this.rdoCM.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtPaperHeight);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.txtPaperWidth);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Location = new System.Drawing.Point(6, 140);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(258, 91);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Tag = "23716";
            this.groupBox4.Text = "纸张大小";
            // 
            // txtPaperHeight
            // 
            this.txtPaperHeight.Enabled = false;
            this.txtPaperHeight.Location = new System.Drawing.Point(61, 57);
            this.txtPaperHeight.Name = "txtPaperHeight";
            this.txtPaperHeight.Size = new System.Drawing.Size(183, 21);
            this.txtPaperHeight.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(21, 57);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 12);
            this.label8.TabIndex = 2;
            this.label8.Tag = "23718";
            this.label8.Text = "高度";
            // 
            // txtPaperWidth
            // 
            this.txtPaperWidth.Enabled = false;
            this.txtPaperWidth.Location = new System.Drawing.Point(61, 26);
            this.txtPaperWidth.Name = "txtPaperWidth";
            this.txtPaperWidth.Size = new System.Drawing.Size(183, 21);
            this.txtPaperWidth.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(19, 31);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 12);
            this.label7.TabIndex = 0;
            this.label7.Tag = "23717";
            this.label7.Text = "宽度:";
            // 
            // btnSelPaper
            // 
            this.btnSelPaper.Location = new System.Drawing.Point(405, 97);
            this.btnSelPaper.Name = "btnSelPaper";
            this.btnSelPaper.Size = new System.Drawing.Size(35, 23);
            this.btnSelPaper.TabIndex = 5;
            this.btnSelPaper.Text = "...";
            this.btnSelPaper.UseVisualStyleBackColor = true;
            this.btnSelPaper.Click += new System.EventHandler(this.btnSelPaper_Click);
            // 
            // txtPaperSize
            // 
            this.txtPaperSize.Enabled = false;
            this.txtPaperSize.Location = new System.Drawing.Point(78, 99);
            this.txtPaperSize.Name = "txtPaperSize";
            this.txtPaperSize.Size = new System.Drawing.Size(321, 21);
            this.txtPaperSize.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 103);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 3;
            this.label6.Tag = "23714";
            this.label6.Text = "纸张大小:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkIgnoreColor);
            this.groupBox3.Location = new System.Drawing.Point(290, 7);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(150, 76);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Tag = "23712";
            this.groupBox3.Text = "打印";
            // 
            // chkIgnoreColor
            // 
            this.chkIgnoreColor.AutoSize = true;
            this.chkIgnoreColor.Location = new System.Drawing.Point(16, 23);
            this.chkIgnoreColor.Name = "chkIgnoreColor";
            this.chkIgnoreColor.Size = new System.Drawing.Size(72, 16);
            this.chkIgnoreColor.TabIndex = 0;
            this.chkIgnoreColor.Tag = "23713";
            this.chkIgnoreColor.Text = "单色打印";
            this.chkIgnoreColor.UseVisualStyleBackColor = true;
            this.chkIgnoreColor.Click += new System.EventHandler(this.chkIgnoreColor_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtMarginB);
            this.groupBox2.Controls.Add(this.txtMarginT);
            this.groupBox2.Controls.Add(this.txtMarginR);
            this.groupBox2.Controls.Add(this.txtMarginL);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Location = new System.Drawing.Point(84, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(200, 76);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "页边距（厘米）";
            // 
            // txtMarginB
            // 
            this.txtMarginB.DecimalPlaces = 1;
            this.txtMarginB.Location = new System.Drawing.Point(128, 45);
            this.txtMarginB.Name = "txtMarginB";
            this.txtMarginB.Size = new System.Drawing.Size(52, 21);
            this.txtMarginB.TabIndex = 10;
            this.txtMarginB.ValueChanged += new System.EventHandler(this.txtMargin_ValueChanged);
            // 
            // txtMarginT
            // 
            this.txtMarginT.DecimalPlaces = 1;
            this.txtMarginT.Location = new System.Drawing.Point(37, 47);
            this.txtMarginT.Name = "txtMarginT";
            this.txtMarginT.Size = new System.Drawing.Size(53, 21);
            this.txtMarginT.TabIndex = 9;
            this.txtMarginT.ValueChanged += new System.EventHandler(this.txtMargin_ValueChanged);
            // 
            // txtMarginR
            // 
            this.txtMarginR.DecimalPlaces = 1;
            this.txtMarginR.Location = new System.Drawing.Point(126, 16);
            this.txtMarginR.Name = "txtMarginR";
            this.txtMarginR.Size = new System.Drawing.Size(54, 21);
            this.txtMarginR.TabIndex = 8;
            this.txtMarginR.ValueChanged += new System.EventHandler(this.txtMargin_ValueChanged);
            // 
            // txtMarginL
            // 
            this.txtMarginL.DecimalPlaces = 1;
            this.txtMarginL.Location = new System.Drawing.Point(37, 17);
            this.txtMarginL.Name = "txtMarginL";
            this.txtMarginL.Size = new System.Drawing.Size(53, 21);
            this.txtMarginL.TabIndex = 7;
            this.txtMarginL.ValueChanged += new System.EventHandler(this.txtMargin_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(98, 52);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(23, 12);
            this.label5.TabIndex = 6;
            this.label5.Tag = "23711";
            this.label5.Text = "下:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(23, 12);
            this.label4.TabIndex = 4;
            this.label4.Tag = "23709";
            this.label4.Text = "上:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(96, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(23, 12);
            this.label3.TabIndex = 2;
            this.label3.Tag = "23710";
            this.label3.Text = "右:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 12);
            this.label2.TabIndex = 0;
            this.label2.Tag = "23708";
            this.label2.Text = "左:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.optVOrientation);
            this.groupBox1.Controls.Add(this.optHOrientation);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(71, 77);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Tag = "23704";
            this.groupBox1.Text = "方向";
            // 
            // optVOrientation
            // 
            this.optVOrientation.AutoSize = true;
            this.optVOrientation.Location = new System.Drawing.Point(8, 20);
            this.optVOrientation.Name = "optVOrientation";
            this.optVOrientation.Size = new System.Drawing.Size(47, 16);
            this.optVOrientation.TabIndex = 1;
            this.optVOrientation.Tag = "23705";
            this.optVOrientation.Text = "纵向";
            this.optVOrientation.UseVisualStyleBackColor = true;
            this.optVOrientation.Click += new System.EventHandler(this.optOrientation_Click);
            // 
            // optHOrientation
            // 
            this.optHOrientation.AutoSize = true;
            this.optHOrientation.Checked = true;
            this.optHOrientation.Location = new System.Drawing.Point(8, 48);
            this.optHOrientation.Name = "optHOrientation";
            this.optHOrientation.Size = new System.Drawing.Size(47, 16);
            this.optHOrientation.TabIndex = 0;
            this.optHOrientation.TabStop = true;
            this.optHOrientation.Tag = "23706";
            this.optHOrientation.Text = "横向";
            this.optHOrientation.UseVisualStyleBackColor = true;
            this.optHOrientation.Click += new System.EventHandler(this.optOrientation_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(306, 419);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Tag = "1";
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(387, 419);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Tag = "2";
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmRun_PrintConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 452);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.cboSheet);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRun_PrintConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "23701";
            this.Text = "打印设置";
            this.Load += new System.EventHandler(this.frmRun_PrintConfig_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtFitToPagesTall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFitToPagesWide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZoom)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMarginL)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
