/*
 * Builds client configuration links from a service host, company code, API key and an optional act
 * id, copies them to the clipboard and lists one link per act id in a grid. Each link is a
 * looked-up prefix followed by Base64 (UTF-8) segments joined by a looked-up separator, in a fixed
 * order. On load the form fills the company combo and grid through SrvLib. The loading flag keeps
 * the combo's change handler from overwriting the act id while it is being filled.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace VelnoVik
{
    public class frmurlgenetor : Form
    {
        /// <summary>
        /// Assigned by the caller before the form is shown; Load and the combo handler call it with
        /// no null check.
        /// </summary>
        public GlbLibSrv SrvLib;
        /// <summary>
        /// True only while Load runs, so that filling the combo does not push its value into
        /// ActIdInput.
        /// </summary>
        private bool loading;
        private IContainer components;
        private GroupBox compgroup;
        private Label label2ACTId;
        private Label label1apikey;
        private Label lblselectorfirma;
        private Button cmdsaveset;
        private Label label3;
        public TextBox edtcompany;
        public TextBox edtapikey;
        public TextBox TdsIpInput;
        private Label label3ACTId;
        public TextBox ActIdInput;
        private Button cmdcopyurlclipborad;
        private ComboBox cmbfirmalist;
        private DataGridView dtgUserlist;

        public frmurlgenetor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// UTF-8 bytes to Base64, e.g. "ab" gives bytes 0x61 0x62 and "YWI="; if encoding throws
        /// (null input), the input is returned unchanged.
        /// </summary>
        public string Base64Encode(string metin)
        {
            try
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(metin));
            }
            catch
            {
                return metin;
            }
        }

        /// <summary>
        /// Reverse of Base64Encode; text that is not valid Base64 comes back unchanged instead of
        /// throwing.
        /// </summary>
        public string Base64Decode(string sifreliMetin)
        {
            try
            {
                byte[] classMetinToByteDizisi = Convert.FromBase64String(sifreliMetin);
                return Encoding.UTF8.GetString(classMetinToByteDizisi);
            }
            catch
            {
                return sifreliMetin;
            }
        }

        private static string LookupString(int id)
        {
            return Lookup.IndexLookup.GetString(id);
        }

        /// <summary>
        /// Three-segment link with no act id, unlike the copy-link button and the grid rows, which
        /// add a fourth. The host gets a looked-up suffix here rather than the fixed port and path
        /// used elsewhere.
        /// </summary>
        private void cmdsaveset_Click(object sender, EventArgs e)
        {
            string tds = "https://" + this.TdsIpInput.Text + LookupString(64292);
            string cmp = this.edtcompany.Text;
            string api = this.edtapikey.Text;
            string result = string.Concat(new string[]
            {
                LookupString(64382),
                this.Base64Encode(tds),
                LookupString(64452),
                this.Base64Encode(cmp),
                LookupString(64452),
                this.Base64Encode(api)
            });
            // The button's DialogResult is OK, so on a form shown with ShowDialog this handler
            // runs and then the form closes.
            Clipboard.SetText(result);
            MessageBox.Show("Init URL:\r\n" + result + "\r\n", LookupString(64564), MessageBoxButtons.OK);
        }

        /// <summary>
        /// Same layout as Load builds for each grid row, taking the act id from the text box.
        /// </summary>
        private void cmdcopyurlclipborad_Click(object sender, EventArgs e)
        {
            string tds = "https://" + this.TdsIpInput.Text + ":8080/jboss-net/services/Logo";
            string cmp = this.edtcompany.Text;
            string api = this.edtapikey.Text;
            string act = this.ActIdInput.Text;
            string result = string.Concat(new string[]
            {
                LookupString(64678),
                this.Base64Encode(tds),
                LookupString(64452),
                this.Base64Encode(cmp),
                LookupString(64452),
                this.Base64Encode(api),
                LookupString(64452),
                this.Base64Encode(act)
            });
            Clipboard.SetText(result);
            MessageBox.Show("Dist URL:\r\n" + result + "\r\n", LookupString(64564), MessageBoxButtons.OK);
        }

        private void ActIdInput_TextChanged(object sender, EventArgs e)
        {
            // The copy-link button is only offered once an act id exists, since its link needs the
            // fourth segment.
            this.cmdcopyurlclipborad.Visible = (this.ActIdInput.Text.Length > 0);
        }

        private void frmurlgenetor_Load(object sender, EventArgs e)
        {
            this.loading = true;
            try
            {
                // Single quotes are doubled because the value is spliced inside quoted literals in
                // both queries below.
                string company = this.edtcompany.Text.Replace("'", "''");
                this.SrvLib.ComboDoldur(this.cmbfirmalist, LookupString(64808) + company + "'");
                string TDSip = "https://" + this.TdsIpInput.Text + ":8080/jboss-net/services/Logo";
                string CMP = this.edtcompany.Text;
                string API = this.edtapikey.Text;
                string ACTId = "";
                DataTable dtuser = this.SrvLib.GetDataTable("SELECT svc_ActId from sys_mobileadm_svc where svc_CmpHtlId='" + company + "'");
                try
                {
                    int loop1 = 0;
                    while (true)
                    {
                        if (loop1 >= dtuser.Rows.Count)
                        {
                            break;
                        }
                        // Each row's act id becomes the last segment of that row's link, written
                        // back into the same row for the grid to show.
                        ACTId = dtuser.Rows[loop1]["svc_ActId"].ToString();
                        dtuser.Rows[loop1][LookupString(65088)] = string.Concat(new string[]
                        {
                            LookupString(64678),
                            this.Base64Encode(TDSip),
                            LookupString(64452),
                            this.Base64Encode(CMP),
                            LookupString(64452),
                            this.Base64Encode(API),
                            LookupString(64452),
                            this.Base64Encode(ACTId)
                        });
                        loop1++;
                    }
                    this.dtgUserlist.DataSource = dtuser;
                }
                finally
                {
                    if (dtuser != null)
                    {
                        dtuser.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an unset SrvLib or a missing column, is shown as a
                // message and the form still opens.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.loading = false;
            }
        }

        private void cmbfirmalist_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.loading)
            {
                // FieldToInt converts the selected value; the result is then checked against a
                // looked-up string and, on a match, cleared so the copy-link button hides again.
                this.ActIdInput.Text = this.SrvLib.FieldToInt(this.cmbfirmalist.SelectedValue).ToString();
            }
            if (this.ActIdInput.Text == LookupString(688))
            {
                this.ActIdInput.Text = "";
            }
        }

        private void dtgUserlist_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ActIdInput shares the combo's position and size and starts hidden, so the combo occupies
        /// that spot; the copy-link button also starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.compgroup = new GroupBox();
            this.dtgUserlist = new DataGridView();
            this.cmbfirmalist = new ComboBox();
            this.label3ACTId = new Label();
            this.ActIdInput = new TextBox();
            this.label2ACTId = new Label();
            this.edtcompany = new TextBox();
            this.label1apikey = new Label();
            this.edtapikey = new TextBox();
            this.lblselectorfirma = new Label();
            this.TdsIpInput = new TextBox();
            this.cmdsaveset = new Button();
            this.label3 = new Label();
            this.cmdcopyurlclipborad = new Button();
            this.compgroup.SuspendLayout();
            ((ISupportInitialize)(this.dtgUserlist)).BeginInit();
            this.SuspendLayout();

            this.compgroup.Controls.Add(this.dtgUserlist);
            this.compgroup.Controls.Add(this.cmbfirmalist);
            this.compgroup.Controls.Add(this.label3ACTId);
            this.compgroup.Controls.Add(this.ActIdInput);
            this.compgroup.Controls.Add(this.label2ACTId);
            this.compgroup.Controls.Add(this.edtcompany);
            this.compgroup.Controls.Add(this.label1apikey);
            this.compgroup.Controls.Add(this.edtapikey);
            this.compgroup.Controls.Add(this.lblselectorfirma);
            this.compgroup.Controls.Add(this.TdsIpInput);
            this.compgroup.Dock = DockStyle.Top;
            this.compgroup.Location = new Point(0, 0);
            this.compgroup.Margin = new Padding(4);
            this.compgroup.Name = "compgroup";
            this.compgroup.Padding = new Padding(4);
            this.compgroup.Size = new Size(982, 278);
            this.compgroup.TabIndex = 0;
            this.compgroup.TabStop = false;

            this.dtgUserlist.AllowUserToAddRows = false;
            this.dtgUserlist.AllowUserToDeleteRows = false;
            this.dtgUserlist.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgUserlist.Location = new Point(494, 28);
            this.dtgUserlist.Name = LookupString(32774);
            this.dtgUserlist.ReadOnly = true;
            this.dtgUserlist.Size = new Size(481, 234);
            this.dtgUserlist.TabIndex = 30;
            this.dtgUserlist.CellContentClick += this.dtgUserlist_CellContentClick;

            this.cmbfirmalist.AccessibleRole = AccessibleRole.None;
            this.cmbfirmalist.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbfirmalist.FormattingEnabled = true;
            this.cmbfirmalist.Location = new Point(14, 235);
            this.cmbfirmalist.Name = "cmbfirmalist";
            this.cmbfirmalist.Size = new Size(462, 27);
            this.cmbfirmalist.TabIndex = 29;
            this.cmbfirmalist.SelectedIndexChanged += this.cmbfirmalist_SelectedIndexChanged;

            this.label3ACTId.AutoSize = true;
            this.label3ACTId.Location = new Point(9, 208);
            this.label3ACTId.Margin = new Padding(4, 0, 4, 0);
            this.label3ACTId.Name = "label3ACTId";
            this.label3ACTId.Size = new Size(52, 19);
            this.label3ACTId.TabIndex = 28;
            this.label3ACTId.Text = "Act Id";

            this.ActIdInput.BackColor = Color.FromArgb(192, 255, 192);
            this.ActIdInput.BorderStyle = BorderStyle.None;
            this.ActIdInput.Font = new Font("Microsoft Sans Serif", 18f, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.ActIdInput.Location = new Point(14, 235);
            this.ActIdInput.Margin = new Padding(4);
            this.ActIdInput.Name = LookupString(65162);
            this.ActIdInput.Size = new Size(462, 29);
            this.ActIdInput.TabIndex = 27;
            this.ActIdInput.Visible = false;
            this.ActIdInput.TextChanged += this.ActIdInput_TextChanged;

            this.label2ACTId.AutoSize = true;
            this.label2ACTId.Location = new Point(9, 145);
            this.label2ACTId.Margin = new Padding(4, 0, 4, 0);
            this.label2ACTId.Name = LookupString(32316);
            this.label2ACTId.Size = new Size(69, 19);
            this.label2ACTId.TabIndex = 26;
            this.label2ACTId.Text = "Firma";

            this.edtcompany.BackColor = Color.FromArgb(192, 255, 192);
            this.edtcompany.BorderStyle = BorderStyle.None;
            this.edtcompany.Font = new Font("Microsoft Sans Serif", 18f, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.edtcompany.Location = new Point(14, 173);
            this.edtcompany.Margin = new Padding(4);
            this.edtcompany.Name = "edtcompany";
            this.edtcompany.Size = new Size(462, 29);
            this.edtcompany.TabIndex = 25;

            this.label1apikey.AutoSize = true;
            this.label1apikey.Location = new Point(9, 84);
            this.label1apikey.Margin = new Padding(4, 0, 4, 0);
            this.label1apikey.Name = LookupString(61844);
            this.label1apikey.Size = new Size(58, 19);
            this.label1apikey.TabIndex = 24;
            this.label1apikey.Text = "API Key";

            this.edtapikey.BackColor = Color.FromArgb(192, 255, 192);
            this.edtapikey.BorderStyle = BorderStyle.None;
            this.edtapikey.Font = new Font("Microsoft Sans Serif", 18f, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.edtapikey.Location = new Point(14, 113);
            this.edtapikey.Margin = new Padding(4);
            this.edtapikey.Name = "edtapikey";
            this.edtapikey.Size = new Size(462, 29);
            this.edtapikey.TabIndex = 23;

            this.lblselectorfirma.AutoSize = true;
            this.lblselectorfirma.Location = new Point(9, 23);
            this.lblselectorfirma.Margin = new Padding(4, 0, 4, 0);
            this.lblselectorfirma.Name = "lblselectorfirma";
            this.lblselectorfirma.Size = new Size(160, 19);
            this.lblselectorfirma.TabIndex = 22;
            this.lblselectorfirma.Text = "Web Service URL";

            this.TdsIpInput.BackColor = Color.FromArgb(192, 255, 192);
            this.TdsIpInput.BorderStyle = BorderStyle.None;
            this.TdsIpInput.Font = new Font("Microsoft Sans Serif", 18f, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.TdsIpInput.Location = new Point(14, 50);
            this.TdsIpInput.Margin = new Padding(4);
            this.TdsIpInput.Name = "edttdsip";
            this.TdsIpInput.Size = new Size(462, 29);
            this.TdsIpInput.TabIndex = 21;

            this.cmdsaveset.DialogResult = DialogResult.OK;
            this.cmdsaveset.Location = new Point(321, 304);
            this.cmdsaveset.Margin = new Padding(4);
            this.cmdsaveset.Name = "cmdsaveset";
            this.cmdsaveset.Size = new Size(170, 34);
            this.cmdsaveset.TabIndex = 1;
            this.cmdsaveset.Text = "Kaydet ve Kopyala";
            this.cmdsaveset.UseVisualStyleBackColor = true;
            this.cmdsaveset.Click += this.cmdsaveset_Click;

            this.label3.AutoSize = true;
            this.label3.Dock = DockStyle.Bottom;
            this.label3.Location = new Point(0, 353);
            this.label3.Margin = new Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0, 19);
            this.label3.TabIndex = 2;

            this.cmdcopyurlclipborad.DialogResult = DialogResult.OK;
            this.cmdcopyurlclipborad.Location = new Point(14, 304);
            this.cmdcopyurlclipborad.Margin = new Padding(4);
            this.cmdcopyurlclipborad.Name = "cmdcopyurlclipborad";
            this.cmdcopyurlclipborad.Size = new Size(170, 34);
            this.cmdcopyurlclipborad.TabIndex = 3;
            this.cmdcopyurlclipborad.Text = "Sayfa Linki Kopyala";
            this.cmdcopyurlclipborad.UseVisualStyleBackColor = true;
            this.cmdcopyurlclipborad.Visible = false;
            this.cmdcopyurlclipborad.Click += this.cmdcopyurlclipborad_Click;

            this.AutoScaleDimensions = new SizeF(9f, 19f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(982, 372);
            this.Controls.Add(this.cmdcopyurlclipborad);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmdsaveset);
            this.Controls.Add(this.compgroup);
            this.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.Margin = new Padding(4);
            this.Name = LookupString(65408);
            this.Text = "SysMobil Admin Url Oluşturma";
            this.Load += this.frmurlgenetor_Load;
            this.compgroup.ResumeLayout(false);
            this.compgroup.PerformLayout();
            ((ISupportInitialize)(this.dtgUserlist)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
