namespace MateriasMasImpartidasxProfesor
{
    partial class FormMateriasMasImpartidasxProfesor
    {
        private System.ComponentModel.IContainer components = null;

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
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMateriasMasImpartidasxProfesor));
            this.Impresion_MateriasPredominantesImparteProfesorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.escolarDataSet = new escolarDataSet();
            this.timerInicia = new System.Windows.Forms.Timer(this.components);
            this.labelTITULO = new System.Windows.Forms.Label();
            this.textBoxINI = new System.Windows.Forms.TextBox();
            this.textBoxFIN = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxINI = new System.Windows.Forms.ComboBox();
            this.comboBoxFIN = new System.Windows.Forms.ComboBox();
            this.buttonMostrar = new System.Windows.Forms.Button();
            this.pictureBoxESPERA = new System.Windows.Forms.PictureBox();
            this.impresionMateriasPredominantesImparteProfesorBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.impresion_MateriasPredominantesImparteProfesorTableAdapter = new MateriasMasImpartidasxProfesor.escolarDataSetTableAdapters.Impresion_MateriasPredominantesImparteProfesorTableAdapter();
            this.reportViewerMateriasPredominantesImparteProfesor = new Microsoft.Reporting.WinForms.ReportViewer();
            this.label3 = new System.Windows.Forms.Label();
            this.panelControles = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.Impresion_MateriasPredominantesImparteProfesorBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.escolarDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxESPERA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.impresionMateriasPredominantesImparteProfesorBindingSource)).BeginInit();
            this.panelControles.SuspendLayout();
            this.SuspendLayout();
            // 
            // Impresion_MateriasPredominantesImparteProfesorBindingSource
            // 
            this.Impresion_MateriasPredominantesImparteProfesorBindingSource.DataMember = "Impresion_MateriasPredominantesImparteProfesor";
            this.Impresion_MateriasPredominantesImparteProfesorBindingSource.DataSource = this.escolarDataSet;
            // 
            // escolarDataSet
            // 
            this.escolarDataSet.DataSetName = "escolarDataSet";
            this.escolarDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // timerInicia
            // 
            this.timerInicia.Interval = 10;
            this.timerInicia.Tick += new System.EventHandler(this.timerInicia_Tick);
            // 
            // labelTITULO
            // 
            this.labelTITULO.AutoSize = true;
            this.labelTITULO.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTITULO.Location = new System.Drawing.Point(83, 15);
            this.labelTITULO.Name = "labelTITULO";
            this.labelTITULO.Size = new System.Drawing.Size(919, 37);
            this.labelTITULO.TabIndex = 16;
            this.labelTITULO.Text = "MATERIAS PREDOMINANTES QUE IMPARTE EL PROFESOR";
            // 
            // textBoxINI
            // 
            this.textBoxINI.BackColor = System.Drawing.Color.White;
            this.textBoxINI.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBoxINI.ForeColor = System.Drawing.Color.Black;
            this.textBoxINI.Location = new System.Drawing.Point(641, 7);
            this.textBoxINI.Name = "textBoxINI";
            this.textBoxINI.ReadOnly = true;
            this.textBoxINI.Size = new System.Drawing.Size(120, 20);
            this.textBoxINI.TabIndex = 18;
            this.textBoxINI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBoxFIN
            // 
            this.textBoxFIN.BackColor = System.Drawing.Color.White;
            this.textBoxFIN.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.textBoxFIN.ForeColor = System.Drawing.Color.Black;
            this.textBoxFIN.Location = new System.Drawing.Point(829, 7);
            this.textBoxFIN.Name = "textBoxFIN";
            this.textBoxFIN.ReadOnly = true;
            this.textBoxFIN.Size = new System.Drawing.Size(120, 20);
            this.textBoxFIN.TabIndex = 20;
            this.textBoxFIN.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(590, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 16);
            this.label1.TabIndex = 21;
            this.label1.Text = "Inicial";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(785, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 22;
            this.label2.Text = "Final";
            // 
            // comboBoxINI
            // 
            this.comboBoxINI.BackColor = System.Drawing.Color.White;
            this.comboBoxINI.ForeColor = System.Drawing.Color.Black;
            this.comboBoxINI.FormattingEnabled = true;
            this.comboBoxINI.Location = new System.Drawing.Point(641, 7);
            this.comboBoxINI.Name = "comboBoxINI";
            this.comboBoxINI.Size = new System.Drawing.Size(137, 21);
            this.comboBoxINI.TabIndex = 17;
            this.comboBoxINI.SelectedIndexChanged += new System.EventHandler(this.comboBoxINI_SelectedIndexChanged);
            // 
            // comboBoxFIN
            // 
            this.comboBoxFIN.BackColor = System.Drawing.Color.White;
            this.comboBoxFIN.ForeColor = System.Drawing.Color.Black;
            this.comboBoxFIN.FormattingEnabled = true;
            this.comboBoxFIN.Location = new System.Drawing.Point(829, 7);
            this.comboBoxFIN.Name = "comboBoxFIN";
            this.comboBoxFIN.Size = new System.Drawing.Size(137, 21);
            this.comboBoxFIN.TabIndex = 19;
            this.comboBoxFIN.SelectedIndexChanged += new System.EventHandler(this.comboBoxFIN_SelectedIndexChanged);
            // 
            // buttonMostrar
            // 
            this.buttonMostrar.Font = new System.Drawing.Font("Arial", 10F);
            this.buttonMostrar.Location = new System.Drawing.Point(973, 5);
            this.buttonMostrar.Margin = new System.Windows.Forms.Padding(4);
            this.buttonMostrar.Name = "buttonMostrar";
            this.buttonMostrar.Size = new System.Drawing.Size(77, 27);
            this.buttonMostrar.TabIndex = 23;
            this.buttonMostrar.TabStop = false;
            this.buttonMostrar.Text = "Mostrar";
            this.buttonMostrar.UseVisualStyleBackColor = true;
            this.buttonMostrar.Click += new System.EventHandler(this.buttonMostrar_Click);
            this.buttonMostrar.Enter += new System.EventHandler(this.buttonMostrar_Enter);
            // 
            // pictureBoxESPERA
            // 
            this.pictureBoxESPERA.BackColor = System.Drawing.Color.White;
            this.pictureBoxESPERA.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxESPERA.Image = global::MateriasMasImpartidasxProfesor.Properties.Resources.RELOJ;
            this.pictureBoxESPERA.Location = new System.Drawing.Point(399, 295);
            this.pictureBoxESPERA.Name = "pictureBoxESPERA";
            this.pictureBoxESPERA.Size = new System.Drawing.Size(286, 172);
            this.pictureBoxESPERA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBoxESPERA.TabIndex = 24;
            this.pictureBoxESPERA.TabStop = false;
            this.pictureBoxESPERA.Visible = false;
            // 
            // impresionMateriasPredominantesImparteProfesorBindingSource
            // 
            this.impresionMateriasPredominantesImparteProfesorBindingSource.DataMember = "Impresion_MateriasPredominantesImparteProfesor";
            this.impresionMateriasPredominantesImparteProfesorBindingSource.DataSource = this.escolarDataSet;
            // 
            // impresion_MateriasPredominantesImparteProfesorTableAdapter
            // 
            this.impresion_MateriasPredominantesImparteProfesorTableAdapter.ClearBeforeFill = true;
            // 
            // reportViewerMateriasPredominantesImparteProfesor
            // 
            reportDataSource1.Name = "DataSet1";
            reportDataSource1.Value = this.Impresion_MateriasPredominantesImparteProfesorBindingSource;
            this.reportViewerMateriasPredominantesImparteProfesor.LocalReport.DataSources.Add(reportDataSource1);
            this.reportViewerMateriasPredominantesImparteProfesor.LocalReport.ReportEmbeddedResource = "MateriasMasImpartidasxProfesor.Materias_Predominantes_que_imparte_el_Profesor.rdlc";
            this.reportViewerMateriasPredominantesImparteProfesor.Location = new System.Drawing.Point(12, 104);
            this.reportViewerMateriasPredominantesImparteProfesor.Name = "reportViewerMateriasPredominantesImparteProfesor";
            this.reportViewerMateriasPredominantesImparteProfesor.Size = new System.Drawing.Size(1059, 646);
            this.reportViewerMateriasPredominantesImparteProfesor.TabIndex = 25;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 10F);
            this.label3.Location = new System.Drawing.Point(2, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(588, 16);
            this.label3.TabIndex = 26;
            this.label3.Text = "Listado de los Profesores que han impartido materias entre los siguientes Ciclos  Escolares:";
            // 
            // panelControles
            // 
            this.panelControles.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(196)))), ((int)(((byte)(221)))));
            this.panelControles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelControles.Controls.Add(this.buttonMostrar);
            this.panelControles.Controls.Add(this.label3);
            this.panelControles.Controls.Add(this.label2);
            this.panelControles.Controls.Add(this.textBoxINI);
            this.panelControles.Controls.Add(this.label1);
            this.panelControles.Controls.Add(this.textBoxFIN);
            this.panelControles.Controls.Add(this.comboBoxINI);
            this.panelControles.Controls.Add(this.comboBoxFIN);
            this.panelControles.Location = new System.Drawing.Point(12, 68);
            this.panelControles.Name = "panelControles";
            this.panelControles.Size = new System.Drawing.Size(1059, 37);
            this.panelControles.TabIndex = 27;
            // 
            // FormMateriasMasImpartidasxProfesor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(224)))), ((int)(((byte)(235)))));
            this.ClientSize = new System.Drawing.Size(1084, 762);
            this.Controls.Add(this.panelControles);
            this.Controls.Add(this.pictureBoxESPERA);
            this.Controls.Add(this.labelTITULO);
            this.Controls.Add(this.reportViewerMateriasPredominantesImparteProfesor);
            this.ForeColor = System.Drawing.Color.Black;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1100, 800);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1100, 800);
            this.Name = "FormMateriasMasImpartidasxProfesor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormMateriasMasImpartidasxProfesor_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Impresion_MateriasPredominantesImparteProfesorBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.escolarDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxESPERA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.impresionMateriasPredominantesImparteProfesorBindingSource)).EndInit();
            this.panelControles.ResumeLayout(false);
            this.panelControles.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private escolarDataSet escolarDataSet;
        private System.Windows.Forms.Timer timerInicia;
        private System.Windows.Forms.Label labelTITULO;
        private System.Windows.Forms.TextBox textBoxINI;
        private System.Windows.Forms.TextBox textBoxFIN;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxINI;
        private System.Windows.Forms.ComboBox comboBoxFIN;
        private System.Windows.Forms.Button buttonMostrar;
        private System.Windows.Forms.PictureBox pictureBoxESPERA;
        private System.Windows.Forms.BindingSource impresionMateriasPredominantesImparteProfesorBindingSource;
        private MateriasMasImpartidasxProfesor.escolarDataSetTableAdapters.Impresion_MateriasPredominantesImparteProfesorTableAdapter impresion_MateriasPredominantesImparteProfesorTableAdapter;
        private Microsoft.Reporting.WinForms.ReportViewer reportViewerMateriasPredominantesImparteProfesor;
        private System.Windows.Forms.BindingSource Impresion_MateriasPredominantesImparteProfesorBindingSource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelControles;
    }
}
