/*
 * Shows a borderless dialog that lists users as checkable items, with OK and Cancel buttons that
 * close it with the matching dialog result. The caller must set SrvLib and call KullaniciYukle to
 * fill the list from the database before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PushBulletSQL
{
    public class frmUnAutUsers : Form
    {

        public GlbLibSrv SrvLib;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button ibtnIptal;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button ibtnTamam;
        public System.Windows.Forms.CheckedListBox chkDestUserList;
        private System.Windows.Forms.Label label1;

        public frmUnAutUsers()
        {
            InitializeComponent();
        }
        

        public void KullaniciYukle()
        {
            // Only rows whose joined K.Aktif is 1 are kept, so a user appears only with an active
            // row in the second table.
            DataTable dtKullanicilar = SrvLib.GetDataTable("SELECT U.KullaniciID,U.KullaniciAdi FROM mom.Users AS U LEFT JOIN mom.PDA_YetkiliKullanicilar AS K ON U.KullaniciID=K.KullaniciID WHERE K.Aktif = 1 ");
            try
            {
                if (SrvLib.KayıtVarmi(dtKullanicilar))
                {
                    // The list is cleared only when rows came back; otherwise the earlier items
                    // stay.
                    chkDestUserList.Items.Clear();
                    for (int i = 0; i < dtKullanicilar.Rows.Count; i++)
                    {
                        // Each item reads name, " = ", then ID, for example "ali = 5".
                        chkDestUserList.Items.Add(dtKullanicilar.Rows[i]["KullaniciAdi"].ToString() + " = " + dtKullanicilar.Rows[i]["KullaniciID"].ToString());
                    }
                }
            }
            finally
            {
                if (dtKullanicilar != null) dtKullanicilar.Dispose();
            }
        }
        private void frmUnAutUsers_Load(object sender, EventArgs e) { }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            ibtnIptal = new System.Windows.Forms.Button();
            ibtnTamam = new System.Windows.Forms.Button();
            chkDestUserList = new System.Windows.Forms.CheckedListBox();
            label1 = new System.Windows.Forms.Label();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel1.Controls.Add(ibtnTamam);
            panel1.Controls.Add(ibtnIptal);
            panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel1.Location = new System.Drawing.Point(6, 401);
            panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(311, 47);
            panel1.TabIndex = 18;
            // 
            // ibtnIptal
            // 
            ibtnIptal.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ibtnIptal.Dock = System.Windows.Forms.DockStyle.Right;
            ibtnIptal.Location = new System.Drawing.Point(222, 0);
            ibtnIptal.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            ibtnIptal.Name = "ibtnIptal";
            ibtnIptal.Size = new System.Drawing.Size(87, 45);
            ibtnIptal.TabIndex = 17;
            ibtnIptal.Text = "İPTAL";
            ibtnIptal.UseVisualStyleBackColor = true;
            // 
            // ibtnTamam
            // 
            ibtnTamam.DialogResult = System.Windows.Forms.DialogResult.OK;
            ibtnTamam.Dock = System.Windows.Forms.DockStyle.Right;
            ibtnTamam.Location = new System.Drawing.Point(135, 0);
            ibtnTamam.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            ibtnTamam.Name = "ibtnTamam";
            ibtnTamam.Size = new System.Drawing.Size(87, 45);
            ibtnTamam.TabIndex = 18;
            ibtnTamam.Text = "TAMAM";
            ibtnTamam.UseVisualStyleBackColor = true;
            // 
            // chkDestUserList
            // 
            chkDestUserList.CheckOnClick = true;
            chkDestUserList.Dock = System.Windows.Forms.DockStyle.Fill;
            chkDestUserList.FormattingEnabled = true;
            chkDestUserList.Location = new System.Drawing.Point(6, 35);
            chkDestUserList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            chkDestUserList.Name = "chkDestUserList";
            chkDestUserList.Size = new System.Drawing.Size(311, 366);
            chkDestUserList.TabIndex = 16;
            // 
            // label1
            // 
            label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            label1.Dock = System.Windows.Forms.DockStyle.Top;
            label1.Location = new System.Drawing.Point(6, 6);
            label1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(311, 29);
            label1.TabIndex = 19;
            label1.Text = "KULLANICI LİSTESİ";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmUnAutUsers
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(323, 454);
            Controls.Add(chkDestUserList);
            Controls.Add(panel1);
            Controls.Add(label1);
            Font = new System.Drawing.Font("Times New Roman", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "frmUnAutUsers";
            Padding = new System.Windows.Forms.Padding(6);
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "frmUnAutUsers";
            Load += frmUnAutUsers_Load;
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
