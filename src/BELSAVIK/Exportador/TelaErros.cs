using System;
using System.Windows.Forms;

namespace VALDEVIK.BELSAVIK.Exportador
{
	//************ TelaErros *************
	// Apresenta os erros encontrados na construção do modelo.
	// A lista lvErros é preenchida pelo Gerenx antes de exibir a tela.
	//************************************
	public partial class TelaErros : Form
	{
		public TelaErros()
		{
			InitializeComponent();
		}
	}
}
