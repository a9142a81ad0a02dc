namespace VALDEVIK.BELSAVIK.Exportador
{
	partial class TelaInicial
	{
		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Limpar os recursos que estão sendo usados.
		/// </summary>
		/// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Código gerado pelo Windows Form Designer

		/// <summary>
		/// Método necessário para suporte ao Designer - não modifique
		/// o conteúdo deste método com o editor de código.
		/// </summary>
		private void InitializeComponent()
		{
			this.picLogo = new System.Windows.Forms.PictureBox();
			this.lblArquivo = new System.Windows.Forms.Label();
			this.txtArquivo = new System.Windows.Forms.TextBox();
			this.btnProcurar = new System.Windows.Forms.Button();
			this.grpImportacao = new System.Windows.Forms.GroupBox();
			this.rbAtualizar = new System.Windows.Forms.RadioButton();
			this.rbSelecionarAlterados = new System.Windows.Forms.RadioButton();
			this.rbSelecionarExcluidos = new System.Windows.Forms.RadioButton();
			this.btnExportar = new System.Windows.Forms.Button();
			this.btnImportar = new System.Windows.Forms.Button();
			this.txtLog = new System.Windows.Forms.TextBox();
			this.prgProgresso = new System.Windows.Forms.ProgressBar();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabAlteracao = new System.Windows.Forms.TabPage();
			this.lvAlteracao = new System.Windows.Forms.ListView();
			this.colAlteracaoId = new System.Windows.Forms.ColumnHeader();
			this.colAlteracaoElemento = new System.Windows.Forms.ColumnHeader();
			this.colAlteracaoDados = new System.Windows.Forms.ColumnHeader();
			this.tabInsercao = new System.Windows.Forms.TabPage();
			this.lvInsercao = new System.Windows.Forms.ListView();
			this.colInsercaoId = new System.Windows.Forms.ColumnHeader();
			this.colInsercaoElemento = new System.Windows.Forms.ColumnHeader();
			this.colInsercaoDados = new System.Windows.Forms.ColumnHeader();
			this.tabExclusao = new System.Windows.Forms.TabPage();
			this.lvExclusao = new System.Windows.Forms.ListView();
			this.colExclusaoId = new System.Windows.Forms.ColumnHeader();
			this.colExclusaoElemento = new System.Windows.Forms.ColumnHeader();
			this.colExclusaoDados = new System.Windows.Forms.ColumnHeader();
			this.btnFechar = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
			this.grpImportacao.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabAlteracao.SuspendLayout();
			this.tabInsercao.SuspendLayout();
			this.tabExclusao.SuspendLayout();
			this.SuspendLayout();
			// 
			// picLogo
			// 
			this.picLogo.Image = global::BELSAVIK.Properties.Resources.VALDEVIK;
			this.picLogo.Location = new System.Drawing.Point(12, 12);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(136, 68);
			this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picLogo.TabIndex = 0;
			this.picLogo.TabStop = false;
			// 
			// lblArquivo
			// 
			this.lblArquivo.AutoSize = true;
			this.lblArquivo.Location = new System.Drawing.Point(160, 14);
			this.lblArquivo.Name = "lblArquivo";
			this.lblArquivo.Size = new System.Drawing.Size(92, 13);
			this.lblArquivo.TabIndex = 1;
			this.lblArquivo.Text = "Arquivo de troca:";
			// 
			// txtArquivo
			// 
			this.txtArquivo.Location = new System.Drawing.Point(160, 32);
			this.txtArquivo.Name = "txtArquivo";
			this.txtArquivo.Size = new System.Drawing.Size(552, 20);
			this.txtArquivo.TabIndex = 2;
			// 
			// btnProcurar
			// 
			this.btnProcurar.Location = new System.Drawing.Point(718, 31);
			this.btnProcurar.Name = "btnProcurar";
			this.btnProcurar.Size = new System.Drawing.Size(30, 22);
			this.btnProcurar.TabIndex = 3;
			this.btnProcurar.Text = "...";
			this.btnProcurar.UseVisualStyleBackColor = true;
			this.btnProcurar.Click += new System.EventHandler(this.btnProcurar_Click);
			// 
			// grpImportacao
			// 
			this.grpImportacao.Controls.Add(this.rbAtualizar);
			this.grpImportacao.Controls.Add(this.rbSelecionarAlterados);
			this.grpImportacao.Controls.Add(this.rbSelecionarExcluidos);
			this.grpImportacao.Location = new System.Drawing.Point(160, 62);
			this.grpImportacao.Name = "grpImportacao";
			this.grpImportacao.Size = new System.Drawing.Size(300, 96);
			this.grpImportacao.TabIndex = 4;
			this.grpImportacao.TabStop = false;
			this.grpImportacao.Text = "Importação";
			// 
			// rbAtualizar
			// 
			this.rbAtualizar.Checked = true;
			this.rbAtualizar.Location = new System.Drawing.Point(12, 20);
			this.rbAtualizar.Name = "rbAtualizar";
			this.rbAtualizar.Size = new System.Drawing.Size(276, 20);
			this.rbAtualizar.TabIndex = 0;
			this.rbAtualizar.TabStop = true;
			this.rbAtualizar.Text = "Atualizar o modelo";
			this.rbAtualizar.UseVisualStyleBackColor = true;
			// 
			// rbSelecionarAlterados
			// 
			this.rbSelecionarAlterados.Location = new System.Drawing.Point(12, 44);
			this.rbSelecionarAlterados.Name = "rbSelecionarAlterados";
			this.rbSelecionarAlterados.Size = new System.Drawing.Size(276, 20);
			this.rbSelecionarAlterados.TabIndex = 1;
			this.rbSelecionarAlterados.Text = "Selecionar os elementos alterados";
			this.rbSelecionarAlterados.UseVisualStyleBackColor = true;
			// 
			// rbSelecionarExcluidos
			// 
			this.rbSelecionarExcluidos.Location = new System.Drawing.Point(12, 68);
			this.rbSelecionarExcluidos.Name = "rbSelecionarExcluidos";
			this.rbSelecionarExcluidos.Size = new System.Drawing.Size(276, 20);
			this.rbSelecionarExcluidos.TabIndex = 2;
			this.rbSelecionarExcluidos.Text = "Selecionar os elementos excluídos";
			this.rbSelecionarExcluidos.UseVisualStyleBackColor = true;
			// 
			// btnExportar
			// 
			this.btnExportar.Location = new System.Drawing.Point(568, 130);
			this.btnExportar.Name = "btnExportar";
			this.btnExportar.Size = new System.Drawing.Size(88, 28);
			this.btnExportar.TabIndex = 5;
			this.btnExportar.Text = "Exportar";
			this.btnExportar.UseVisualStyleBackColor = true;
			this.btnExportar.Click += new System.EventHandler(this.btnExportar_Click);
			// 
			// btnImportar
			// 
			this.btnImportar.Location = new System.Drawing.Point(660, 130);
			this.btnImportar.Name = "btnImportar";
			this.btnImportar.Size = new System.Drawing.Size(88, 28);
			this.btnImportar.TabIndex = 6;
			this.btnImportar.Text = "Importar";
			this.btnImportar.UseVisualStyleBackColor = true;
			this.btnImportar.Click += new System.EventHandler(this.btnImportar_Click);
			// 
			// txtLog
			// 
			this.txtLog.Location = new System.Drawing.Point(12, 168);
			this.txtLog.Multiline = true;
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLog.Size = new System.Drawing.Size(736, 110);
			this.txtLog.TabIndex = 7;
			// 
			// prgProgresso
			// 
			this.prgProgresso.Location = new System.Drawing.Point(12, 286);
			this.prgProgresso.Name = "prgProgresso";
			this.prgProgresso.Size = new System.Drawing.Size(736, 18);
			this.prgProgresso.TabIndex = 8;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabAlteracao);
			this.tabControl.Controls.Add(this.tabInsercao);
			this.tabControl.Controls.Add(this.tabExclusao);
			this.tabControl.Location = new System.Drawing.Point(12, 312);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(736, 202);
			this.tabControl.TabIndex = 9;
			// 
			// tabAlteracao
			// 
			this.tabAlteracao.Controls.Add(this.lvAlteracao);
			this.tabAlteracao.Location = new System.Drawing.Point(4, 22);
			this.tabAlteracao.Name = "tabAlteracao";
			this.tabAlteracao.Padding = new System.Windows.Forms.Padding(3);
			this.tabAlteracao.Size = new System.Drawing.Size(728, 176);
			this.tabAlteracao.TabIndex = 0;
			this.tabAlteracao.Text = "Alteração";
			this.tabAlteracao.UseVisualStyleBackColor = true;
			// 
			// lvAlteracao
			// 
			this.lvAlteracao.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colAlteracaoId,
			this.colAlteracaoElemento,
			this.colAlteracaoDados});
			this.lvAlteracao.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvAlteracao.FullRowSelect = true;
			this.lvAlteracao.HideSelection = false;
			this.lvAlteracao.Location = new System.Drawing.Point(3, 3);
			this.lvAlteracao.Name = "lvAlteracao";
			this.lvAlteracao.Size = new System.Drawing.Size(722, 170);
			this.lvAlteracao.TabIndex = 0;
			this.lvAlteracao.UseCompatibleStateImageBehavior = false;
			this.lvAlteracao.View = System.Windows.Forms.View.Details;
			// 
			// colAlteracaoId
			// 
			this.colAlteracaoId.Text = "Id";
			this.colAlteracaoId.Width = 80;
			// 
			// colAlteracaoElemento
			// 
			this.colAlteracaoElemento.Text = "Elemento";
			this.colAlteracaoElemento.Width = 260;
			// 
			// colAlteracaoDados
			// 
			this.colAlteracaoDados.Text = "Dados";
			this.colAlteracaoDados.Width = 360;
			// 
			// tabInsercao
			// 
			this.tabInsercao.Controls.Add(this.lvInsercao);
			this.tabInsercao.Location = new System.Drawing.Point(4, 22);
			this.tabInsercao.Name = "tabInsercao";
			this.tabInsercao.Padding = new System.Windows.Forms.Padding(3);
			this.tabInsercao.Size = new System.Drawing.Size(728, 176);
			this.tabInsercao.TabIndex = 1;
			this.tabInsercao.Text = "Inserção";
			this.tabInsercao.UseVisualStyleBackColor = true;
			// 
			// lvInsercao
			// 
			this.lvInsercao.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colInsercaoId,
			this.colInsercaoElemento,
			this.colInsercaoDados});
			this.lvInsercao.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvInsercao.FullRowSelect = true;
			this.lvInsercao.HideSelection = false;
			this.lvInsercao.Location = new System.Drawing.Point(3, 3);
			this.lvInsercao.Name = "lvInsercao";
			this.lvInsercao.Size = new System.Drawing.Size(722, 170);
			this.lvInsercao.TabIndex = 0;
			this.lvInsercao.UseCompatibleStateImageBehavior = false;
			this.lvInsercao.View = System.Windows.Forms.View.Details;
			// 
			// colInsercaoId
			// 
			this.colInsercaoId.Text = "Id";
			this.colInsercaoId.Width = 80;
			// 
			// colInsercaoElemento
			// 
			this.colInsercaoElemento.Text = "Elemento";
			this.colInsercaoElemento.Width = 260;
			// 
			// colInsercaoDados
			// 
			this.colInsercaoDados.Text = "Dados";
			this.colInsercaoDados.Width = 360;
			// 
			// tabExclusao
			// 
			this.tabExclusao.Controls.Add(this.lvExclusao);
			this.tabExclusao.Location = new System.Drawing.Point(4, 22);
			this.tabExclusao.Name = "tabExclusao";
			this.tabExclusao.Padding = new System.Windows.Forms.Padding(3);
			this.tabExclusao.Size = new System.Drawing.Size(728, 176);
			this.tabExclusao.TabIndex = 2;
			this.tabExclusao.Text = "Exclusão";
			this.tabExclusao.UseVisualStyleBackColor = true;
			// 
			// lvExclusao
			// 
			this.lvExclusao.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colExclusaoId,
			this.colExclusaoElemento,
			this.colExclusaoDados});
			this.lvExclusao.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvExclusao.FullRowSelect = true;
			this.lvExclusao.HideSelection = false;
			this.lvExclusao.Location = new System.Drawing.Point(3, 3);
			this.lvExclusao.Name = "lvExclusao";
			this.lvExclusao.Size = new System.Drawing.Size(722, 170);
			this.lvExclusao.TabIndex = 0;
			this.lvExclusao.UseCompatibleStateImageBehavior = false;
			this.lvExclusao.View = System.Windows.Forms.View.Details;
			// 
			// colExclusaoId
			// 
			this.colExclusaoId.Text = "Id";
			this.colExclusaoId.Width = 80;
			// 
			// colExclusaoElemento
			// 
			this.colExclusaoElemento.Text = "Elemento";
			this.colExclusaoElemento.Width = 260;
			// 
			// colExclusaoDados
			// 
			this.colExclusaoDados.Text = "Dados";
			this.colExclusaoDados.Width = 360;
			// 
			// btnFechar
			// 
			this.btnFechar.Location = new System.Drawing.Point(660, 522);
			this.btnFechar.Name = "btnFechar";
			this.btnFechar.Size = new System.Drawing.Size(88, 28);
			this.btnFechar.TabIndex = 10;
			this.btnFechar.Text = "Fechar";
			this.btnFechar.UseVisualStyleBackColor = true;
			this.btnFechar.Click += new System.EventHandler(this.btnFechar_Click);
			// 
			// TelaInicial
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(760, 560);
			this.Controls.Add(this.picLogo);
			this.Controls.Add(this.lblArquivo);
			this.Controls.Add(this.txtArquivo);
			this.Controls.Add(this.btnProcurar);
			this.Controls.Add(this.grpImportacao);
			this.Controls.Add(this.btnExportar);
			this.Controls.Add(this.btnImportar);
			this.Controls.Add(this.txtLog);
			this.Controls.Add(this.prgProgresso);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.btnFechar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "TelaInicial";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VALDEVIK - Revit Structure";
			((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
			this.grpImportacao.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabAlteracao.ResumeLayout(false);
			this.tabInsercao.ResumeLayout(false);
			this.tabExclusao.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.PictureBox picLogo;
		private System.Windows.Forms.Label lblArquivo;
		private System.Windows.Forms.TextBox txtArquivo;
		private System.Windows.Forms.Button btnProcurar;
		private System.Windows.Forms.GroupBox grpImportacao;
		private System.Windows.Forms.RadioButton rbAtualizar;
		private System.Windows.Forms.RadioButton rbSelecionarAlterados;
		private System.Windows.Forms.RadioButton rbSelecionarExcluidos;
		private System.Windows.Forms.Button btnExportar;
		private System.Windows.Forms.Button btnImportar;
		private System.Windows.Forms.TextBox txtLog;
		private System.Windows.Forms.ProgressBar prgProgresso;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabAlteracao;
		private System.Windows.Forms.ListView lvAlteracao;
		private System.Windows.Forms.ColumnHeader colAlteracaoId;
		private System.Windows.Forms.ColumnHeader colAlteracaoElemento;
		private System.Windows.Forms.ColumnHeader colAlteracaoDados;
		private System.Windows.Forms.TabPage tabInsercao;
		private System.Windows.Forms.ListView lvInsercao;
		private System.Windows.Forms.ColumnHeader colInsercaoId;
		private System.Windows.Forms.ColumnHeader colInsercaoElemento;
		private System.Windows.Forms.ColumnHeader colInsercaoDados;
		private System.Windows.Forms.TabPage tabExclusao;
		private System.Windows.Forms.ListView lvExclusao;
		private System.Windows.Forms.ColumnHeader colExclusaoId;
		private System.Windows.Forms.ColumnHeader colExclusaoElemento;
		private System.Windows.Forms.ColumnHeader colExclusaoDados;
		private System.Windows.Forms.Button btnFechar;
	}
}
