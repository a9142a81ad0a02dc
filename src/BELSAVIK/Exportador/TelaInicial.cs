using System;
using System.Windows.Forms;
using VALDEVIK.BELSAVIK.InterfaceModelador;

namespace VALDEVIK.BELSAVIK.Exportador
{
	//************ TelaInicial *************
	// Tela de apresentação do comando: exportação e importação do arquivo de troca.
	//***************************************
	public partial class TelaInicial : Form
	{
		// Gerenciador que executa as operações no modelo do Revit
		public Gerenx m_gerenx = null;
		// Tipo de seleção da operação executada (-1 enquanto nenhuma operação foi executada)
		// 0 -> Exportação ou atualização do modelo
		// 1 -> Seleção dos elementos alterados
		// 2 -> Seleção dos elementos excluídos
		public int tiposelecao = -1;

		public TelaInicial()
		{
			InitializeComponent();
		}

		// Retorna a opção de importação escolhida (0, 1 ou 2)
		private int OpcaoImportacao()
		{
			if (rbSelecionarAlterados.Checked)
			{
				return 1;
			}
			if (rbSelecionarExcluidos.Checked)
			{
				return 2;
			}
			return 0;
		}

		// Registra uma mensagem na janela de movimentos
		private void Registrar(string msg)
		{
			txtLog.AppendText(DateTime.Now.ToString() + " - " + msg + "\r\n");
			txtLog.Update();
		}

		// Prepara a barra de progresso para a extração dos elementos do modelo.
		// GetNumOperProgressExport também extrai as setas de inclinação usadas por ExtrairElementos.
		private void PrepararProgresso()
		{
			prgProgresso.Minimum = 0;
			prgProgresso.Value = 0;
			prgProgresso.Step = 1;
			prgProgresso.Maximum = m_gerenx.GetNumOperProgressExport();
		}

		// O Gerenx mantém estado entre as operações (limparlistas não limpa as listas de níveis),
		// por isso só uma operação é permitida por abertura da tela.
		private void EncerrarOperacao()
		{
			btnExportar.Enabled = false;
			btnImportar.Enabled = false;
		}

		private void btnProcurar_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.CheckFileExists = false;
				dlg.Filter = "Arquivo XML (*.xml)|*.xml|Todos os arquivos (*.*)|*.*";
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					txtArquivo.Text = dlg.FileName;
				}
			}
		}

		//************ btnExportar_Click *************
		// Extrai os elementos do modelo e grava o arquivo de troca.
		//********************************************
		private void btnExportar_Click(object sender, EventArgs e)
		{
			string caminho = txtArquivo.Text.Trim();
			if (caminho.Length == 0)
			{
				Registrar("Informe o nome do arquivo de troca.");
				return;
			}
			try
			{
				m_gerenx.limparlistas();
				PrepararProgresso();
				RSTDat rstdat = new RSTDat();
				m_gerenx.ExtrairElementos(rstdat, txtLog, prgProgresso, true);
				m_gerenx.m_nomarqxml = caminho;
				if (!m_gerenx.Gravar(rstdat))
				{
					Registrar(m_gerenx.m_msgerro);
				}
				else
				{
					Registrar("Exportação concluída: " + caminho);
					tiposelecao = 0;
				}
			}
			catch (Exception erro)
			{
				MessageBox.Show("Exportar:" + erro.Message);
			}
			finally
			{
				EncerrarOperacao();
			}
		}

		//************ btnImportar_Click *************
		// Lê o arquivo de troca, compara com o modelo e aplica a opção escolhida.
		//********************************************
		private void btnImportar_Click(object sender, EventArgs e)
		{
			string caminho = txtArquivo.Text.Trim();
			if (caminho.Length == 0)
			{
				Registrar("Informe o nome do arquivo de troca.");
				return;
			}
			m_gerenx.m_nomarqxml = caminho;
			RSTDat rstdat_valdevik = new RSTDat();
			if (!m_gerenx.Ler(ref rstdat_valdevik))
			{
				// Nada foi alterado no modelo: a tela continua disponível
				Registrar(m_gerenx.m_msgerro);
				return;
			}
			try
			{
				m_gerenx.limparlistas();
				PrepararProgresso();
				RSTDat rstdat_rst = new RSTDat();
				m_gerenx.ExtrairElementos(rstdat_rst, txtLog, prgProgresso, true);
				int escolha = OpcaoImportacao();
				m_gerenx.importfromtqs(rstdat_rst, rstdat_valdevik, txtLog, prgProgresso,
					lvAlteracao, lvInsercao, lvExclusao, tabControl, escolha);
				tiposelecao = escolha;
				Registrar("Importação concluída: " + caminho);
			}
			catch (Exception erro)
			{
				MessageBox.Show("Importar:" + erro.Message);
			}
			finally
			{
				EncerrarOperacao();
			}
		}

		private void btnFechar_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
