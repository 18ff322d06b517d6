namespace StepBackSdkLauncher
{
    partial class SdkLauncher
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SdkLauncher));
            this.pnTopPanel = new System.Windows.Forms.Panel();
            this.btnBloopTesting = new System.Windows.Forms.Button();
            this.btnMidiTesting = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbEnableServer = new System.Windows.Forms.CheckBox();
            this.cbDebug = new System.Windows.Forms.CheckBox();
            this.cbNoTimeClone = new System.Windows.Forms.CheckBox();
            this.cbAudioLow = new System.Windows.Forms.CheckBox();
            this.cbClassic = new System.Windows.Forms.CheckBox();
            this.cbSound = new System.Windows.Forms.CheckBox();
            this.cbColor = new System.Windows.Forms.CheckBox();
            this.btnGlyphDesignMap = new System.Windows.Forms.Button();
            this.btnGlyphDesignEntity = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnStepBackNerve = new System.Windows.Forms.Button();
            this.btnStepBackNode = new System.Windows.Forms.Button();
            this.btnLaunchClassic = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnAudioTest = new System.Windows.Forms.Button();
            this.btnLaunchEternalDegrade = new System.Windows.Forms.Button();
            this.btnVoiceTesting = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pnTopPanel.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnTopPanel
            // 
            this.pnTopPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.pnTopPanel.Controls.Add(this.btnBloopTesting);
            this.pnTopPanel.Controls.Add(this.btnMidiTesting);
            this.pnTopPanel.Controls.Add(this.label3);
            this.pnTopPanel.Controls.Add(this.groupBox1);
            this.pnTopPanel.Controls.Add(this.btnGlyphDesignMap);
            this.pnTopPanel.Controls.Add(this.btnGlyphDesignEntity);
            this.pnTopPanel.Controls.Add(this.label4);
            this.pnTopPanel.Controls.Add(this.label2);
            this.pnTopPanel.Controls.Add(this.btnStepBackNerve);
            this.pnTopPanel.Controls.Add(this.btnStepBackNode);
            this.pnTopPanel.Controls.Add(this.btnLaunchClassic);
            this.pnTopPanel.Controls.Add(this.label9);
            this.pnTopPanel.Controls.Add(this.label8);
            this.pnTopPanel.Controls.Add(this.btnAudioTest);
            this.pnTopPanel.Controls.Add(this.btnLaunchEternalDegrade);
            this.pnTopPanel.Controls.Add(this.btnVoiceTesting);
            this.pnTopPanel.Location = new System.Drawing.Point(15, 42);
            this.pnTopPanel.Name = "pnTopPanel";
            this.pnTopPanel.Size = new System.Drawing.Size(431, 354);
            this.pnTopPanel.TabIndex = 8;
            this.pnTopPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.pnTopPanel_Paint);
            // 
            // btnBloopTesting
            // 
            this.btnBloopTesting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnBloopTesting.FlatAppearance.BorderSize = 0;
            this.btnBloopTesting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBloopTesting.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnBloopTesting.Location = new System.Drawing.Point(237, 214);
            this.btnBloopTesting.Name = "btnBloopTesting";
            this.btnBloopTesting.Size = new System.Drawing.Size(175, 25);
            this.btnBloopTesting.TabIndex = 49;
            this.btnBloopTesting.Text = "Bloop Testing";
            this.btnBloopTesting.UseVisualStyleBackColor = false;
            this.btnBloopTesting.Click += new System.EventHandler(this.btnBloopTesting_Click);
            // 
            // btnMidiTesting
            // 
            this.btnMidiTesting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnMidiTesting.FlatAppearance.BorderSize = 0;
            this.btnMidiTesting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMidiTesting.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnMidiTesting.Location = new System.Drawing.Point(237, 186);
            this.btnMidiTesting.Name = "btnMidiTesting";
            this.btnMidiTesting.Size = new System.Drawing.Size(175, 25);
            this.btnMidiTesting.TabIndex = 48;
            this.btnMidiTesting.Text = "Midi Testing";
            this.btnMidiTesting.UseVisualStyleBackColor = false;
            this.btnMidiTesting.Click += new System.EventHandler(this.btnMidiTesting_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(152, 17);
            this.label3.TabIndex = 47;
            this.label3.Text = "ED Launch Settings";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbEnableServer);
            this.groupBox1.Controls.Add(this.cbDebug);
            this.groupBox1.Controls.Add(this.cbNoTimeClone);
            this.groupBox1.Controls.Add(this.cbAudioLow);
            this.groupBox1.Controls.Add(this.cbClassic);
            this.groupBox1.Controls.Add(this.cbSound);
            this.groupBox1.Controls.Add(this.cbColor);
            this.groupBox1.Location = new System.Drawing.Point(19, 119);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(194, 218);
            this.groupBox1.TabIndex = 46;
            this.groupBox1.TabStop = false;
            // 
            // cbEnableServer
            // 
            this.cbEnableServer.AutoSize = true;
            this.cbEnableServer.Checked = true;
            this.cbEnableServer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbEnableServer.Location = new System.Drawing.Point(13, 160);
            this.cbEnableServer.Name = "cbEnableServer";
            this.cbEnableServer.Size = new System.Drawing.Size(179, 21);
            this.cbEnableServer.TabIndex = 57;
            this.cbEnableServer.Text = "Enable Debug Server";
            this.cbEnableServer.UseVisualStyleBackColor = true;
            // 
            // cbDebug
            // 
            this.cbDebug.AutoSize = true;
            this.cbDebug.Location = new System.Drawing.Point(13, 143);
            this.cbDebug.Name = "cbDebug";
            this.cbDebug.Size = new System.Drawing.Size(155, 21);
            this.cbDebug.TabIndex = 56;
            this.cbDebug.Text = "Force Debug Mode";
            this.cbDebug.UseVisualStyleBackColor = true;
            // 
            // cbNoTimeClone
            // 
            this.cbNoTimeClone.AutoSize = true;
            this.cbNoTimeClone.Location = new System.Drawing.Point(13, 115);
            this.cbNoTimeClone.Name = "cbNoTimeClone";
            this.cbNoTimeClone.Size = new System.Drawing.Size(131, 21);
            this.cbNoTimeClone.TabIndex = 55;
            this.cbNoTimeClone.Text = "No Step Clone";
            this.cbNoTimeClone.UseVisualStyleBackColor = true;
            // 
            // cbAudioLow
            // 
            this.cbAudioLow.AutoSize = true;
            this.cbAudioLow.Location = new System.Drawing.Point(13, 68);
            this.cbAudioLow.Name = "cbAudioLow";
            this.cbAudioLow.Size = new System.Drawing.Size(147, 21);
            this.cbAudioLow.TabIndex = 55;
            this.cbAudioLow.Text = "XL Audio Buffer";
            this.cbAudioLow.UseVisualStyleBackColor = true;
            // 
            // cbClassic
            // 
            this.cbClassic.AutoSize = true;
            this.cbClassic.Location = new System.Drawing.Point(13, 86);
            this.cbClassic.Name = "cbClassic";
            this.cbClassic.Size = new System.Drawing.Size(155, 21);
            this.cbClassic.TabIndex = 53;
            this.cbClassic.Text = "Disable DxRender";
            this.cbClassic.UseVisualStyleBackColor = true;
            // 
            // cbSound
            // 
            this.cbSound.AutoSize = true;
            this.cbSound.Checked = true;
            this.cbSound.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSound.Location = new System.Drawing.Point(13, 36);
            this.cbSound.Name = "cbSound";
            this.cbSound.Size = new System.Drawing.Size(123, 21);
            this.cbSound.TabIndex = 54;
            this.cbSound.Text = "Enable Sound";
            this.cbSound.UseVisualStyleBackColor = true;
            // 
            // cbColor
            // 
            this.cbColor.AutoSize = true;
            this.cbColor.Checked = true;
            this.cbColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbColor.Location = new System.Drawing.Point(13, 18);
            this.cbColor.Name = "cbColor";
            this.cbColor.Size = new System.Drawing.Size(131, 21);
            this.cbColor.TabIndex = 55;
            this.cbColor.Text = "Enable Colors";
            this.cbColor.UseVisualStyleBackColor = true;
            // 
            // btnGlyphDesignMap
            // 
            this.btnGlyphDesignMap.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnGlyphDesignMap.FlatAppearance.BorderSize = 0;
            this.btnGlyphDesignMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGlyphDesignMap.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnGlyphDesignMap.Location = new System.Drawing.Point(237, 62);
            this.btnGlyphDesignMap.Name = "btnGlyphDesignMap";
            this.btnGlyphDesignMap.Size = new System.Drawing.Size(175, 25);
            this.btnGlyphDesignMap.TabIndex = 45;
            this.btnGlyphDesignMap.Text = "Map Designer";
            this.btnGlyphDesignMap.UseVisualStyleBackColor = false;
            this.btnGlyphDesignMap.Click += new System.EventHandler(this.btnGlyphDesignMap_Click);
            // 
            // btnGlyphDesignEntity
            // 
            this.btnGlyphDesignEntity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnGlyphDesignEntity.FlatAppearance.BorderSize = 0;
            this.btnGlyphDesignEntity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGlyphDesignEntity.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnGlyphDesignEntity.Location = new System.Drawing.Point(237, 34);
            this.btnGlyphDesignEntity.Name = "btnGlyphDesignEntity";
            this.btnGlyphDesignEntity.Size = new System.Drawing.Size(175, 25);
            this.btnGlyphDesignEntity.TabIndex = 44;
            this.btnGlyphDesignEntity.Text = "Entity Designer";
            this.btnGlyphDesignEntity.UseVisualStyleBackColor = false;
            this.btnGlyphDesignEntity.Click += new System.EventHandler(this.btnGlyphDesignEntity_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(237, 13);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(152, 17);
            this.label4.TabIndex = 43;
            this.label4.Text = "Glyph Design Tools";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(237, 264);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 17);
            this.label2.TabIndex = 38;
            this.label2.Text = "Server Modules";
            // 
            // btnStepBackNerve
            // 
            this.btnStepBackNerve.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnStepBackNerve.FlatAppearance.BorderSize = 0;
            this.btnStepBackNerve.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStepBackNerve.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnStepBackNerve.Location = new System.Drawing.Point(237, 311);
            this.btnStepBackNerve.Name = "btnStepBackNerve";
            this.btnStepBackNerve.Size = new System.Drawing.Size(175, 25);
            this.btnStepBackNerve.TabIndex = 35;
            this.btnStepBackNerve.Text = "StepBack Nerve";
            this.btnStepBackNerve.UseVisualStyleBackColor = false;
            this.btnStepBackNerve.Click += new System.EventHandler(this.btnStepBackNerve_Click);
            // 
            // btnStepBackNode
            // 
            this.btnStepBackNode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnStepBackNode.FlatAppearance.BorderSize = 0;
            this.btnStepBackNode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStepBackNode.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnStepBackNode.Location = new System.Drawing.Point(237, 283);
            this.btnStepBackNode.Name = "btnStepBackNode";
            this.btnStepBackNode.Size = new System.Drawing.Size(175, 25);
            this.btnStepBackNode.TabIndex = 34;
            this.btnStepBackNode.Text = "StepBack Node";
            this.btnStepBackNode.UseVisualStyleBackColor = false;
            this.btnStepBackNode.Click += new System.EventHandler(this.btnStepBackNode_Click);
            // 
            // btnLaunchClassic
            // 
            this.btnLaunchClassic.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnLaunchClassic.FlatAppearance.BorderSize = 0;
            this.btnLaunchClassic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLaunchClassic.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnLaunchClassic.Location = new System.Drawing.Point(19, 62);
            this.btnLaunchClassic.Name = "btnLaunchClassic";
            this.btnLaunchClassic.Size = new System.Drawing.Size(192, 25);
            this.btnLaunchClassic.TabIndex = 33;
            this.btnLaunchClassic.Text = "Classic Mode (Console)";
            this.btnLaunchClassic.UseVisualStyleBackColor = false;
            this.btnLaunchClassic.Click += new System.EventHandler(this.btnLaunchClassic_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(19, 13);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(104, 17);
            this.label9.TabIndex = 30;
            this.label9.Text = "Game Modules";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(237, 106);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(152, 17);
            this.label8.TabIndex = 29;
            this.label8.Text = "Multimedia testing";
            // 
            // btnAudioTest
            // 
            this.btnAudioTest.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnAudioTest.FlatAppearance.BorderSize = 0;
            this.btnAudioTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAudioTest.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnAudioTest.Location = new System.Drawing.Point(237, 130);
            this.btnAudioTest.Name = "btnAudioTest";
            this.btnAudioTest.Size = new System.Drawing.Size(175, 25);
            this.btnAudioTest.TabIndex = 17;
            this.btnAudioTest.Text = "Audio Testing";
            this.btnAudioTest.UseVisualStyleBackColor = false;
            this.btnAudioTest.Click += new System.EventHandler(this.btnAudioTest_Click);
            // 
            // btnLaunchEternalDegrade
            // 
            this.btnLaunchEternalDegrade.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnLaunchEternalDegrade.FlatAppearance.BorderSize = 0;
            this.btnLaunchEternalDegrade.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLaunchEternalDegrade.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnLaunchEternalDegrade.Location = new System.Drawing.Point(19, 34);
            this.btnLaunchEternalDegrade.Name = "btnLaunchEternalDegrade";
            this.btnLaunchEternalDegrade.Size = new System.Drawing.Size(192, 25);
            this.btnLaunchEternalDegrade.TabIndex = 15;
            this.btnLaunchEternalDegrade.Text = "Eternal Degrade";
            this.btnLaunchEternalDegrade.UseVisualStyleBackColor = false;
            this.btnLaunchEternalDegrade.Click += new System.EventHandler(this.btnLaunchEternalDegrade_Click);
            // 
            // btnVoiceTesting
            // 
            this.btnVoiceTesting.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(16)))), ((int)(((byte)(16)))));
            this.btnVoiceTesting.FlatAppearance.BorderSize = 0;
            this.btnVoiceTesting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnVoiceTesting.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.btnVoiceTesting.Location = new System.Drawing.Point(237, 158);
            this.btnVoiceTesting.Name = "btnVoiceTesting";
            this.btnVoiceTesting.Size = new System.Drawing.Size(175, 25);
            this.btnVoiceTesting.TabIndex = 13;
            this.btnVoiceTesting.Text = "Voice Testing";
            this.btnVoiceTesting.UseVisualStyleBackColor = false;
            this.btnVoiceTesting.Click += new System.EventHandler(this.btnVoiceTesting_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 17);
            this.label1.TabIndex = 31;
            this.label1.Text = "StepBack Engine SDK";
            // 
            // SdkLauncher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.ClientSize = new System.Drawing.Size(460, 411);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pnTopPanel);
            this.Font = new System.Drawing.Font("Consolas", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SdkLauncher";
            this.Text = "SDK Launcher";
            this.pnTopPanel.ResumeLayout(false);
            this.pnTopPanel.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnTopPanel;

        private System.Windows.Forms.Button btnGlyphDesignMap;
        private System.Windows.Forms.Button btnGlyphDesignEntity;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;

        // servers
        private System.Windows.Forms.Button btnStepBackNerve;
        private System.Windows.Forms.Button btnStepBackNode;
        private System.Windows.Forms.Button btnLaunchClassic;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnAudioTest;
        private System.Windows.Forms.Button btnLaunchEternalDegrade;
        private System.Windows.Forms.Button btnVoiceTesting;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbClassic;
        private System.Windows.Forms.CheckBox cbNoTimeClone;
        private System.Windows.Forms.CheckBox cbSound;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbColor;
        private System.Windows.Forms.CheckBox cbDebug;
        private System.Windows.Forms.CheckBox cbAudioLow;
        private System.Windows.Forms.CheckBox cbEnableServer;
        private System.Windows.Forms.Button btnBloopTesting;
        private System.Windows.Forms.Button btnMidiTesting;
    }
}
