namespace StepBackVoice
{
    partial class VoiceTest
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the designer created no non-control components. Child
            // controls are disposed by base.Dispose through the Controls collection.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoiceTest));
            tbScript = new TextBox();
            btnPlay = new Button();
            selectVoice = new ComboBox();
            lbSpeed = new Label();
            lbPitch = new Label();
            lbMouth = new Label();
            lbThroat = new Label();
            singCheck = new CheckBox();
            customReset = new Button();
            saveCustom = new Button();
            tbSpeed = new TrackBar();
            tbPitch = new TrackBar();
            tbMouth = new TrackBar();
            tbThroat = new TrackBar();
            tbVoiceSource = new TextBox();
            btnGenerateRandomScream = new Button();
            ((System.ComponentModel.ISupportInitialize)tbSpeed).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tbPitch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tbMouth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tbThroat).BeginInit();
            SuspendLayout();
            // 
            // tbScript
            // 
            tbScript.BackColor = Color.Black;
            tbScript.BorderStyle = BorderStyle.None;
            tbScript.Font = new Font("Segoe UI", 22F, FontStyle.Regular, GraphicsUnit.Point);
            tbScript.ForeColor = Color.White;
            tbScript.Location = new Point(12, 12);
            tbScript.MaxLength = 128;
            tbScript.Multiline = true;
            tbScript.Name = "tbScript";
            tbScript.Size = new Size(859, 174);
            tbScript.TabIndex = 0;
            // 
            // btnPlay
            // 
            btnPlay.Font = new Font("Segoe UI", 19F, FontStyle.Regular, GraphicsUnit.Point);
            btnPlay.Location = new Point(461, 202);
            btnPlay.Name = "btnPlay";
            btnPlay.Size = new Size(96, 48);
            btnPlay.TabIndex = 1;
            btnPlay.Text = "Play";
            btnPlay.UseVisualStyleBackColor = true;
            btnPlay.Click += btnPlay_Click;
            // 
            // selectVoice
            // 
            selectVoice.DisplayMember = "Text";
            selectVoice.DropDownStyle = ComboBoxStyle.DropDownList;
            selectVoice.FormattingEnabled = true;
            selectVoice.ItemHeight = 15;
            selectVoice.Location = new Point(15, 202);
            selectVoice.Margin = new Padding(3, 2, 3, 2);
            selectVoice.Name = "selectVoice";
            selectVoice.Size = new Size(412, 23);
            selectVoice.TabIndex = 2;
            selectVoice.ValueMember = "Value";
            selectVoice.SelectedIndexChanged += selectVoice_SelectedIndexChanged;
            // 
            // lbSpeed
            // 
            lbSpeed.AutoSize = true;
            lbSpeed.ForeColor = SystemColors.Control;
            lbSpeed.Location = new Point(12, 235);
            lbSpeed.Name = "lbSpeed";
            lbSpeed.Size = new Size(39, 15);
            lbSpeed.TabIndex = 3;
            lbSpeed.Text = "Speed";
            // 
            // lbPitch
            // 
            lbPitch.AutoSize = true;
            lbPitch.ForeColor = SystemColors.Control;
            lbPitch.Location = new Point(17, 305);
            lbPitch.Name = "lbPitch";
            lbPitch.Size = new Size(34, 15);
            lbPitch.TabIndex = 4;
            lbPitch.Text = "Pitch";
            // 
            // lbMouth
            // 
            lbMouth.AutoSize = true;
            lbMouth.ForeColor = SystemColors.Control;
            lbMouth.Location = new Point(17, 371);
            lbMouth.Name = "lbMouth";
            lbMouth.Size = new Size(43, 15);
            lbMouth.TabIndex = 5;
            lbMouth.Text = "Mouth";
            // 
            // lbThroat
            // 
            lbThroat.AutoSize = true;
            lbThroat.ForeColor = SystemColors.Control;
            lbThroat.Location = new Point(19, 431);
            lbThroat.Name = "lbThroat";
            lbThroat.Size = new Size(41, 15);
            lbThroat.TabIndex = 6;
            lbThroat.Text = "Throat";
            // 
            // singCheck
            // 
            singCheck.AutoSize = true;
            singCheck.ForeColor = SystemColors.Control;
            singCheck.Location = new Point(19, 491);
            singCheck.Margin = new Padding(3, 2, 3, 2);
            singCheck.Name = "singCheck";
            singCheck.RightToLeft = RightToLeft.No;
            singCheck.Size = new Size(80, 19);
            singCheck.TabIndex = 12;
            singCheck.Text = "Singmode";
            singCheck.UseVisualStyleBackColor = true;
            singCheck.CheckedChanged += singCheck_CheckedChanged;
            // 
            // customReset
            // 
            customReset.Location = new Point(563, 203);
            customReset.Margin = new Padding(3, 2, 3, 2);
            customReset.Name = "customReset";
            customReset.Size = new Size(137, 47);
            customReset.TabIndex = 13;
            customReset.Text = "Reset Custom Fields";
            customReset.UseVisualStyleBackColor = true;
            customReset.Click += customReset_Click;
            // 
            // saveCustom
            // 
            saveCustom.Location = new Point(706, 203);
            saveCustom.Margin = new Padding(3, 2, 3, 2);
            saveCustom.Name = "saveCustom";
            saveCustom.Size = new Size(165, 22);
            saveCustom.TabIndex = 14;
            saveCustom.Text = "Copy Custom to Clipboard";
            saveCustom.UseVisualStyleBackColor = true;
            saveCustom.Click += saveCustom_Click;
            // 
            // tbSpeed
            // 
            tbSpeed.Location = new Point(12, 257);
            tbSpeed.Maximum = 255;
            tbSpeed.Name = "tbSpeed";
            tbSpeed.Size = new Size(424, 45);
            tbSpeed.TabIndex = 15;
            tbSpeed.TickFrequency = 10;
            tbSpeed.Scroll += tbSpeed_Scroll;
            // 
            // tbPitch
            // 
            tbPitch.Location = new Point(13, 323);
            tbPitch.Maximum = 255;
            tbPitch.Name = "tbPitch";
            tbPitch.Size = new Size(423, 45);
            tbPitch.TabIndex = 16;
            tbPitch.TickFrequency = 10;
            tbPitch.Scroll += tbPitch_Scroll;
            // 
            // tbMouth
            // 
            tbMouth.Location = new Point(13, 389);
            tbMouth.Maximum = 255;
            tbMouth.Name = "tbMouth";
            tbMouth.Size = new Size(423, 45);
            tbMouth.TabIndex = 17;
            tbMouth.TickFrequency = 10;
            tbMouth.Scroll += tbMouth_Scroll;
            // 
            // tbThroat
            // 
            tbThroat.Location = new Point(15, 450);
            tbThroat.Maximum = 255;
            tbThroat.Name = "tbThroat";
            tbThroat.Size = new Size(421, 45);
            tbThroat.TabIndex = 18;
            tbThroat.TickFrequency = 10;
            tbThroat.Scroll += tbThroat_Scroll;
            // 
            // tbVoiceSource
            // 
            tbVoiceSource.BackColor = Color.Black;
            tbVoiceSource.ForeColor = Color.White;
            tbVoiceSource.Location = new Point(461, 279);
            tbVoiceSource.Multiline = true;
            tbVoiceSource.Name = "tbVoiceSource";
            tbVoiceSource.Size = new Size(410, 231);
            tbVoiceSource.TabIndex = 19;
            // 
            // btnGenerateRandomScream
            // 
            btnGenerateRandomScream.Location = new Point(706, 235);
            btnGenerateRandomScream.Margin = new Padding(3, 2, 3, 2);
            btnGenerateRandomScream.Name = "btnGenerateRandomScream";
            btnGenerateRandomScream.Size = new Size(165, 22);
            btnGenerateRandomScream.TabIndex = 14;
            btnGenerateRandomScream.Text = "Generate Random Scream";
            btnGenerateRandomScream.UseVisualStyleBackColor = true;
            btnGenerateRandomScream.Click += btnGenerateRandomScream_Click;
            // 
            // VoiceTest
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(16, 16, 16);
            ClientSize = new Size(895, 533);
            Controls.Add(tbVoiceSource);
            Controls.Add(tbThroat);
            Controls.Add(tbMouth);
            Controls.Add(tbPitch);
            Controls.Add(tbSpeed);
            Controls.Add(btnGenerateRandomScream);
            Controls.Add(saveCustom);
            Controls.Add(customReset);
            Controls.Add(singCheck);
            Controls.Add(lbThroat);
            Controls.Add(lbMouth);
            Controls.Add(lbPitch);
            Controls.Add(lbSpeed);
            Controls.Add(selectVoice);
            Controls.Add(btnPlay);
            Controls.Add(tbScript);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "VoiceTest";
            Text = "Voice Test";
            Load += VoiceTest_Load;
            ((System.ComponentModel.ISupportInitialize)tbSpeed).EndInit();
            ((System.ComponentModel.ISupportInitialize)tbPitch).EndInit();
            ((System.ComponentModel.ISupportInitialize)tbMouth).EndInit();
            ((System.ComponentModel.ISupportInitialize)tbThroat).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
