namespace StepBackAudio
{
    partial class AudioTest
    {
        /// <summary>
        ///  Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label label1;
        private Button btnFireSFX;
        private ListBox lbSFX;
        private Label label2;
        private Button btnPlayMusic;
        private ListBox lbMUSIC;
        private Button btnStopMusic;
        private Button btnPauseMusic;
        private Button btnTransitionMusic;
        private Button btnSfxTransition;
        private Button btnGoToLoopPoint;
        private NumericUpDown nmLoopPoint;
        private Label label3;
        private Button btnOverwriteLoopPoint;
        private Button btnNextTrack;
        private Button btnPrevTrack;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        ///  le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioTest));
            label1 = new System.Windows.Forms.Label();
            btnFireSFX = new System.Windows.Forms.Button();
            lbSFX = new System.Windows.Forms.ListBox();
            label2 = new System.Windows.Forms.Label();
            btnPlayMusic = new System.Windows.Forms.Button();
            lbMUSIC = new System.Windows.Forms.ListBox();
            btnStopMusic = new System.Windows.Forms.Button();
            btnPauseMusic = new System.Windows.Forms.Button();
            btnTransitionMusic = new System.Windows.Forms.Button();
            btnSfxTransition = new System.Windows.Forms.Button();
            btnGoToLoopPoint = new System.Windows.Forms.Button();
            nmLoopPoint = new System.Windows.Forms.NumericUpDown();
            label3 = new System.Windows.Forms.Label();
            btnOverwriteLoopPoint = new System.Windows.Forms.Button();
            btnNextTrack = new System.Windows.Forms.Button();
            btnPrevTrack = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)nmLoopPoint).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(79, 15);
            label1.TabIndex = 0;
            label1.Text = "Sound Effects";
            // 
            // btnFireSFX
            // 
            btnFireSFX.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnFireSFX.Location = new System.Drawing.Point(12, 316);
            btnFireSFX.Name = "btnFireSFX";
            btnFireSFX.Size = new System.Drawing.Size(182, 23);
            btnFireSFX.TabIndex = 1;
            btnFireSFX.Text = "Fire SFX";
            btnFireSFX.UseVisualStyleBackColor = true;
            btnFireSFX.Click += btnFireSFX_Click;
            // 
            // lbSFX
            // 
            lbSFX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lbSFX.FormattingEnabled = true;
            lbSFX.ItemHeight = 15;
            lbSFX.Location = new System.Drawing.Point(12, 27);
            lbSFX.Name = "lbSFX";
            lbSFX.Size = new System.Drawing.Size(182, 244);
            lbSFX.TabIndex = 2;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(205, 9);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(74, 15);
            label2.TabIndex = 0;
            label2.Text = "Music Tracks";
            // 
            // btnPlayMusic
            // 
            btnPlayMusic.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnPlayMusic.Location = new System.Drawing.Point(205, 316);
            btnPlayMusic.Name = "btnPlayMusic";
            btnPlayMusic.Size = new System.Drawing.Size(182, 23);
            btnPlayMusic.TabIndex = 1;
            btnPlayMusic.Text = "Play Music";
            btnPlayMusic.UseVisualStyleBackColor = true;
            btnPlayMusic.Click += btnPlayClick;
            // 
            // lbMUSIC
            // 
            lbMUSIC.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lbMUSIC.FormattingEnabled = true;
            lbMUSIC.ItemHeight = 15;
            lbMUSIC.Location = new System.Drawing.Point(205, 27);
            lbMUSIC.Name = "lbMUSIC";
            lbMUSIC.Size = new System.Drawing.Size(182, 244);
            lbMUSIC.TabIndex = 2;
            // 
            // btnStopMusic
            // 
            btnStopMusic.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnStopMusic.Location = new System.Drawing.Point(205, 345);
            btnStopMusic.Name = "btnStopMusic";
            btnStopMusic.Size = new System.Drawing.Size(182, 23);
            btnStopMusic.TabIndex = 3;
            btnStopMusic.Text = "Stop Music";
            btnStopMusic.UseVisualStyleBackColor = true;
            btnStopMusic.Click += btnStopClick;
            // 
            // btnPauseMusic
            // 
            btnPauseMusic.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnPauseMusic.Location = new System.Drawing.Point(205, 374);
            btnPauseMusic.Name = "btnPauseMusic";
            btnPauseMusic.Size = new System.Drawing.Size(182, 23);
            btnPauseMusic.TabIndex = 4;
            btnPauseMusic.Text = "Pause Music";
            btnPauseMusic.UseVisualStyleBackColor = true;
            btnPauseMusic.Click += btnPauseClick;
            // 
            // btnTransitionMusic
            // 
            btnTransitionMusic.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnTransitionMusic.Location = new System.Drawing.Point(12, 345);
            btnTransitionMusic.Name = "btnTransitionMusic";
            btnTransitionMusic.Size = new System.Drawing.Size(182, 23);
            btnTransitionMusic.TabIndex = 5;
            btnTransitionMusic.Text = "Transition Music";
            btnTransitionMusic.UseVisualStyleBackColor = true;
            btnTransitionMusic.Click += btnTransitionClick;
            // 
            // btnSfxTransition
            // 
            btnSfxTransition.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnSfxTransition.Location = new System.Drawing.Point(12, 374);
            btnSfxTransition.Name = "btnSfxTransition";
            btnSfxTransition.Size = new System.Drawing.Size(182, 23);
            btnSfxTransition.TabIndex = 6;
            btnSfxTransition.Text = "SFX + Transition";
            btnSfxTransition.UseVisualStyleBackColor = true;
            btnSfxTransition.Click += btnSfxTransition_Click;
            // 
            // btnGoToLoopPoint
            // 
            btnGoToLoopPoint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnGoToLoopPoint.Location = new System.Drawing.Point(408, 374);
            btnGoToLoopPoint.Name = "btnGoToLoopPoint";
            btnGoToLoopPoint.Size = new System.Drawing.Size(145, 23);
            btnGoToLoopPoint.TabIndex = 7;
            btnGoToLoopPoint.Text = "Go To Loop Point";
            btnGoToLoopPoint.UseVisualStyleBackColor = true;
            btnGoToLoopPoint.Click += btnGoToLoopPoint_Click;
            // 
            // nmLoopPoint
            // 
            nmLoopPoint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            nmLoopPoint.Location = new System.Drawing.Point(408, 300);
            nmLoopPoint.Maximum = new decimal(new int[] { 66642069, 0, 0, 0 });
            nmLoopPoint.Name = "nmLoopPoint";
            nmLoopPoint.Size = new System.Drawing.Size(145, 23);
            nmLoopPoint.TabIndex = 8;
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(408, 282);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(65, 15);
            label3.TabIndex = 9;
            label3.Text = "Loop Point";
            // 
            // btnOverwriteLoopPoint
            // 
            btnOverwriteLoopPoint.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnOverwriteLoopPoint.Location = new System.Drawing.Point(408, 329);
            btnOverwriteLoopPoint.Name = "btnOverwriteLoopPoint";
            btnOverwriteLoopPoint.Size = new System.Drawing.Size(145, 23);
            btnOverwriteLoopPoint.TabIndex = 10;
            btnOverwriteLoopPoint.Text = "Overwrite Loop Point";
            btnOverwriteLoopPoint.UseVisualStyleBackColor = true;
            btnOverwriteLoopPoint.Click += btnOverwriteLoopPoint_Click;
            // 
            // btnNextTrack
            // 
            btnNextTrack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnNextTrack.Location = new System.Drawing.Point(408, 56);
            btnNextTrack.Name = "btnNextTrack";
            btnNextTrack.Size = new System.Drawing.Size(145, 23);
            btnNextTrack.TabIndex = 11;
            btnNextTrack.Text = "Next Track";
            btnNextTrack.UseVisualStyleBackColor = true;
            btnNextTrack.Click += btnNextTrack_Click;
            // 
            // btnPrevTrack
            // 
            btnPrevTrack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            btnPrevTrack.Location = new System.Drawing.Point(408, 27);
            btnPrevTrack.Name = "btnPrevTrack";
            btnPrevTrack.Size = new System.Drawing.Size(145, 23);
            btnPrevTrack.TabIndex = 12;
            btnPrevTrack.Text = "Prev Track";
            btnPrevTrack.UseVisualStyleBackColor = true;
            btnPrevTrack.Click += btnPrevTrack_Click;
            // 
            // AudioTest
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(565, 409);
            Controls.Add(btnPrevTrack);
            Controls.Add(btnNextTrack);
            Controls.Add(btnOverwriteLoopPoint);
            Controls.Add(label3);
            Controls.Add(nmLoopPoint);
            Controls.Add(btnGoToLoopPoint);
            Controls.Add(btnSfxTransition);
            Controls.Add(btnTransitionMusic);
            Controls.Add(btnPauseMusic);
            Controls.Add(btnStopMusic);
            Controls.Add(lbMUSIC);
            Controls.Add(btnPlayMusic);
            Controls.Add(lbSFX);
            Controls.Add(label2);
            Controls.Add(btnFireSFX);
            Controls.Add(label1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "AudioTest";
            Text = "Audio Test";
            Load += Form1_Load;
            ((System.ComponentModel.ISupportInitialize)nmLoopPoint).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
