// Stand-in for Microsoft.Data.ConnectionUI (not the real library): only the members VelnoVik calls.
// DataConnectionDialog: a window to edit a SQL Server connection string (server, user, password, database),
// whose "Bağlantıyı Sına" button really opens a System.Data.SqlClient.SqlConnection.

using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Data.ConnectionUI
{
    public class DataConnectionDialog : Form
    {
        private readonly TextBox sourceBox = new TextBox { ReadOnly = true, TabStop = false };
        private readonly TextBox serverBox = new TextBox();
        private readonly TextBox userBox = new TextBox();
        private readonly TextBox passwordBox = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox databaseBox = new TextBox();
        // SQL Server is the only data source there is, so there is nothing to change to: the button stays disabled.
        private readonly Button changeButton = new Button { Text = "Değiştir...", Enabled = false };
        private readonly Button advancedButton = new Button { Text = "Gelişmiş..." };
        private readonly Button testButton = new Button { Text = "Bağlantıyı Sına" };
        private readonly Button okButton = new Button { Text = "Tamam", DialogResult = DialogResult.OK };
        private readonly Button cancelButton = new Button { Text = "İptal", DialogResult = DialogResult.Cancel };

        /// <summary>The keys of the last connection string set that the fields do not show (timeouts, encryption...).</summary>
        private SqlConnectionStringBuilder baseBuilder = new SqlConnectionStringBuilder();

        public DataConnectionDialog()
        {
            Text = "Bağlantı Özellikleri";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(440, 250);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            AddRow(0, "Veri kaynağı:", sourceBox, 210);
            changeButton.SetBounds(330, 12, 98, 25);
            AddRow(1, "Sunucu:", serverBox, 316);
            AddRow(2, "Kullanıcı:", userBox, 316);
            AddRow(3, "Şifre:", passwordBox, 316);
            AddRow(4, "Veritabanı:", databaseBox, 316);

            advancedButton.SetBounds(12, 205, 100, 28);
            testButton.SetBounds(118, 205, 130, 28);
            okButton.SetBounds(262, 205, 80, 28);
            cancelButton.SetBounds(348, 205, 80, 28);
            Controls.AddRange(new Control[] { changeButton, advancedButton, testButton, okButton, cancelButton });

            serverBox.TextChanged += (s, e) => okButton.Enabled = serverBox.Text.Trim().Length > 0;
            okButton.Enabled = false;
            testButton.Click += (s, e) => TestConnection();
        }

        /// <summary>The data sources offered (only <see cref="DataSource.SqlDataSource"/> exists).</summary>
        public Collection<DataSource> DataSources { get; } = new Collection<DataSource>();

        public string AcceptButtonText
        {
            get => okButton.Text;
            set => okButton.Text = value;
        }

        public string CancelButtonText
        {
            get => cancelButton.Text;
            set => cancelButton.Text = value;
        }

        /// <summary>The text of the "test connection" button.</summary>
        public string TestConnectionButton
        {
            get => testButton.Text;
            set => testButton.Text = value;
        }

        /// <summary>The text of the "change data source" button.</summary>
        public string ChangeDataSourceButton
        {
            get => changeButton.Text;
            set => changeButton.Text = value;
        }

        /// <summary>The text of the "advanced" button.</summary>
        public string AdvancedButton
        {
            get => advancedButton.Text;
            set => advancedButton.Text = value;
        }

        /// <summary>The connection string the fields make; setting it fills the fields (an unreadable string clears them).</summary>
        public string ConnectionString
        {
            get => Build().ConnectionString;
            set
            {
                try
                {
                    baseBuilder = new SqlConnectionStringBuilder(value ?? "");
                }
                catch (ArgumentException)
                {
                    baseBuilder = new SqlConnectionStringBuilder();
                }
                serverBox.Text = baseBuilder.DataSource;
                databaseBox.Text = baseBuilder.InitialCatalog;
                userBox.Text = baseBuilder.UserID;
                passwordBox.Text = baseBuilder.Password;
            }
        }

        /// <summary>Shows the dialog modally and returns how it was closed.</summary>
        public static DialogResult Show(DataConnectionDialog dialog)
        {
            return dialog.ShowDialog();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            sourceBox.Text = (DataSources.Count > 0 ? DataSources[0] : DataSource.SqlDataSource).DisplayName;
        }

        private void AddRow(int index, string caption, TextBox box, int width)
        {
            int top = 14 + index * 36;
            var label = new Label { Text = caption, AutoSize = false, TextAlign = ContentAlignment.MiddleLeft };
            label.SetBounds(12, top, 96, 22);
            box.SetBounds(112, top, width, 22);
            Controls.Add(label);
            Controls.Add(box);
        }

        private SqlConnectionStringBuilder Build()
        {
            var builder = new SqlConnectionStringBuilder(baseBuilder.ConnectionString)
            {
                DataSource = serverBox.Text.Trim(),
                InitialCatalog = databaseBox.Text.Trim(),
            };
            if (userBox.Text.Trim().Length > 0)
            {
                builder.IntegratedSecurity = false;
                builder.UserID = userBox.Text.Trim();
                builder.Password = passwordBox.Text;
            }
            else
            {
                builder.Remove("User ID");
                builder.Remove("Password");
                builder.IntegratedSecurity = true;
            }
            return builder;
        }

        private void TestConnection()
        {
            Cursor = Cursors.WaitCursor;
            string message;
            MessageBoxIcon icon;
            try
            {
                using (var connection = new SqlConnection(ConnectionString))
                {
                    connection.Open();
                }
                message = "Bağlantı başarılı.";
                icon = MessageBoxIcon.Information;
            }
            catch (Exception ex)
            {
                message = "Bağlantı kurulamadı:" + Environment.NewLine + ex.Message;
                icon = MessageBoxIcon.Error;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, icon);
        }
    }
}
