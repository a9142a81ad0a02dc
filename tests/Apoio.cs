using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using VALDEVIK.BELSAVIK.Exportador;
using VALDEVIK.BELSAVIK.InterfaceModelador;
using Xunit;
using Element = Autodesk.Revit.Element;
using Parameter = Autodesk.Revit.Parameter;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALDEVIK.BELSAVIK.Testes
{
	// Junta o Gerenx e a tela como o comando os junta, sobre o documento de new Application().
	public static class Apoio
	{
		public static readonly string Pasta = AppDomain.CurrentDomain.BaseDirectory;
		private static int m_arquivos = 0;

		// Arquivo de troca novo na pasta de saída dos testes
		public static string NovoArquivo()
		{
			return Path.Combine(Pasta, "troca" + (++m_arquivos) + ".xml");
		}

		static Apoio()
		{
			// O registro do Mono fica na saída da compilação, a menos que já se tenha escolhido outro.
			if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Pasta, "registro"));
			// Como o instalador: RST2009 aponta para a pasta que contém Families/.
			foreach (string chave in new string[] { "SOFTWARE\\VALDEVIK", "SOFTWARE\\Wow6432Node\\VALDEVIK" })
			{
				using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(chave))
					rk.SetValue("RST2009", Pasta.TrimEnd(Path.DirectorySeparatorChar));
			}
		}

		public static Gerenx NovoGerenx(Autodesk.Revit.Application revit)
		{
			Gerenx g = new Gerenx();
			// Execute guarda commandData.Application aqui antes de abrir a tela.
			typeof(Gerenx).GetField("m_revit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(g, revit);
			return g;
		}

		public static T Controle<T>(Form tela, string nome) where T : Control
		{
			return (T)tela.Controls.Find(nome, true)[0];
		}

		// Abre a tela com um Gerenx novo e clica em Exportar ou Importar; sem a lista caixas,
		// uma MessageBox faz o teste falhar.
		public static TelaInicial Operar(Autodesk.Revit.Application revit, string caminho, string botao, int escolha = 0, List<string> caixas = null)
		{
			TelaInicial tela = new TelaInicial();
			tela.m_gerenx = NovoGerenx(revit);
			tela.Show();
			Controle<TextBox>(tela, "txtArquivo").Text = caminho;
			string[] radios = { "rbAtualizar", "rbSelecionarAlterados", "rbSelecionarExcluidos" };
			Controle<RadioButton>(tela, radios[escolha]).Checked = true;
			// Uma MessageBox bloquearia o teste: o relógio fecha-a e a anota.
			bool esperadas = caixas != null;
			if (!esperadas) caixas = new List<string>();
			Timer relogio = new Timer();
			relogio.Interval = 100;
			relogio.Tick += (s, e) =>
			{
				foreach (Form f in new List<Form>(System.Windows.Forms.Application.OpenForms.Cast<Form>()))
				{
					if (f == tela)
						continue;
					caixas.Add(f.GetType().Name + " " + f.Text);
					f.Close();
				}
			};
			relogio.Start();
			Controle<Button>(tela, botao).PerformClick();
			relogio.Stop();
			if (!esperadas) Assert.Empty(caixas);
			return tela;
		}

		// Os ids de uma das listas da tela (lvAlteracao, lvInsercao, lvExclusao)
		public static string[] Ids(TelaInicial tela, string lista)
		{
			return Controle<ListView>(tela, lista).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		public static TelaInicial Importar(Autodesk.Revit.Application revit, RSTDat dat, int escolha = 0, List<string> caixas = null)
		{
			return Operar(revit, Gravar(dat), "btnImportar", escolha, caixas);
		}

		public static RSTDat Exportar(Autodesk.Revit.Application revit)
		{
			string arq = NovoArquivo();
			TelaInicial tela = Operar(revit, arq, "btnExportar");
			Assert.Equal(0, tela.tiposelecao);
			tela.Close();
			return Ler(arq);
		}

		public static RSTDat Exemplo()
		{
			return Ler(Path.Combine(Pasta, "exemplo.xml"));
		}

		public static RSTDat Ler(string arq)
		{
			Gerenx g = new Gerenx();
			g.m_nomarqxml = arq;
			RSTDat dat = new RSTDat();
			Assert.True(g.Ler(ref dat), g.m_msgerro);
			return dat;
		}

		public static string Gravar(RSTDat dat)
		{
			Gerenx g = new Gerenx();
			g.m_nomarqxml = NovoArquivo();
			Assert.True(g.Gravar(dat), g.m_msgerro);
			return g.m_nomarqxml;
		}

		public static RSTPav Pav(RSTDat dat, string nome)
		{
			return dat.m_pavs.First(p => p.m_nompav == nome);
		}

		// A instância que traz o "Unique VALDEVIK ID" dado.
		public static FamilyInstance Instancia(Autodesk.Revit.Application revit, int idvaldevik)
		{
			return Elementos<FamilyInstance>(revit.ActiveDocument).FirstOrDefault(f =>
			{
				Parameter p = Valor(f, RSTBase.UNIQUEIDTQS);
				return p != null && p.AsInteger() == idvaldevik;
			});
		}

		public static Parameter Valor(Element e, string nome)
		{
			foreach (Parameter p in e.Parameters)
				if (p.Definition.Name == nome)
					return p;
			return null;
		}

		// Laje retangular de um só contorno, com canto em (x, y) e cota z.
		public static RSTLaje Laje(int id, double x, double y, double z, double lado)
		{
			RSTLaje laje = new RSTLaje(id);
			laje.m_h = 15;
			RSTLisCoord ctrno = new RSTLisCoord();
			ctrno.m_coords.Add(new RSTCoord(x, y, z));
			ctrno.m_coords.Add(new RSTCoord(x + lado, y, z));
			ctrno.m_coords.Add(new RSTCoord(x + lado, y + lado, z));
			ctrno.m_coords.Add(new RSTCoord(x, y + lado, z));
			laje.m_ctrnos.Add(ctrno);
			return laje;
		}

		public static List<T> Elementos<T>(Document doc) where T : Element
		{
			List<T> lista = new List<T>();
			ElementIterator it = doc.Elements;
			while (it.MoveNext())
			{
				T e = it.Current as T;
				if (e != null)
					lista.Add(e);
			}
			return lista;
		}
	}
}
