/*
 * Tests that edit the example data in places, run it through the import and check the resulting
 * Revit document, the lists on the returned TelaInicial or an export round trip. Each test builds
 * its own Application, so no document is shared between tests. Tests that import twice use the
 * first import of the unchanged example as the baseline, and the second import's result is what
 * they check.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Enums;
using Autodesk.Revit.Parameters;
using Autodesk.Revit.Symbols;
using VALDEVIK.BELSAVIK.InterfaceModelador;
using VALDEVIK.BELSAVIK.Exportador;
using Xunit;
using Application = Autodesk.Revit.Application;

namespace VALDEVIK.BELSAVIK.Testes
{
	// Os deslizes da importação e da exportação.
	public class TestesCorrecoes
	{
		[Fact]
		public void NivelComCotaNovaEhMovidoEONivelIgualNaoEhAlterado()
		{
			Application revit = new Application();
			Apoio.Importar(revit, Apoio.Exemplo());
			RSTDat dat = Apoio.Exemplo();
			Apoio.Pav(dat, "Cobertura").m_cota = 320;

			TelaInicial tela = Apoio.Importar(revit, dat);

			Level cobertura = Apoio.Elementos<Level>(revit.ActiveDocument).Single(l => l.Name == "Cobertura");
			// The elevation is expected as the cota divided by 30.48, centimetres per foot: 320 /
			// 30.48 ≈ 10.498688, compared to 6 decimal places.
			Assert.Equal(320 / 30.48, cobertura.Elevation, 6);
			// Only the edited cota (9102) may show up as altered; the untouched 9101 must stay off
			// the list.
			string[] alterados = Apoio.Ids(tela, "lvAlteracao");
			Assert.Contains("9102", alterados);
			Assert.DoesNotContain("9101", alterados);
		}

		[Fact]
		public void DeslocamentosDoPilarNaoSeTrocam()
		{
			Application revit = new Application();
			RSTDat dat = Apoio.Exemplo();
			RSTPilar p1 = dat.m_pilares.Single(p => p.m_id == 9501);
			// Lower and upper offsets get different magnitudes and opposite signs, so a swap
			// anywhere in import or export would change both read-back values.
			p1.m_dfsinf = 10;
			p1.m_dfssup = -20;

			Apoio.Importar(revit, dat);

			RSTPilar volta = Apoio.Exportar(revit).m_pilares.Single(p => p.m_id == 9501);
			Assert.Equal(10, volta.m_dfsinf, 6);
			Assert.Equal(-20, volta.m_dfssup, 6);
		}

		[Fact]
		public void FuroNumaVigaNovaNaoApagaOsFurosDasOutras()
		{
			Application revit = new Application();
			Apoio.Importar(revit, Apoio.Exemplo());
			RSTDat dat = Apoio.Exemplo();
			RSTPav cobertura = Apoio.Pav(dat, "Cobertura");
			// Writing and reading the data back gives a separate copy of the beam, so changing its
			// ids and coordinates leaves the original beam in dat as it was.
			RSTViga v3 = Apoio.Ler(Apoio.Gravar(dat)).m_pavs[1].m_vigas[0];
			v3.m_id = 9203;
			v3.m_furos[0].m_id = 9212;
			// Both end points move to y = 400, so the new beam lies away from the existing ones.
			v3.m_xy.m_coords[0].m_y = v3.m_xy.m_coords[1].m_y = 400;
			cobertura.m_vigas.Add(v3);

			Apoio.Importar(revit, dat);

			FamilyInstance v1 = Apoio.Instancia(revit, 9201);
			FamilyInstance nova = Apoio.Instancia(revit, 9203);
			// Each beam must keep exactly one hosted opening after the second import adds the new
			// beam's hole.
			Assert.Single(Apoio.Elementos<Opening>(revit.ActiveDocument), o => o.Host == v1);
			Assert.Single(Apoio.Elementos<Opening>(revit.ActiveDocument), o => o.Host == nova);
		}

		[Fact]
		public void TipoRedondoCarregadoDoMesmoDiametroEhReusado()
		{
			Application revit = new Application();
			RSTDat dat = Apoio.Exemplo();
			RSTPilar p2 = dat.m_pilares.Single(p => p.m_id == 9502);
			p2.m_diam = 40;
			Apoio.Importar(revit, dat);
			// A família M_Concrete-Round-Column carregada tem b = 30 cm
			RSTPilar p4 = Apoio.Ler(Apoio.Gravar(dat)).m_pilares.Single(p => p.m_id == 9502);
			p4.m_id = 9504;
			p4.m_diam = 30;
			// The copy moves to x = 250, so it doesn't share a spot with 9502.
			p4.m_ptins.m_x = 250;
			dat.m_pilares.Add(p4);

			Apoio.Importar(revit, dat);

			Assert.Equal("M_Concrete-Round-Column", Apoio.Instancia(revit, 9504).Name);
			// A matching diameter must reuse the loaded type, so no type ending in "VALDEVIK
			// 30.0cm" may appear.
			Assert.DoesNotContain(Apoio.Elementos<FamilySymbol>(revit.ActiveDocument), s => s.Name.EndsWith("VALDEVIK 30.0cm"));
		}

		[Fact]
		public void LajeIgualNaoEhCriadaDeNovo()
		{
			Application revit = new Application();
			Apoio.Importar(revit, Apoio.Exemplo());

			TelaInicial tela = Apoio.Importar(revit, Apoio.Exemplo());

			Assert.Single(Apoio.Elementos<Floor>(revit.ActiveDocument));
			Assert.Empty(Apoio.Ids(tela, "lvInsercao"));
			// Export must still return exactly one slab with id 9301 after the repeated import.
			Assert.Single(Apoio.Pav(Apoio.Exportar(revit), "Cobertura").m_lajes, l => l.m_id == 9301);
		}

		[Fact]
		public void FamiliaQueNaoCarregaNaoInterrompeAImportacao()
		{
			string rfa = Path.Combine(Apoio.Pasta, "Families", "M_Concrete-Round-Column.rfa");
			string familia = File.ReadAllText(rfa);
			// Emptying the family file makes its load fail, and finally writes the saved contents
			// back even when an assertion throws.
			File.WriteAllText(rfa, "");
			try
			{
				Application revit = new Application();
				List<string> caixas = new List<string>();

				TelaInicial tela = Apoio.Importar(revit, Apoio.Exemplo(), 0, caixas);

				Assert.NotEmpty(caixas);
				// The failed column 9502 must be logged and left out, while beam 9202 and the slab
				// are still created.
				Assert.Contains(tela.m_gerenx.m_lista_erros, e => e.ID == 9502);
				Assert.Null(Apoio.Instancia(revit, 9502));
				Assert.NotNull(Apoio.Instancia(revit, 9202));
				Assert.Single(Apoio.Elementos<Floor>(revit.ActiveDocument));
			}
			finally
			{
				File.WriteAllText(rfa, familia);
			}
		}

		[Fact]
		public void ExportacaoGuardaOTituloQueVemAntesDoId()
		{
			Application revit = new Application();
			// O documento já liga um parâmetro Titulo às vigas, antes do id do VALDEVIK.
			revit.Options.SharedParametersFilename = Apoio.NovoArquivo();
			Definition titulo = revit.OpenSharedParameterFile().Groups.Create("Projeto").Definitions.Create("Titulo", ParameterType.Text);
			CategorySet vigas = revit.Create.NewCategorySet();
			vigas.Insert(revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_StructuralFraming]);
			// The binding is in place before the import, so Titulo is already on the framing
			// elements when the id parameter is added.
			revit.ActiveDocument.ParameterBindings.Insert(titulo, revit.Create.NewInstanceBinding(vigas));
			Apoio.Importar(revit, Apoio.Exemplo());

			Apoio.Exportar(revit);

			// After export, the Titulo bound earlier must still read "V1".
			Assert.Equal("V1", Apoio.Valor(Apoio.Instancia(revit, 9201), "Titulo").AsString());
		}
	}
}
