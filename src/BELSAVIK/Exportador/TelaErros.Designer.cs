namespace VALDEVIK.BELSAVIK.Exportador
{
	partial class TelaErros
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
			this.lblErros = new System.Windows.Forms.Label();
			this.lvErros = new System.Windows.Forms.ListView();
			this.colId = new System.Windows.Forms.ColumnHeader();
			this.colErro = new System.Windows.Forms.ColumnHeader();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancelar = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblErros
			// 
			this.lblErros.AutoSize = true;
			this.lblErros.Location = new System.Drawing.Point(12, 9);
			this.lblErros.Name = "lblErros";
			this.lblErros.Size = new System.Drawing.Size(190, 13);
			this.lblErros.TabIndex = 0;
			this.lblErros.Text = "Foram encontrados os seguintes erros:";
			// 
			// lvErros
			// 
			this.lvErros.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colId,
			this.colErro});
			this.lvErros.FullRowSelect = true;
			this.lvErros.HideSelection = false;
			this.lvErros.Location = new System.Drawing.Point(12, 28);
			this.lvErros.Name = "lvErros";
			this.lvErros.Size = new System.Drawing.Size(460, 260);
			this.lvErros.TabIndex = 1;
			this.lvErros.UseCompatibleStateImageBehavior = false;
			this.lvErros.View = System.Windows.Forms.View.Details;
			// 
			// colId
			// 
			this.colId.Text = "Id";
			this.colId.Width = 80;
			// 
			// colErro
			// 
			this.colErro.Text = "Erro";
			this.colErro.Width = 360;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(316, 298);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancelar
			// 
			this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancelar.Location = new System.Drawing.Point(397, 298);
			this.btnCancelar.Name = "btnCancelar";
			this.btnCancelar.Size = new System.Drawing.Size(75, 25);
			this.btnCancelar.TabIndex = 3;
			this.btnCancelar.Text = "Cancelar";
			this.btnCancelar.UseVisualStyleBackColor = true;
			// 
			// TelaErros
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancelar;
			this.ClientSize = new System.Drawing.Size(484, 335);
			this.Controls.Add(this.lblErros);
			this.Controls.Add(this.lvErros);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancelar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TelaErros";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Erros encontrados";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lblErros;
		public System.Windows.Forms.ListView lvErros;
		private System.Windows.Forms.ColumnHeader colId;
		private System.Windows.Forms.ColumnHeader colErro;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancelar;
	}
}
