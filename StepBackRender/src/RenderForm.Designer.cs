using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace StepBackRender
{
    public partial class RenderForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenderForm));
            this.SuspendLayout();
            // 
            // RenderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(1080, 510);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1096, 549);
            this.Name = "RenderForm";
            this.Text = "Eternal Degrade";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RenderForm_FormClosing);
            this.Load += new System.EventHandler(this.RenderForm_Load);
            this.ResizeEnd += new System.EventHandler(this.RenderForm_ResizeEnd);
            this.SizeChanged += new System.EventHandler(this.RenderForm_SizeChanged);
            this.Resize += new System.EventHandler(this.RenderForm_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
