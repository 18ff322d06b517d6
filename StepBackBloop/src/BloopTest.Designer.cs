namespace StepBackBloop;

partial class BloopTest
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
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
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BloopTest));
        this.tbScript = new System.Windows.Forms.TextBox();
        this.btnPlay = new System.Windows.Forms.Button();
        this.tbBaseFreq = new System.Windows.Forms.TrackBar();
        this.lbBaseFreq = new System.Windows.Forms.Label();
        this.lbTierFrequency = new System.Windows.Forms.Label();
        this.lbJumpFrequency = new System.Windows.Forms.Label();
        this.tbJumpFrequency = new System.Windows.Forms.TrackBar();
        this.tbTierFrequency = new System.Windows.Forms.TrackBar();
        this.label3 = new System.Windows.Forms.Label();
        this.nmTierCoefficient = new System.Windows.Forms.NumericUpDown();
        this.nmDurationCoefficient = new System.Windows.Forms.NumericUpDown();
        this.label4 = new System.Windows.Forms.Label();
        this.tbFragmentDuration = new System.Windows.Forms.TrackBar();
        this.lbFragmentDuration = new System.Windows.Forms.Label();
        this.nmFragments = new System.Windows.Forms.NumericUpDown();
        this.label6 = new System.Windows.Forms.Label();
        this.nmLoops = new System.Windows.Forms.NumericUpDown();
        this.label7 = new System.Windows.Forms.Label();
        this.nmJumpCoeff = new System.Windows.Forms.NumericUpDown();
        this.label1 = new System.Windows.Forms.Label();
        this.nmAttenuation = new System.Windows.Forms.NumericUpDown();
        this.lbAttenuation = new System.Windows.Forms.Label();
        this.btnLoad = new System.Windows.Forms.Button();
        this.btnNew = new System.Windows.Forms.Button();
        this.nmAtnDelay = new System.Windows.Forms.NumericUpDown();
        this.label2 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.tbBaseFreq)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbJumpFrequency)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbTierFrequency)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmTierCoefficient)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmDurationCoefficient)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbFragmentDuration)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmFragments)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmLoops)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmJumpCoeff)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmAttenuation)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmAtnDelay)).BeginInit();
        this.SuspendLayout();
        // 
        // tbScript
        // 
        this.tbScript.BackColor = System.Drawing.Color.Black;
        this.tbScript.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.tbScript.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.tbScript.ForeColor = System.Drawing.Color.White;
        this.tbScript.Location = new System.Drawing.Point(13, 17);
        this.tbScript.MaxLength = 128;
        this.tbScript.Multiline = true;
        this.tbScript.Name = "tbScript";
        this.tbScript.Size = new System.Drawing.Size(323, 25);
        this.tbScript.TabIndex = 0;
        this.tbScript.Text = "0:0:0:0:0:0:0:0";
        // 
        // btnPlay
        // 
        this.btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnPlay.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
        this.btnPlay.FlatAppearance.BorderSize = 0;
        this.btnPlay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnPlay.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.btnPlay.ForeColor = System.Drawing.Color.White;
        this.btnPlay.Location = new System.Drawing.Point(407, 345);
        this.btnPlay.Name = "btnPlay";
        this.btnPlay.Size = new System.Drawing.Size(85, 46);
        this.btnPlay.TabIndex = 1;
        this.btnPlay.Text = "Play";
        this.btnPlay.UseVisualStyleBackColor = false;
        this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
        // 
        // tbBaseFreq
        // 
        this.tbBaseFreq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.tbBaseFreq.Location = new System.Drawing.Point(13, 89);
        this.tbBaseFreq.Maximum = 2000;
        this.tbBaseFreq.Name = "tbBaseFreq";
        this.tbBaseFreq.Size = new System.Drawing.Size(479, 45);
        this.tbBaseFreq.TabIndex = 17;
        this.tbBaseFreq.TickFrequency = 100;
        this.tbBaseFreq.Value = 200;
        this.tbBaseFreq.Scroll += new System.EventHandler(this.tbBaseFreq_Scroll);
        // 
        // lbBaseFreq
        // 
        this.lbBaseFreq.AutoSize = true;
        this.lbBaseFreq.ForeColor = System.Drawing.SystemColors.Control;
        this.lbBaseFreq.Location = new System.Drawing.Point(13, 66);
        this.lbBaseFreq.Name = "lbBaseFreq";
        this.lbBaseFreq.Size = new System.Drawing.Size(92, 15);
        this.lbBaseFreq.TabIndex = 16;
        this.lbBaseFreq.Text = "Base Frequency:";
        // 
        // lbTierFrequency
        // 
        this.lbTierFrequency.AutoSize = true;
        this.lbTierFrequency.ForeColor = System.Drawing.SystemColors.Control;
        this.lbTierFrequency.Location = new System.Drawing.Point(13, 210);
        this.lbTierFrequency.Name = "lbTierFrequency";
        this.lbTierFrequency.Size = new System.Drawing.Size(90, 15);
        this.lbTierFrequency.TabIndex = 18;
        this.lbTierFrequency.Text = "Tier Frequency: ";
        // 
        // lbJumpFrequency
        // 
        this.lbJumpFrequency.AutoSize = true;
        this.lbJumpFrequency.ForeColor = System.Drawing.SystemColors.Control;
        this.lbJumpFrequency.Location = new System.Drawing.Point(13, 137);
        this.lbJumpFrequency.Name = "lbJumpFrequency";
        this.lbJumpFrequency.Size = new System.Drawing.Size(97, 15);
        this.lbJumpFrequency.TabIndex = 19;
        this.lbJumpFrequency.Text = "Jump Frequency:";
        // 
        // tbJumpFrequency
        // 
        this.tbJumpFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.tbJumpFrequency.Location = new System.Drawing.Point(13, 160);
        this.tbJumpFrequency.Maximum = 800;
        this.tbJumpFrequency.Minimum = -800;
        this.tbJumpFrequency.Name = "tbJumpFrequency";
        this.tbJumpFrequency.Size = new System.Drawing.Size(356, 45);
        this.tbJumpFrequency.TabIndex = 20;
        this.tbJumpFrequency.TickFrequency = 100;
        this.tbJumpFrequency.Value = 15;
        this.tbJumpFrequency.Scroll += new System.EventHandler(this.tbJumpFrequency_Scroll);
        // 
        // tbTierFrequency
        // 
        this.tbTierFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.tbTierFrequency.Location = new System.Drawing.Point(13, 228);
        this.tbTierFrequency.Maximum = 800;
        this.tbTierFrequency.Minimum = -800;
        this.tbTierFrequency.Name = "tbTierFrequency";
        this.tbTierFrequency.Size = new System.Drawing.Size(356, 45);
        this.tbTierFrequency.TabIndex = 21;
        this.tbTierFrequency.TickFrequency = 100;
        this.tbTierFrequency.Value = 69;
        this.tbTierFrequency.Scroll += new System.EventHandler(this.tbTierFrequency_Scroll);
        // 
        // label3
        // 
        this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label3.AutoSize = true;
        this.label3.ForeColor = System.Drawing.SystemColors.Control;
        this.label3.Location = new System.Drawing.Point(375, 210);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(90, 15);
        this.label3.TabIndex = 22;
        this.label3.Text = "Tier Coefficient:";
        // 
        // nmTierCoefficient
        // 
        this.nmTierCoefficient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.nmTierCoefficient.BackColor = System.Drawing.Color.Black;
        this.nmTierCoefficient.ForeColor = System.Drawing.Color.White;
        this.nmTierCoefficient.Location = new System.Drawing.Point(375, 231);
        this.nmTierCoefficient.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
        this.nmTierCoefficient.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            -2147483648});
        this.nmTierCoefficient.Name = "nmTierCoefficient";
        this.nmTierCoefficient.Size = new System.Drawing.Size(44, 23);
        this.nmTierCoefficient.TabIndex = 23;
        this.nmTierCoefficient.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
        this.nmTierCoefficient.ValueChanged += new System.EventHandler(this.nmTierCoefficient_ValueChanged);
        // 
        // nmDurationCoefficient
        // 
        this.nmDurationCoefficient.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.nmDurationCoefficient.BackColor = System.Drawing.Color.Black;
        this.nmDurationCoefficient.ForeColor = System.Drawing.Color.White;
        this.nmDurationCoefficient.Location = new System.Drawing.Point(375, 294);
        this.nmDurationCoefficient.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
        this.nmDurationCoefficient.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            -2147483648});
        this.nmDurationCoefficient.Name = "nmDurationCoefficient";
        this.nmDurationCoefficient.Size = new System.Drawing.Size(44, 23);
        this.nmDurationCoefficient.TabIndex = 27;
        this.nmDurationCoefficient.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
        this.nmDurationCoefficient.ValueChanged += new System.EventHandler(this.nmDurationCoefficient_ValueChanged);
        // 
        // label4
        // 
        this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label4.AutoSize = true;
        this.label4.ForeColor = System.Drawing.SystemColors.Control;
        this.label4.Location = new System.Drawing.Point(375, 273);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(117, 15);
        this.label4.TabIndex = 26;
        this.label4.Text = "Duration Coefficient:";
        // 
        // tbFragmentDuration
        // 
        this.tbFragmentDuration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.tbFragmentDuration.Location = new System.Drawing.Point(13, 291);
        this.tbFragmentDuration.Maximum = 300;
        this.tbFragmentDuration.Name = "tbFragmentDuration";
        this.tbFragmentDuration.Size = new System.Drawing.Size(356, 45);
        this.tbFragmentDuration.TabIndex = 25;
        this.tbFragmentDuration.TickFrequency = 30;
        this.tbFragmentDuration.Value = 12;
        this.tbFragmentDuration.Scroll += new System.EventHandler(this.tbFragmentDuration_Scroll);
        // 
        // lbFragmentDuration
        // 
        this.lbFragmentDuration.AutoSize = true;
        this.lbFragmentDuration.ForeColor = System.Drawing.SystemColors.Control;
        this.lbFragmentDuration.Location = new System.Drawing.Point(13, 273);
        this.lbFragmentDuration.Name = "lbFragmentDuration";
        this.lbFragmentDuration.Size = new System.Drawing.Size(110, 15);
        this.lbFragmentDuration.TabIndex = 24;
        this.lbFragmentDuration.Text = "Fragment Duration:";
        // 
        // nmFragments
        // 
        this.nmFragments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.nmFragments.BackColor = System.Drawing.Color.Black;
        this.nmFragments.ForeColor = System.Drawing.Color.White;
        this.nmFragments.Location = new System.Drawing.Point(91, 366);
        this.nmFragments.Name = "nmFragments";
        this.nmFragments.Size = new System.Drawing.Size(73, 23);
        this.nmFragments.TabIndex = 29;
        this.nmFragments.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
        this.nmFragments.ValueChanged += new System.EventHandler(this.nmFragments_ValueChanged);
        // 
        // label6
        // 
        this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label6.AutoSize = true;
        this.label6.ForeColor = System.Drawing.SystemColors.Control;
        this.label6.Location = new System.Drawing.Point(91, 345);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(63, 15);
        this.label6.TabIndex = 28;
        this.label6.Text = "Fragments";
        // 
        // nmLoops
        // 
        this.nmLoops.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.nmLoops.BackColor = System.Drawing.Color.Black;
        this.nmLoops.ForeColor = System.Drawing.Color.White;
        this.nmLoops.Location = new System.Drawing.Point(14, 366);
        this.nmLoops.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
        this.nmLoops.Name = "nmLoops";
        this.nmLoops.Size = new System.Drawing.Size(63, 23);
        this.nmLoops.TabIndex = 31;
        this.nmLoops.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
        this.nmLoops.ValueChanged += new System.EventHandler(this.nmLoops_ValueChanged);
        // 
        // label7
        // 
        this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label7.AutoSize = true;
        this.label7.ForeColor = System.Drawing.SystemColors.Control;
        this.label7.Location = new System.Drawing.Point(14, 345);
        this.label7.Name = "label7";
        this.label7.Size = new System.Drawing.Size(39, 15);
        this.label7.TabIndex = 30;
        this.label7.Text = "Loops";
        // 
        // nmJumpCoeff
        // 
        this.nmJumpCoeff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.nmJumpCoeff.BackColor = System.Drawing.Color.Black;
        this.nmJumpCoeff.ForeColor = System.Drawing.Color.White;
        this.nmJumpCoeff.Location = new System.Drawing.Point(375, 162);
        this.nmJumpCoeff.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
        this.nmJumpCoeff.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            -2147483648});
        this.nmJumpCoeff.Name = "nmJumpCoeff";
        this.nmJumpCoeff.Size = new System.Drawing.Size(44, 23);
        this.nmJumpCoeff.TabIndex = 33;
        this.nmJumpCoeff.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.nmJumpCoeff.ValueChanged += new System.EventHandler(this.nmJumpCoeff_ValueChanged);
        // 
        // label1
        // 
        this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label1.AutoSize = true;
        this.label1.ForeColor = System.Drawing.SystemColors.Control;
        this.label1.Location = new System.Drawing.Point(375, 139);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(100, 15);
        this.label1.TabIndex = 32;
        this.label1.Text = "Jump Coefficient:";
        // 
        // nmAttenuation
        // 
        this.nmAttenuation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.nmAttenuation.BackColor = System.Drawing.Color.Black;
        this.nmAttenuation.ForeColor = System.Drawing.Color.White;
        this.nmAttenuation.Location = new System.Drawing.Point(228, 367);
        this.nmAttenuation.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
        this.nmAttenuation.Name = "nmAttenuation";
        this.nmAttenuation.Size = new System.Drawing.Size(73, 23);
        this.nmAttenuation.TabIndex = 35;
        this.nmAttenuation.ValueChanged += new System.EventHandler(this.nmAttenuation_ValueChanged);
        // 
        // lbAttenuation
        // 
        this.lbAttenuation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.lbAttenuation.AutoSize = true;
        this.lbAttenuation.ForeColor = System.Drawing.SystemColors.Control;
        this.lbAttenuation.Location = new System.Drawing.Point(228, 346);
        this.lbAttenuation.Name = "lbAttenuation";
        this.lbAttenuation.Size = new System.Drawing.Size(70, 15);
        this.lbAttenuation.TabIndex = 34;
        this.lbAttenuation.Text = "Attenuation";
        // 
        // btnLoad
        // 
        this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnLoad.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
        this.btnLoad.FlatAppearance.BorderSize = 0;
        this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnLoad.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.btnLoad.ForeColor = System.Drawing.Color.White;
        this.btnLoad.Location = new System.Drawing.Point(428, 17);
        this.btnLoad.Name = "btnLoad";
        this.btnLoad.Size = new System.Drawing.Size(64, 30);
        this.btnLoad.TabIndex = 36;
        this.btnLoad.Text = "Load";
        this.btnLoad.UseVisualStyleBackColor = false;
        this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
        // 
        // btnNew
        // 
        this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnNew.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
        this.btnNew.FlatAppearance.BorderSize = 0;
        this.btnNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.btnNew.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
        this.btnNew.ForeColor = System.Drawing.Color.White;
        this.btnNew.Location = new System.Drawing.Point(355, 17);
        this.btnNew.Name = "btnNew";
        this.btnNew.Size = new System.Drawing.Size(64, 30);
        this.btnNew.TabIndex = 37;
        this.btnNew.Text = "New";
        this.btnNew.UseVisualStyleBackColor = false;
        this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
        // 
        // nmAtnDelay
        // 
        this.nmAtnDelay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.nmAtnDelay.BackColor = System.Drawing.Color.Black;
        this.nmAtnDelay.ForeColor = System.Drawing.Color.White;
        this.nmAtnDelay.Location = new System.Drawing.Point(317, 367);
        this.nmAtnDelay.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
        this.nmAtnDelay.Name = "nmAtnDelay";
        this.nmAtnDelay.Size = new System.Drawing.Size(73, 23);
        this.nmAtnDelay.TabIndex = 39;
        this.nmAtnDelay.ValueChanged += new System.EventHandler(this.nmAtnDelay_ValueChanged);
        // 
        // label2
        // 
        this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label2.AutoSize = true;
        this.label2.ForeColor = System.Drawing.SystemColors.Control;
        this.label2.Location = new System.Drawing.Point(317, 346);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(58, 15);
        this.label2.TabIndex = 38;
        this.label2.Text = "Atn Delay";
        // 
        // BloopTest
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.FromArgb(16, 16, 16);
        this.ClientSize = new System.Drawing.Size(517, 410);
        this.Controls.Add(this.nmAtnDelay);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.btnNew);
        this.Controls.Add(this.btnLoad);
        this.Controls.Add(this.nmAttenuation);
        this.Controls.Add(this.lbAttenuation);
        this.Controls.Add(this.nmJumpCoeff);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.nmLoops);
        this.Controls.Add(this.label7);
        this.Controls.Add(this.nmFragments);
        this.Controls.Add(this.label6);
        this.Controls.Add(this.nmDurationCoefficient);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.tbFragmentDuration);
        this.Controls.Add(this.lbFragmentDuration);
        this.Controls.Add(this.nmTierCoefficient);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.tbTierFrequency);
        this.Controls.Add(this.tbJumpFrequency);
        this.Controls.Add(this.lbJumpFrequency);
        this.Controls.Add(this.lbTierFrequency);
        this.Controls.Add(this.tbBaseFreq);
        this.Controls.Add(this.lbBaseFreq);
        this.Controls.Add(this.btnPlay);
        this.Controls.Add(this.tbScript);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.Name = "BloopTest";
        this.Text = "Bloop Test";
        this.Load += new System.EventHandler(this.VoiceTest_Load);
        ((System.ComponentModel.ISupportInitialize)(this.tbBaseFreq)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbJumpFrequency)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbTierFrequency)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmTierCoefficient)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmDurationCoefficient)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tbFragmentDuration)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmFragments)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmLoops)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmJumpCoeff)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmAttenuation)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.nmAtnDelay)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox tbScript;
    private System.Windows.Forms.Button btnPlay;
    private System.Windows.Forms.TrackBar tbBaseFreq;
    private System.Windows.Forms.Label lbBaseFreq;
    private System.Windows.Forms.Label lbTierFrequency;
    private System.Windows.Forms.Label lbJumpFrequency;
    private System.Windows.Forms.TrackBar tbJumpFrequency;
    private System.Windows.Forms.TrackBar tbTierFrequency;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown nmTierCoefficient;
    private System.Windows.Forms.NumericUpDown nmDurationCoefficient;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TrackBar tbFragmentDuration;
    private System.Windows.Forms.Label lbFragmentDuration;
    private System.Windows.Forms.NumericUpDown nmFragments;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.NumericUpDown nmLoops;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.NumericUpDown nmJumpCoeff;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown nmAttenuation;
    private System.Windows.Forms.Label lbAttenuation;
    private System.Windows.Forms.Button btnLoad;
    private System.Windows.Forms.Button btnNew;
    private System.Windows.Forms.NumericUpDown nmAtnDelay;
    private System.Windows.Forms.Label label2;
}
