#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Zalroto.Agent.Forms.Options
{
    partial class OptionsForm
    {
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
            this.components = new System.ComponentModel.Container();

                this._tabControl = new System.Windows.Forms.TabControl();
                this._tabPage1General = new System.Windows.Forms.TabPage();
                this._tabPage2Connection = new System.Windows.Forms.TabPage();
                this._tabPage3Audio = new System.Windows.Forms.TabPage();
                this._tabPage4Notifications = new System.Windows.Forms.TabPage();
                this._tabPage5Quality = new System.Windows.Forms.TabPage();
                this._tabPage6Encoding = new System.Windows.Forms.TabPage();
                this._tabPage7Diagnostics = new System.Windows.Forms.TabPage();
            this._vertTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
                this._horizTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
                this._okButton = new System.Windows.Forms.Button();
                this._cancelButton = new System.Windows.Forms.Button();
                this._applyButton = new System.Windows.Forms.Button();
                this._toolTip = new System.Windows.Forms.ToolTip(this.components);
                this._tabControl.SuspendLayout();
            this._vertTableLayoutPanel.SuspendLayout();
                this._horizTableLayoutPanel.SuspendLayout();
                this.SuspendLayout();

            //
            // _tabControl
            //
                this._tabControl.Controls.Add(this._tabPage1General);
                this._tabControl.Controls.Add(this._tabPage2Connection);
                this._tabControl.Controls.Add(this._tabPage3Audio);
                this._tabControl.Controls.Add(this._tabPage4Notifications);
                this._tabControl.Controls.Add(this._tabPage5Quality);
                this._tabControl.Controls.Add(this._tabPage6Encoding);
                this._tabControl.Controls.Add(this._tabPage7Diagnostics);
                this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this._tabControl.Location = new System.Drawing.Point(3, 3);
                this._tabControl.Name = "_tabControl";
                this._tabControl.SelectedIndex = 0;
                this._tabControl.Size = new System.Drawing.Size(308, 152);
                this._tabControl.TabIndex = 0;
            //
            // _tabPage1General
            //
                this._tabPage1General.Location = new System.Drawing.Point(4, 22);
                this._tabPage1General.Name = "_tabPage1General";
                this._tabPage1General.Size = new System.Drawing.Size(300, 126);
                this._tabPage1General.TabIndex = 0;
                this._tabPage1General.Text = "General";
                this._tabPage1General.UseVisualStyleBackColor = true;
            //
            // _tabPage2Connection
            //
                this._tabPage2Connection.Location = new System.Drawing.Point(4, 22);
                this._tabPage2Connection.Name = "_tabPage2Connection";
                this._tabPage2Connection.Size = new System.Drawing.Size(300, 126);
                this._tabPage2Connection.TabIndex = 1;
                this._tabPage2Connection.Text = "Connection";
                this._tabPage2Connection.UseVisualStyleBackColor = true;
            //
            // _tabPage3Audio
            //
                this._tabPage3Audio.Location = new System.Drawing.Point(4, 22);
                this._tabPage3Audio.Name = "_tabPage3Audio";
                this._tabPage3Audio.Size = new System.Drawing.Size(300, 126);
                this._tabPage3Audio.TabIndex = 2;
                this._tabPage3Audio.Text = "Audio";
                this._tabPage3Audio.UseVisualStyleBackColor = true;
            //
            // _tabPage4Notifications
            //
                this._tabPage4Notifications.Location = new System.Drawing.Point(4, 22);
                this._tabPage4Notifications.Name = "_tabPage4Notifications";
                this._tabPage4Notifications.Size = new System.Drawing.Size(300, 126);
                this._tabPage4Notifications.TabIndex = 3;
                this._tabPage4Notifications.Text = "Notifications";
                this._tabPage4Notifications.UseVisualStyleBackColor = true;
            //
            // _tabPage5Quality
            //
                this._tabPage5Quality.Location = new System.Drawing.Point(4, 22);
                this._tabPage5Quality.Name = "_tabPage5Quality";
                this._tabPage5Quality.Size = new System.Drawing.Size(300, 126);
                this._tabPage5Quality.TabIndex = 4;
                this._tabPage5Quality.Text = "Quality";
                this._tabPage5Quality.UseVisualStyleBackColor = true;
            //
            // _tabPage6Encoding
            //
                this._tabPage6Encoding.Location = new System.Drawing.Point(4, 22);
                this._tabPage6Encoding.Name = "_tabPage6Encoding";
                this._tabPage6Encoding.Size = new System.Drawing.Size(300, 126);
                this._tabPage6Encoding.TabIndex = 5;
                this._tabPage6Encoding.Text = "Encoding";
                this._tabPage6Encoding.UseVisualStyleBackColor = true;
            //
            // _tabPage7Diagnostics
            //
                this._tabPage7Diagnostics.Location = new System.Drawing.Point(4, 22);
                this._tabPage7Diagnostics.Name = "_tabPage7Diagnostics";
                this._tabPage7Diagnostics.Size = new System.Drawing.Size(300, 126);
                this._tabPage7Diagnostics.TabIndex = 6;
                this._tabPage7Diagnostics.Text = "Diagnostics";
                this._tabPage7Diagnostics.UseVisualStyleBackColor = true;
            //
            // _vertTableLayoutPanel
            //
                this._vertTableLayoutPanel.AutoSize = true;
                this._vertTableLayoutPanel.ColumnCount = 1;
                this._vertTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
                this._vertTableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
                this._vertTableLayoutPanel.Controls.Add(this._horizTableLayoutPanel, 0, 1);
                this._vertTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this._vertTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
                this._vertTableLayoutPanel.Name = "_vertTableLayoutPanel";
                this._vertTableLayoutPanel.RowCount = 2;
                this._vertTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
                this._vertTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
                this._vertTableLayoutPanel.Size = new System.Drawing.Size(314, 193);
                this._vertTableLayoutPanel.TabIndex = 0;
            //
            // _horizTableLayoutPanel
            //
                this._horizTableLayoutPanel.AutoSize = true;
                this._horizTableLayoutPanel.ColumnCount = 4;
                this._horizTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
                this._horizTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                this._horizTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                this._horizTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
                this._horizTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
                this._horizTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
                this._horizTableLayoutPanel.Controls.Add(this._okButton, 1, 0);
                this._horizTableLayoutPanel.Controls.Add(this._cancelButton, 2, 0);
                this._horizTableLayoutPanel.Controls.Add(this._applyButton, 3, 0);
                this._horizTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
                this._horizTableLayoutPanel.Location = new System.Drawing.Point(3, 161);
                this._horizTableLayoutPanel.Name = "_horizTableLayoutPanel";
                this._horizTableLayoutPanel.RowCount = 1;
                this._horizTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
                this._horizTableLayoutPanel.Size = new System.Drawing.Size(308, 29);
                this._horizTableLayoutPanel.TabIndex = 0;
            //
            // _okButton
            //
                this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
                this._okButton.Location = new System.Drawing.Point(60, 3);
                this._okButton.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
                this._okButton.Name = "_okButton";
                this._okButton.Size = new System.Drawing.Size(75, 23);
                this._okButton.TabIndex = 0;
                this._okButton.Text = "OK";
                this._okButton.UseVisualStyleBackColor = true;
                this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            //
            // _cancelButton
            //
                this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this._cancelButton.Location = new System.Drawing.Point(145, 3);
                this._cancelButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
                this._cancelButton.Name = "_cancelButton";
                this._cancelButton.Size = new System.Drawing.Size(75, 23);
                this._cancelButton.TabIndex = 0;
                this._cancelButton.Text = "Cancel";
                this._cancelButton.UseVisualStyleBackColor = true;
            //
            // _applyButton
            //
                this._applyButton.Location = new System.Drawing.Point(230, 3);
                this._applyButton.Margin = new System.Windows.Forms.Padding(5, 3, 3, 3);
                this._applyButton.Name = "_applyButton";
                this._applyButton.Size = new System.Drawing.Size(75, 23);
                this._applyButton.TabIndex = 1;
                this._applyButton.Text = "Apply";
                this._applyButton.UseVisualStyleBackColor = true;
                this._applyButton.Click += new System.EventHandler(this.ApplyButton_Click);
            //
            // OptionsForm
            //
                this.AcceptButton = this._okButton;
                this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.AutoSize = true;
                this.CancelButton = this._cancelButton;
                this.ClientSize = new System.Drawing.Size(314, 193);
                this.Controls.Add(this._vertTableLayoutPanel);
                this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "OptionsForm";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                this.Text = "Zalroto - Options";
                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OptionsForm_FormClosing);
                this.Load += new System.EventHandler(this.OptionsForm_Load);
                this._tabControl.ResumeLayout(false);
            this._vertTableLayoutPanel.ResumeLayout(false);
            this._vertTableLayoutPanel.PerformLayout();
                this._horizTableLayoutPanel.ResumeLayout(false);
                this.ResumeLayout(false);
                this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _vertTableLayoutPanel;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _tabPage1General;
        private System.Windows.Forms.TabPage _tabPage2Connection;
        private System.Windows.Forms.TabPage _tabPage3Audio;
        private System.Windows.Forms.TabPage _tabPage4Notifications;
        private System.Windows.Forms.TabPage _tabPage5Quality;
        private System.Windows.Forms.TabPage _tabPage6Encoding;
        private System.Windows.Forms.TabPage _tabPage7Diagnostics;
        private System.Windows.Forms.TableLayoutPanel _horizTableLayoutPanel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.Button _applyButton;
    }
}
