/*
 * Shows a fixed-size dialog filled by a WebBrowser and sends it to a URL built once in the
 * constructor. With a client id, the URL is the lowercased instance URL plus an OAuth authorize
 * path asking for a token response in popup display; without one, it is the instance URL plus an
 * out-of-band redirect_uri query. Navigation starts on Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace calsaRen
{
    internal class BrowserForm : System.Windows.Forms.Form
    {
        private string url;
        private System.ComponentModel.IContainer components;
        private WebBrowser webBrowser;

        internal BrowserForm(string instanceUrl, string clientId)
        {
            // Starts empty, so a null or empty instanceUrl leaves the browser navigating to an
            // empty string.
            url = "";
            this.InitializeComponent();
            if (!string.IsNullOrEmpty(instanceUrl))
            {
                if (!string.IsNullOrEmpty(clientId))
                {
                    url = string.Concat(url, instanceUrl.ToLower(), "/oauth/authorize?response_type=token&display=popup&client_id=", clientId);
                }
                else
                {
                    url = string.Concat(url, instanceUrl.ToLower(), "?redirect_uri=urn:ietf:wg:oauth:2.0:oob");
                }
            }
        }

        private void BrowserForm_Load(object sender, EventArgs e)
        {
            this.Text = "Указать данные подключения";
            // The title set just above is overwritten right after Navigate returns.
            webBrowser.Navigate(url);
            this.Text = "Авторизация";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Location = new Point(0, 0);
            this.webBrowser.Margin = new Padding(0);
            this.webBrowser.MinimumSize = new Size(20, 20);
            this.webBrowser.Name = "messageText";
            this.webBrowser.Size = new Size(772, 550);
            this.webBrowser.TabIndex = 2;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(772, 550);
            this.Controls.Add(this.webBrowser);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.ForeColor = Color.DimGray;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(4);
            this.Name = "customMessageBox";
            this.Text = "Подключение";
            this.Load += new EventHandler(this.BrowserForm_Load);
            this.ResumeLayout(false);
        }
    }
}
