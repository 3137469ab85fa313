using System;
using System.Drawing;
using System.Windows.Forms;

namespace calsaRen
{
    /// <summary>
    /// Fixed-size progress window shown modeless while pages are fetched. Cancel only sets
    /// DialogResult; the fetch loop reads it after Application.DoEvents and closes the window.
    /// </summary>
    internal class ConnectorForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The labels are internal so the fetch loop can write page and count text into them.
        /// </summary>
        internal Label pageLabel;
        internal Label countLabel;
        private Button cancelButton;

        internal ConnectorForm()
        {
            this.InitializeComponent();
        }

        internal bool IsShown
        {
            get
            {
                return this.Visible;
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

        /// <summary>
        /// CancelButton also maps Escape to the cancel button, so Escape too only sets
        /// DialogResult; AutoScaleMode None keeps these pixel sizes unscaled.
        /// </summary>
        private void InitializeComponent()
        {
            this.pageLabel = new Label();
            this.countLabel = new Label();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.pageLabel.Location = new Point(12, 12);
            this.pageLabel.Name = "pageLabel";
            this.pageLabel.Size = new Size(296, 20);
            this.pageLabel.TabIndex = 0;
            this.pageLabel.Text = "Загрузка...";
            this.countLabel.Location = new Point(12, 36);
            this.countLabel.Name = "countLabel";
            this.countLabel.Size = new Size(296, 20);
            this.countLabel.TabIndex = 1;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(220, 64);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(88, 26);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Отмена";
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(320, 100);
            this.Controls.Add(this.pageLabel);
            this.Controls.Add(this.countLabel);
            this.Controls.Add(this.cancelButton);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.ForeColor = Color.DimGray;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "connectorForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Получение данных";
            this.ResumeLayout(false);
        }
    }
}
