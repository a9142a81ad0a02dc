/*
 * Checks the rules that import and export build on, with no exchange file involved: the CGeom
 * geometry routines, RSTLisCoord comparison and normalisation, Gerenx index mapping, and how
 * column and beam section types are found, reused or created. Contorno builds test contours in cm
 * at z = 0. The section tests load families from Families/ in the test output folder into a fresh
 * Application. The expected numbers fix the tolerances, angle ranges and return codes that callers
 * rely on, such as 1 for equal and 0 for different.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Symbols;
using VALDEVIK.BELSAVIK.Exportador;
using VALDEVIK.BELSAVIK.InterfaceModelador;
using VALDEVIK.GeomCS;
using VALDEVIK.UTILREV;
using Xunit;
using Application = Autodesk.Revit.Application;

namespace VALDEVIK.BELSAVIK.Testes
{
	// As regras de que os trabalhos dependem: geometria, contornos, índices e seções.
	public class TestesRegras
	{
		/// <summary>
		/// Reads the values as x, y pairs; an odd count would index past the end on the last pair.
		/// </summary>
		private static RSTLisCoord Contorno(params double[] xy)
		{
			RSTLisCoord lis = new RSTLisCoord();
			for (int i = 0; i < xy.Length; i += 2)
				lis.m_coords.Add(new RSTCoord(xy[i], xy[i + 1], 0));
			return lis;
		}

		/// <summary>
		/// Returns {b, h, ang} as Geosecret finds them from the section's x and y arrays.
		/// </summary>
		private static double[] Secret(RSTLisCoord secao)
		{
			double[] x, y;
			int n;
			double b, h, ang;
			UtilRev.ConvLisCoordXY(secao, out x, out y, out n);
			CGeom.Geosecret(x, y, n, out b, out h, out ang);
			return new[] { b, h, ang };
		}

		[Fact]
		public void GeosecretSoReconheceRetangulos()
		{
			// A 20 × 50 rectangle centred on the origin gives angle 0. The second rectangle starts
			// with a 20-long edge along y, so the same sizes come back with angle 90.
			Assert.Equal(new[] { 20.0, 50.0, 0.0 }, Secret(Contorno(-10, 25, 10, 25, 10, -25, -10, -25)).Select(v => Math.Round(v, 6)));
			Assert.Equal(new[] { 20.0, 50.0, 90.0 }, Secret(Contorno(0, 0, 0, 20, -50, 20, -50, 0)).Select(v => Math.Round(v, 6)));
			// Losango, triângulo e L: b = h = 0
			Assert.Equal(new[] { 0.0, 0.0, 0.0 }, Secret(Contorno(0, 0, 20, 0, 30, 20, 10, 20)));
			Assert.Equal(new[] { 0.0, 0.0, 0.0 }, Secret(Contorno(0, 0, 20, 0, 0, 20)));
			Assert.Equal(new[] { 0.0, 0.0, 0.0 }, Secret(Contorno(0, 0, 50, 0, 50, 15, 15, 15, 15, 50, 0, 50)));
		}

		[Fact]
		public void ComparacoesUsamATolerancia()
		{
			// The value tolerance lies between 0.009 and 0.011; 1 means equal and 0 means
			// different.
			Assert.Equal(1, CGeom.Geocomparavalor(10.0, 10.009));
			Assert.Equal(0, CGeom.Geocomparavalor(10.0, 10.011));
			// Coordinates are compared axis by axis with the same tolerance: 0.005 on each axis
			// passes, 0.02 on z fails.
			Assert.Equal(1, CGeom.Geocomparacoord3(1, 2, 3, 1.005, 2.005, 3.005));
			Assert.Equal(0, CGeom.Geocomparacoord3(1, 2, 3, 1, 2, 3.02));
		}

		/// <summary>
		/// Angles are in radians, in [0, 2π): (-1, -1) gives 5π/4 rather than -3π/4, and (1, -1)
		/// gives 7π/4. A 0.001 × 0.001 vector gives 0.
		/// </summary>
		[Theory]
		[InlineData(1, 0, 0.0)]
		[InlineData(0, 1, Math.PI / 2)]
		[InlineData(-1, -1, 5 * Math.PI / 4)]
		[InlineData(1, -1, 7 * Math.PI / 4)]
		[InlineData(0.001, 0.001, 0.0)]
		public void Geoa2pDaADirecaoNoQuadranteCerto(double x, double y, double esperado)
		{
			Assert.Equal(esperado, CGeom.Geoa2p(0, 0, x, y), 9);
		}

		/// <summary>
		/// Degrees are brought into [0, 360): -90 becomes 270, 370 becomes 10, and 720 becomes 0.
		/// </summary>
		[Theory]
		[InlineData(-90.0, 270.0)]
		[InlineData(370.0, 10.0)]
		[InlineData(720.0, 0.0)]
		public void GeonrmangNormalizaOAngulo(double ang, double esperado)
		{
			CGeom.Geonrmang(ref ang);
			Assert.Equal(esperado, ang, 9);
		}

		[Fact]
		public void GeoinoDizSeOPontoEstaDentroDoL()
		{
			// An L inside the 0–50 box: a 50 × 15 foot along x and a 15-wide leg up y, leaving the
			// notch above (15, 15) empty.
			double[] x = { 0, 50, 50, 15, 15, 0 };
			double[] y = { 0, 0, 15, 15, 50, 50 };
			Func<double, double, int> dentro = (px, py) =>
			{
				int istat;
				CGeom.Geoino(x, y, 6, 0, 0, 50, 50, px, py, out istat);
				return istat;
			};
			// istat 0 means inside or on the contour, so vertex (50, 0) and edge point (30, 15)
			// count as inside. istat 1 means outside, as in the notch at (40, 40) or beyond the
			// box at (60, 5).
			Assert.Equal(0, dentro(5, 40));
			Assert.Equal(1, dentro(40, 40));
			Assert.Equal(0, dentro(50, 0));
			Assert.Equal(0, dentro(30, 15));
			Assert.Equal(1, dentro(60, 5));
		}

		[Fact]
		public void ProjecaoVetorEArea()
		{
			double xp, yp, vx, vy;
			int istat;
			// (40, 30) projected onto the segment along the x axis lands at (40, 0).
			CGeom.Geopro(0, 0, 100, 0, 40, 30, out xp, out yp);
			Assert.Equal(40, xp, 9);
			Assert.Equal(0, yp, 9);
			// Geover gives the unit vector with istat 0; a length of 0.001 is too short and sets
			// istat 1.
			CGeom.Geover(0, 0, 0, 5, out vx, out vy, out istat);
			Assert.Equal(new[] { 0.0, 1.0, 0.0 }, new[] { vx, vy, istat });
			CGeom.Geover(0, 0, 0.001, 0, out vx, out vy, out istat);
			Assert.Equal(1, istat);
			double area;
			// The unit square listed counterclockwise gives area -1, so the sign follows the
			// vertex order.
			CGeom.Geoare2(new double[] { 0, 1, 1, 0 }, new double[] { 0, 0, 1, 1 }, 4, out area);
			Assert.Equal(-1.0, area, 9);
		}

		[Fact]
		public void IguaisComparaPontoAPontoNaOrdem()
		{
			// Iguais compares vertex by vertex in list order, within the coordinate tolerance. A
			// different count, or the same points starting at another vertex, returns 0.
			RSTLisCoord q = Contorno(0, 0, 10, 0, 10, 10);
			Assert.Equal(1, q.Iguais(Contorno(0, 0, 10.005, 0, 10, 10)));
			Assert.Equal(0, q.Iguais(Contorno(0, 0, 10, 0.02, 10, 10)));
			Assert.Equal(0, q.Iguais(Contorno(0, 0, 10, 0)));
			Assert.Equal(0, q.Iguais(Contorno(10, 0, 10, 10, 0, 0)));
		}

		[Fact]
		public void NormalizarDaOSentidoEOVerticeMaisProximoDoCanto()
		{
			bool inverter;
			int iprimeiro;
			// Both squares reach (0, 0) at index 3. The first runs counterclockwise and keeps its
			// direction; the second runs clockwise and is flagged for inversion.
			Contorno(10, 0, 10, 10, 0, 10, 0, 0).Normalizar(out inverter, out iprimeiro);
			Assert.False(inverter);
			Assert.Equal(3, iprimeiro);
			Contorno(0, 10, 10, 10, 10, 0, 0, 0).Normalizar(out inverter, out iprimeiro);
			Assert.True(inverter);
			Assert.Equal(3, iprimeiro);
		}

		/// <summary>
		/// The expected values fit (ipos + iprimeiro) mod np without inversion, e.g. (2 + 3) % 4 =
		/// 1, and (iprimeiro − ipos) mod np with inversion, e.g. (0 − 1 + 4) % 4 = 3.
		/// </summary>
		[Theory]
		[InlineData(4, 2, false, 3, 1)]
		[InlineData(4, 1, false, 1, 2)]
		[InlineData(4, 1, true, 0, 3)]
		[InlineData(4, 3, true, 3, 0)]
		public void NormalizarIndiceDaAVoltaNoAnel(int np, int ipos, bool inverter, int iprimeiro, int esperado)
		{
			Assert.Equal(esperado, new Gerenx().NormalizarIndice(np, ipos, inverter, iprimeiro));
		}

		/// <summary>
		/// Reuses a family already in the document, or loads Pasta/Families/&lt;nome&gt;.rfa, which
		/// sets fam through the ref.
		/// </summary>
		private static Family Familia(Application revit, string nome)
		{
			Family fam = Apoio.Elementos<Family>(revit.ActiveDocument).FirstOrDefault(f => f.Name == nome);
			if (fam == null)
				revit.ActiveDocument.LoadFamily(System.IO.Path.Combine(Apoio.Pasta, "Families", nome + ".rfa"), ref fam);
			return fam;
		}

		[Fact]
		public void EntrarSecaoPilarSeparaAsFamiliasDePilar()
		{
			Application revit = new Application();
			SecoesPil secoes = new SecoesPil();
			// Only the column families are registered; the beam family and null return false, and
			// SecaoFamiliaExistente then finds exactly the registered ones.
			Assert.True(secoes.EntrarSecaoPilar(Familia(revit, SecoesPil.SECPILRET)));
			Assert.True(secoes.EntrarSecaoPilar(Familia(revit, "VALDEVIK_POLI006")));
			Assert.True(secoes.EntrarSecaoPilar(Familia(revit, SecoesPil.SECPILCIRC)));
			Assert.False(secoes.EntrarSecaoPilar(Familia(revit, RSTViga.PARAMFAMRET)));
			Assert.False(secoes.EntrarSecaoPilar(null));
			Assert.NotNull(secoes.SecaoFamiliaExistente(SecoesPil.SECPILRET));
			Assert.NotNull(secoes.SecaoFamiliaExistente("VALDEVIK_POLI006"));
			Assert.NotNull(secoes.SecaoFamiliaExistente(SecoesPil.SECPILCIRC));
			Assert.Null(secoes.SecaoFamiliaExistente(RSTViga.PARAMFAMRET));
		}

		[Fact]
		public void SecoesDePilarTemNomeEFicamGuardadas()
		{
			Application revit = new Application();
			SecoesPil secoes = new SecoesPil();
			secoes.EntrarSecaoPilar(Familia(revit, SecoesPil.SECPILRET));
			// Rectangular column types are named with no spaces around the x and carry h in feet;
			// a second call with the same sizes returns the same type.
			FamilySymbol ret = secoes.SecaoRetangPilar(revit, 20, 50);
			Assert.Equal("VALDEVIK 20.0x50.0", ret.Name);
			Assert.Equal(50 / 30.48, UtilRev.PegarParamDouble(ret.Parameters, "h"), 9);
			Assert.Same(ret, secoes.SecaoRetangPilar(revit, 20, 50));

			RSTPilar circ = new RSTPilar(1);
			circ.m_icircular = 1;
			circ.m_diam = 35;
			// A circular column type carries its diameter in its name and is reused on the next
			// call.
			FamilySymbol fc = secoes.SecaoPoligPilar(revit, circ);
			Assert.Equal("M_Concrete-Round-Column-VALDEVIK 35.0cm", fc.Name);
			Assert.Same(fc, secoes.SecaoPoligPilar(revit, circ));

			// Um tipo carregado com os mesmos lados e ângulos serve; outros lados pedem uma cópia
			secoes.EntrarSecaoPilar(Familia(revit, "VALDEVIK_POLI006"));
			RSTPilar l = new RSTPilar(2);
			// A 60/20 L matches the loaded POLI006 type's sides and angles, so that type is used
			// as it is.
			l.m_secao = Contorno(0, 0, 60, 0, 60, 20, 20, 20, 20, 60, 0, 60);
			Assert.Equal("VALDEVIK_POLI006", secoes.SecaoPoligPilar(revit, l).Name);
			l.m_secao = Contorno(0, 0, 50, 0, 50, 15, 15, 15, 15, 50, 0, 50);
			// A 50/15 L needs a copy with the suffix -001. Its L3 is 50 − 15 = 35 cm, stored in
			// feet, and its A3 is 1.5π, which is 270°.
			FamilySymbol copia = secoes.SecaoPoligPilar(revit, l);
			Assert.Equal("VALDEVIK_POLI006-001", copia.Name);
			Assert.Equal(35 / 30.48, UtilRev.PegarParamDouble(copia.Parameters, "L3"), 9);
			Assert.Equal(1.5 * Math.PI, UtilRev.PegarParamDouble(copia.Parameters, "A3"), 9);
		}

		[Fact]
		public void PegarSecaoVigaPrefereOTipoPeloNomeDepoisPelasMedidas()
		{
			Application revit = new Application();
			Gerenx g = Apoio.NovoGerenx(revit);
			// The Gerenx comes from NovoGerenx, with m_revit set as Execute would set it, and
			// PrepararSecoes runs before any lookup.
			g.PrepararSecoes();
			RSTViga viga = new RSTViga(7);
			viga.m_secao = Contorno(-10, 25, 10, 25, 10, -25, -10, -25);
			viga.m_b = 20;
			viga.m_h = 50;
			viga.m_famsym = RSTViga.PARAMFAMRET;
			// A type named in m_famsym is preferred over the measured b and h.
			Assert.Equal(RSTViga.PARAMFAMRET, g.PegarSecaoViga(viga).Name);

			viga.m_famsym = "";
			// With no name, a type is found or created from b and h, named with spaces around the
			// x, and reused on the next call.
			FamilySymbol nova = g.PegarSecaoViga(viga);
			Assert.Equal("VALDEVIK 20.0 x 50.0", nova.Name);
			Assert.Equal(20 / 30.48, UtilRev.PegarParamDouble(nova.Parameters, "b"), 9);
			Assert.Same(nova, g.PegarSecaoViga(viga));

			viga.m_secao = Contorno(0, 0, 20, 0, 0, 20);
			// A triangle has no rectangular b and h, so no type is returned and the beam's id 7 is
			// logged once in m_lista_erros.
			Assert.Null(g.PegarSecaoViga(viga));
			Assert.Equal(7, Assert.Single(g.m_lista_erros).ID);
		}
	}
}
