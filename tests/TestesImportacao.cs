/*
 * Runs the plug-in's export and import end to end on the document of a fresh Application, going
 * through TelaInicial the way the command does, by way of the Apoio helpers. Each test builds or
 * loads an RSTDat, writes it to an exchange file and clicks a button. It then checks the Revit
 * document, the screen's lists, or the RSTDat read back from a new export. Lengths are in
 * centimetres in the exchange data and in feet in Revit, so expected values are written as cm /
 * 30.48 or feet × 30.48. The tests share the registry that Apoio sets up and run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Parameters;
using Autodesk.Revit.Structural.Enums;
using Autodesk.Revit.Symbols;
using VALDEVIK.BELSAVIK.Exportador;
using VALDEVIK.BELSAVIK.InterfaceModelador;
using VALDEVIK.GeomCS;
using VALDEVIK.UTILREV;
using Xunit;
using Element = Autodesk.Revit.Element;
using Application = Autodesk.Revit.Application;

namespace VALDEVIK.BELSAVIK.Testes
{
	// Os trabalhos do comando: exportar e importar pela tela, como o Execute a abre.
	public class TestesImportacao
	{
		[Fact]
		public void ExportarGravaOQueODocumentoTem()
		{
			// A new Application is a new project with only its default level, which is why the
			// export below lists "Level 1" before the level created here.
			Application revit = new Application();
			Document doc = revit.ActiveDocument;
			doc.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_NAME).Set("Edifício");
			doc.ProjectInformation.get_Parameter(BuiltInParameter.CLIENT_NAME).Set("Cliente");
			// Elevation 10 ft, so the export must give 10 × 30.48 = 304.8 cm as the storey's cota.
			Level nivel = doc.Create.NewLevel(10.0);
			FamilySymbol tipo = Apoio.Elementos<FamilySymbol>(doc).First(s => s.Name == RSTViga.PARAMFAMRET);
			// The beam axis runs 20 ft along x, so its second point exports as 20 × 30.48 = 609.6
			// cm.
			Line eixo = revit.Create.NewLineBound(new XYZ(0, 0, 10), new XYZ(20, 0, 10));
			FamilyInstance viga = doc.Create.NewFamilyInstance(eixo, tipo, nivel, StructuralType.Beam);
			// -0.5 ft on this parameter comes back as m_dfsini = 15.24 cm, which is 0.5 × 30.48
			// with the sign inverted.
			Apoio.Valor(viga, RSTViga.PARAMDFSINI).Set(-0.5);

			RSTDat dat = Apoio.Exportar(revit);

			// Storeys come out in the document's level order, with the default level first.
			Assert.Equal(new[] { "Level 1", nivel.Name }, dat.m_pavs.Select(p => p.m_nompav));
			RSTPav pav = dat.m_pavs[1];
			Assert.Equal(304.8, pav.m_cota, 6);
			RSTViga rv = Assert.Single(pav.m_vigas);
			Assert.Equal(viga.Id.Value, rv.m_id);
			Assert.Equal(609.6, rv.m_xy.m_coords[1].m_x, 6);
			// b and h come from the chosen beam type, in cm, and the section is its four corners.
			Assert.Equal(30.0, rv.m_b, 6);
			Assert.Equal(60.0, rv.m_h, 6);
			Assert.Equal(15.24, rv.m_dfsini, 6);
			Assert.Equal(4, rv.m_secao.m_coords.Count);
			Assert.Equal("Edifício", dat.m_dadproj.m_titproj);
			Assert.Equal("Cliente", dat.m_dadproj.m_titcli);
		}

		[Fact]
		public void ImportarCriaOsElementosNoProjetoNovo()
		{
			Application revit = new Application();
			RSTDat dat = Apoio.Exemplo();
			// Slab 9302 is a 300 cm square with its corner at (600, 0) and cota 300, added to
			// Cobertura next to the example's own slabs.
			RSTLaje inclinada = Apoio.Laje(9302, 600, 0, 300, 300);
			inclinada.m_anginc = 5.0;
			// The two points set the slope line along the slab's lower edge; together with
			// m_anginc they make the import draw the "Slope Arrow" model line checked below.
			inclinada.m_ptoretaini = new RSTCoord(600, 0, 300);
			inclinada.m_ptoretafin = new RSTCoord(900, 0, 300);
			Apoio.Pav(dat, "Cobertura").m_lajes.Add(inclinada);

			TelaInicial tela = Apoio.Importar(revit, dat);

			Document doc = revit.ActiveDocument;
			// 0 is rbAtualizar, the choice Operar makes by default, so this import updated the
			// model.
			Assert.Equal(0, tela.tiposelecao);
			Level cobertura = Apoio.Elementos<Level>(doc).Single(l => l.Name == "Cobertura");
			// 300 cm in the exchange file becomes 300 / 30.48 ft in Revit.
			Assert.Equal(300 / 30.48, cobertura.Elevation, 6);
			Assert.Contains(Apoio.Elementos<Level>(doc), l => l.Name == "Terreo");
			FamilyInstance v1 = Apoio.Instancia(revit, 9201);
			// Beam type names put spaces around the x ("20.0 x 50.0"), while column type names do
			// not ("20.0x40.0").
			Assert.Equal("VALDEVIK 20.0 x 50.0", v1.Name);
			Assert.Equal(500 / 30.48, ((LocationCurve)v1.Location).Curve.get_EndPoint(1).X, 6);
			// The beam and the first floor must each host exactly one Opening.
			Assert.Single(Apoio.Elementos<Opening>(doc), o => o.Host == v1);
			Assert.Equal("VALDEVIK 20.0x40.0", Apoio.Instancia(revit, 9501).Name);
			Assert.Equal(StructuralType.Column, Apoio.Instancia(revit, 9501).StructuralType);
			Assert.Equal("VALDEVIK 80.0 x 100.0 x 40.0", Apoio.Instancia(revit, 9401).Name);
			Floor l1 = Apoio.Elementos<Floor>(doc).First();
			Assert.Equal("VALDEVIK h=12", l1.Name);
			Assert.Single(Apoio.Elementos<Opening>(doc), o => o.Host == l1);
			Assert.Single(Apoio.Elementos<ModelLine>(doc), m => m.Name == "Slope Arrow");
			Assert.Equal("Edifício Exemplo", doc.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_NAME).AsString());
			Assert.Equal("Cliente Exemplo", doc.ProjectInformation.get_Parameter(BuiltInParameter.CLIENT_NAME).AsString());
			Assert.Contains("9201", Apoio.Ids(tela, "lvInsercao"));

			// A exportação devolve a inclinação e o furo da laje
			RSTDat volta = Apoio.Exportar(revit);
			RSTLaje laje = Apoio.Pav(volta, "Cobertura").m_lajes.Single(l => l.m_id == 9302);
			Assert.Equal(5.0, laje.m_anginc, 6);
			Assert.Equal(2, Apoio.Pav(volta, "Cobertura").m_lajes.Single(l => l.m_id == 9301).m_ctrnos.Count);
		}

		/// <summary>
		/// Gives the side lengths of a closed section: edge i joins vertex i to vertex (i + 1) mod
		/// count, so the last edge closes back to the first. Rounding to 6 places lets sections
		/// that went through feet and back compare equal. Because the arrays are compared in vertex
		/// order, both lists must still start at the same vertex and run the same way.
		/// </summary>
		private static double[] Lados(RSTLisCoord secao)
		{
			List<RSTCoord> c = secao.m_coords;
			return c.Select((p, i) => Math.Round(CGeom.Geodis(p.m_x, p.m_y, c[(i + 1) % c.Count].m_x, c[(i + 1) % c.Count].m_y), 6)).ToArray();
		}

		[Fact]
		public void PilaresRedondoEEmLVemDasFamiliasDaPastaDoRegistro()
		{
			Application revit = new Application();
			RSTDat dat = Apoio.Exemplo();

			Apoio.Importar(revit, dat);

			// The round-column and POLI006 families must be in the document after import; Apoio
			// points RST2009 at the test output folder, whose Families/ holds them.
			List<string> familias = Apoio.Elementos<Family>(revit.ActiveDocument).Select(f => f.Name).ToList();
			Assert.Contains(SecoesPil.SECPILCIRC, familias);
			Assert.Contains("VALDEVIK_POLI006", familias);
			FamilyInstance redondo = Apoio.Instancia(revit, 9502);
			Assert.Equal("M_Concrete-Round-Column-VALDEVIK 30.0cm", redondo.Name);
			// The 30 cm diameter is stored in the type's "b" parameter, in feet.
			Assert.Equal(30 / 30.48, UtilRev.PegarParamDouble(redondo.Symbol.Parameters, "b"), 9);
			// Column 9503's L does not match the loaded POLI006 type, so it gets a numbered copy
			// with the suffix "-001".
			Assert.Equal("VALDEVIK_POLI006-001", Apoio.Instancia(revit, 9503).Name);

			RSTDat volta = Apoio.Exportar(revit);
			RSTPilar pr = volta.m_pilares.Single(p => p.m_id == 9502);
			// The round column exports as circular with its diameter, and the L column keeps its
			// side lengths through the round trip.
			Assert.Equal(1, pr.m_icircular);
			Assert.Equal(30.0, pr.m_diam, 6);
			Assert.Equal(Lados(dat.m_pilares.Single(p => p.m_id == 9503).m_secao), Lados(volta.m_pilares.Single(p => p.m_id == 9503).m_secao));
		}

		[Fact]
		public void SegundaImportacaoAlteraEExclui()
		{
			Application revit = new Application();
			// The first import fills the model. The second, from an edited copy of the same
			// example, must update elements by Unique VALDEVIK ID rather than duplicate them.
			Apoio.Importar(revit, Apoio.Exemplo());
			RSTDat dat = Apoio.Exemplo();
			Apoio.Pav(dat, "Cobertura").m_vigas.Single(v => v.m_id == 9202).m_b = 25;
			dat.m_pilares.RemoveAll(p => p.m_id == 9501);
			// Moving the first foundation to x = 50 cm marks 9401 as altered; the new position is
			// checked in feet below.
			dat.m_fundacs[0].m_ptins.m_x = 50;

			TelaInicial tela = Apoio.Importar(revit, dat);

			Assert.Equal("VALDEVIK 25.0 x 50.0", Apoio.Instancia(revit, 9202).Name);
			// A column removed from the file has its instance deleted, and its id is listed under
			// lvExclusao.
			Assert.Null(Apoio.Instancia(revit, 9501));
			Assert.Equal(50 / 30.48, ((LocationPoint)Apoio.Instancia(revit, 9401).Location).Point.X, 6);
			Assert.Contains("9202", Apoio.Ids(tela, "lvAlteracao"));
			Assert.Contains("9401", Apoio.Ids(tela, "lvAlteracao"));
			Assert.Contains("9501", Apoio.Ids(tela, "lvExclusao"));
			// Beam 9201 is unchanged from the first import, so it must not be listed as altered.
			Assert.DoesNotContain("9201", Apoio.Ids(tela, "lvAlteracao"));
		}

		[Fact]
		public void SelecionarAlteradosNaoMudaOModelo()
		{
			Application revit = new Application();
			Apoio.Importar(revit, Apoio.Exemplo());
			// Element count before the selection-only import; it must be the same afterwards.
			int antes = Apoio.Elementos<Element>(revit.ActiveDocument).Count;
			RSTDat dat = Apoio.Exemplo();
			Apoio.Pav(dat, "Cobertura").m_vigas.Single(v => v.m_id == 9202).m_b = 25;

			// Choice 1 is rbSelecionarAlterados: the altered beam is selected instead of updated.
			TelaInicial tela = Apoio.Importar(revit, dat, 1);

			Assert.Equal(1, tela.tiposelecao);
			FamilyInstance v2 = Apoio.Instancia(revit, 9202);
			// The type still shows the old 20 cm width.
			Assert.Equal("VALDEVIK 20.0 x 50.0", v2.Name);
			Assert.Equal(antes, Apoio.Elementos<Element>(revit.ActiveDocument).Count);
			// The selection holds exactly the one altered beam.
			Assert.Equal(new Element[] { v2 }, revit.ActiveDocument.Selection.Elements.Cast<Element>());
		}

		[Fact]
		public void ElementoQueNaoSePodeCriarVaiParaAListaDeErros()
		{
			Application revit = new Application();
			RSTDat dat = Apoio.Exemplo();
			// Viga de seção triangular e pilar de cinco lados, sem família VALDEVIK_POLI005
			RSTViga viga = Apoio.Pav(dat, "Cobertura").m_vigas.Single(v => v.m_id == 9202);
			// Dropping vertex 3 leaves the beam with a three-point section and the six-point L
			// column with five points.
			viga.m_secao.m_coords.RemoveAt(3);
			RSTPilar pilar = dat.m_pilares.Single(p => p.m_id == 9503);
			pilar.m_secao.m_coords.RemoveAt(3);

			TelaInicial tela = Apoio.Importar(revit, dat);

			// Elements that cannot be built are recorded in m_lista_erros by id instead of
			// stopping the import; the rest, such as 9201, are still created.
			Assert.Equal(new[] { 9202, 9503 }, tela.m_gerenx.m_lista_erros.Select(e => e.ID).OrderBy(i => i));
			Assert.Null(Apoio.Instancia(revit, 9202));
			Assert.Null(Apoio.Instancia(revit, 9503));
			Assert.NotNull(Apoio.Instancia(revit, 9201));
		}

		[Fact]
		public void TelaExportaEImportaSoComCaminho()
		{
			Application revit = new Application();
			int antes = Apoio.Elementos<Element>(revit.ActiveDocument).Count;
			// A blank path (a single space) is refused by both buttons: tiposelecao stays -1, the
			// log asks for a file name, and the button stays enabled so the user can try again.
			foreach (string botao in new[] { "btnExportar", "btnImportar" })
			{
				TelaInicial vazia = Apoio.Operar(revit, " ", botao);
				Assert.Equal(-1, vazia.tiposelecao);
				Assert.Contains("Informe o nome do arquivo de troca.", Apoio.Controle<TextBox>(vazia, "txtLog").Text);
				Assert.True(Apoio.Controle<Button>(vazia, botao).Enabled);
			}
			// A missing file fails at the reading step, before anything in the document changes.
			TelaInicial semarq = Apoio.Operar(revit, Path.Combine(Apoio.Pasta, "nao-existe.xml"), "btnImportar");
			Assert.Equal(-1, semarq.tiposelecao);
			Assert.Contains("Erro na leitura do arquivo", Apoio.Controle<TextBox>(semarq, "txtLog").Text);
			Assert.True(Apoio.Controle<Button>(semarq, "btnExportar").Enabled);
			Assert.Equal(antes, Apoio.Elementos<Element>(revit.ActiveDocument).Count);

			string arq = Apoio.NovoArquivo();
			TelaInicial exp = Apoio.Operar(revit, arq, "btnExportar");
			Assert.Equal(0, exp.tiposelecao);
			Assert.Equal("Level 1", Apoio.Ler(arq).m_pavs[0].m_nompav);
			// After a successful export, both buttons are disabled.
			Assert.False(Apoio.Controle<Button>(exp, "btnExportar").Enabled);
			Assert.False(Apoio.Controle<Button>(exp, "btnImportar").Enabled);

			// Choice 2 is rbSelecionarExcluidos, and tiposelecao records it.
			TelaInicial imp = Apoio.Operar(revit, Path.Combine(Apoio.Pasta, "exemplo.xml"), "btnImportar", 2);
			Assert.Equal(2, imp.tiposelecao);
			Assert.False(Apoio.Controle<Button>(imp, "btnImportar").Enabled);
		}

		[Fact]
		public void DebwUsaASaidaDeDepuracaoDepoisDeUsarDebug()
		{
			StringWriter saida = new StringWriter();
			System.Diagnostics.TextWriterTraceListener ouvinte = new System.Diagnostics.TextWriterTraceListener(saida);
			// Debug.Listeners is shared by the whole process, so the finally block removes this
			// listener even when the assert fails, keeping it out of later tests.
			System.Diagnostics.Debug.Listeners.Add(ouvinte);
			try
			{
				// UsarDebug runs before Print so the text reaches the Debug listeners.
				VALDEVIK.Debw.Debw.UsarDebug();
				VALDEVIK.Debw.Debw.Print("mensagem de teste");
				// Flush puts the text into the StringWriter before it is read.
				ouvinte.Flush();
				Assert.Contains("mensagem de teste", saida.ToString());
			}
			finally
			{
				System.Diagnostics.Debug.Listeners.Remove(ouvinte);
			}
		}
	}
}
