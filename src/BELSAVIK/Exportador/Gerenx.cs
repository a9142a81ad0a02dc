/*
 * Compares structural data read back from a Revit model with data from VALDEVIK and applies the
 * differences to the Revit document. It also extracts the model into RSTDat objects that Gravar
 * and Ler write to and read from XML. Execute stores the Revit application and opens TelaInicial
 * with this instance in its m_gerenx field. On export, ExtrairElementos walks the document twice,
 * levels first and then openings, families, floors, beams, columns and foundations, filling an
 * RSTDat and the id maps. On import, importfromtqs sorts pavements, beams, slabs, columns and
 * foundations into create, alter and delete lists, and Atualizarelementos applies them through the
 * atualiza* methods in the order pavements, foundations, columns, beams, slabs. The maps
 * m_ref_ids, m_level, m_levelname and m_level_by_id are shared state that the creation and update
 * steps read, so they must be filled before those steps run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Parameters;
using Autodesk.Revit.Structural;
using Autodesk.Revit.Structural.Enums;
using Autodesk.Revit.Symbols;
using Autodesk.Revit.Enums;
using Autodesk.Revit.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using VALDEVIK.UTILREV;
using VALDEVIK.GeomCS;
using VALDEVIK.BELSAVIK.InterfaceModelador;
using Element = Autodesk.Revit.Element;

namespace VALDEVIK.BELSAVIK.Exportador
{
	/// <summary>
	/// Revit external command whose entry point is Execute. Each instance keeps the pending-change
	/// lists and the id indexes filled by earlier calls; limparlistas clears most of them, and
	/// anything it does not clear carries over into a later import on the same instance.
	/// </summary>
	public class Gerenx : IExternalCommand
	{
		/// <summary>
		/// Name of the shared integer parameter that stores each element's VALDEVIK id.
		/// SetNewParameterToElements creates it, and SetIDSpecif, LimparIdsRepetidos and
		/// atualizapavimentos find it by this exact name, so renaming it breaks the link between
		/// VALDEVIK ids and existing Revit elements.
		/// </summary>
		public const string UNIQUEIDTQS = "Unique VALDEVIK ID";
		/// <summary>
		/// Name of the shared text parameter that holds the element title, bound to the same five
		/// categories as UNIQUEIDTQS.
		/// </summary>
		public const string TITULOTQS = "Titulo";
		/// <summary>
		/// Message text set by Gravar and Ler when writing or reading the XML file fails, combining
		/// the file name with the exception text.
		/// </summary>
		public string m_msgerro;
		// Lista de pavimentos identificados na importação do VALDEVIK
		public List<RSTPav> m_pavimentos_criar = new List<RSTPav>();
		/// <summary>
		/// Pavements found in both data sets whose elevations differ; atualizapavimentos renames
		/// and moves their existing levels rather than recreating them.
		/// </summary>
		public List<RSTPav> m_pavimentos_alterar = new List<RSTPav>();
		/// <summary>
		/// Pavements present in the Revit data but absent by name from VALDEVIK; their beams and
		/// slabs are queued for deletion with them.
		/// </summary>
		public List<RSTPav> m_pavimentos_excluir = new List<RSTPav>();

		// Lista de vigas identificadas na importação do VALDEVIK
		public List<RSTViga> m_vigas_criar = new List<RSTViga>();
		/// <summary>
		/// Beams matched by id whose width, height, offsets, hole count or compared end points
		/// differ; atualizavigas edits them in place.
		/// </summary>
		public List<RSTViga> m_vigas_alterar = new List<RSTViga>();
		/// <summary>
		/// Beams of a pavement present in both sets whose id no longer appears in VALDEVIK, plus
		/// every beam of a removed pavement.
		/// </summary>
		public List<RSTViga> m_vigas_excluir = new List<RSTViga>();

		// Lista de pilares identificadas na importação do VALDEVIK
		public List<RSTPilar> m_pilares_criar = new List<RSTPilar>();
		/// <summary>
		/// Columns matched by id that differ in any compared property or in their section vertices;
		/// filled by VerAltInsPil.
		/// </summary>
		public List<RSTPilar> m_pilares_alterar = new List<RSTPilar>();
		/// <summary>
		/// Columns in the Revit data whose id is absent from VALDEVIK; filled by VerExcluirPil.
		/// </summary>
		public List<RSTPilar> m_pilares_excluir = new List<RSTPilar>();

		// Lista de lajes identificadas na importação do VALDEVIK
		public List<RSTLaje> m_lajes_criar = new List<RSTLaje>();
		/// <summary>
		/// Slabs matched by id that did not pass the full comparison; atualizalajes deletes and
		/// recreates them.
		/// </summary>
		public List<RSTLaje> m_lajes_alterar = new List<RSTLaje>();
		/// <summary>
		/// Slabs of matched pavements that are no longer in VALDEVIK, plus every slab of a removed
		/// pavement.
		/// </summary>
		public List<RSTLaje> m_lajes_excluir = new List<RSTLaje>();

		// Lista de furos das lajes e vigas
		public List<RSTLisCoord> m_furos_criar = new List<RSTLisCoord>();

		// Lista de fundacoes identificadas na importação do VALDEVIK
		public List<RSTFund> m_fundacoes_criar = new List<RSTFund>();
		/// <summary>
		/// Foundations matched by id with a differing size, offset, angle or insertion point.
		/// </summary>
		public List<RSTFund> m_fundacoes_alterar = new List<RSTFund>();
		/// <summary>
		/// Foundations in the Revit data whose id is absent from VALDEVIK.
		/// </summary>
		public List<RSTFund> m_fundacoes_excluir = new List<RSTFund>();


		// Lista dos furos extraídos do modelo Revit
		public List<Autodesk.Revit.Elements.Opening> m_idsfuros = new List<Autodesk.Revit.Elements.Opening>();

		/// <summary>
		/// Template beam type that PegarSecaoViga duplicates to make new sections; set by
		/// PrepararSecoes or loaded on demand through SecoesPil.CarregarFamilia.
		/// </summary>
		private Autodesk.Revit.Symbols.FamilySymbol m_beam_temp = null;
		/// <summary>
		/// First floor type found by PrepararSecoes; SecaoLaje duplicates it for each new slab
		/// thickness, so it must be set before any slab is created.
		/// </summary>
		private Autodesk.Revit.Symbols.FloorType m_floor_temp = null;
		/// <summary>
		/// Template foundation type that SecaoFundacao duplicates; set by PrepararSecoes or loaded
		/// through SecoesPil.CarregarFamilia.
		/// </summary>
		private Autodesk.Revit.Symbols.FamilySymbol m_fundac_temp = null;

		// Indice para acesso as seções existentes em vigas
		private SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol> m_secvig
			= new SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol>();
		// Indice para acesso as seções existentes em lajes
		private SortedDictionary<string, Autodesk.Revit.Symbols.FloorType> m_seclaj
			= new SortedDictionary<string, Autodesk.Revit.Symbols.FloorType>();

		// Indice para acesso as seções existentes em fundações
		private SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol> m_secfundac
			= new SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol>();

		// Indexa os níveis Revit por ID
		private SortedDictionary<int, Autodesk.Revit.Elements.Level> m_level
			= new SortedDictionary<int, Autodesk.Revit.Elements.Level>();
		// Indexa os níveis Revit por Nome
		private SortedDictionary<string, int> m_levelname
			= new SortedDictionary<string, int>();

		// Indexa as referências de objetos revit por ID
		private SortedDictionary<int, ElementId> m_ref_ids
			= new SortedDictionary<int, ElementId>();

		// Indexa pelo ID o Level revit
		private SortedDictionary<int, string> m_level_by_id
			= new SortedDictionary<int, string>();

		// Indexa pelo ID as VigasVALDEVIK
		private SortedDictionary<int, RSTViga> m_idsvigas
			= new SortedDictionary<int, RSTViga>();

		// Objeto para acesso as seções existentes em Pilares
		private SecoesPil m_secoespil = new SecoesPil();
		// Lista de todos os SlopeArrow presentes na obra.
		public List<ModelLine> m_slopearrow = new List<ModelLine>();
		// Mapa para converter o id para um numero de pavimento correspondente ao nivel superior
		private SortedDictionary<int, int> m_parentslopearrow
			= new SortedDictionary<int, int>();
		// Mapa para converter o id 
		private SortedDictionary<int, RSTPav> m_mapapav
			= new SortedDictionary<int, RSTPav>();

		/// <summary>
		/// Revit application set by Execute. Every document access in this class goes through it,
		/// so the other methods need Execute to have run first.
		/// </summary>
		private Autodesk.Revit.Application m_revit = null;
		/// <summary>
		/// Switches the Debug.Print tracing and the RSTDat.Imprimir dumps on; it starts true.
		/// </summary>
		private bool m_teste = true;
		/// <summary>
		/// Path of the XML file used by Gravar and Ler; it must be set before either is called.
		/// </summary>
		public string m_nomarqxml = "";

		/// <summary>
		/// Collects every family symbol seen by AdicionarFamilias during extraction.
		/// </summary>
		private Familias m_familias = new Familias();

		// Indica a lista de erros construida durante a extração dos elementos
		public List<ClasseErros> m_lista_erros = new List<ClasseErros>();

		/// <summary>
		/// All state starts in the field initialisers; m_revit stays null until Execute runs.
		/// </summary>
		public Gerenx()
		{
		}
		//************ importfromtqs *************
		// Faz a importação dos dados do VALDEVIK para modelador completo.
		//****************************************
		// rstdat_rst -> Dados de pavimentos que foram anteriormente extraídos do Revit
		// rstdat_valdevik -> Dados extraídos do VALDEVIK agora.
		public void importfromtqs(
			RSTDat rstdat_rst,		// Dados anteriormente gravados no Revit
			RSTDat rstdat_valdevik,		// Dados recém extraídos do VALDEVIK
			TextBox textbox,		// Janela para exibição dos movimentos
			ProgressBar prg,		// Barra para indicar o progresso das operações
			ListView lvAlteracao,	// Lista com os elementos alterados
			ListView lvInsercao,	// Lista com os elementos inseridos
			ListView lvExclusao,	// Lista com os elementos excluídos
			TabControl tabControl,	// Tab Control da Tela de Apresentação
			int atiposelecao)		// Fazer a seleção dos elementos no revit
		{
			// Any exception from the comparison or from applying the changes is caught here and
			// only shown in a message box; the caller receives no indication of failure.
			try
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Preparando seções existentes dos elementos.\r\n");
				textbox.Update();
				// Builds the section indexes and templates before any comparison, so that the
				// later create and update steps can find existing types by name.
				PrepararSecoes();

				Boolean pavenctrado = false;
				Boolean vigaencontrada = false;
				Boolean lajeencontrada = false;

				//============= Loop para verificar inclusão e alterações ==========================
				for (int i = 0; i < rstdat_valdevik.m_pavs.Count; i++)
				{
					pavenctrado = false;
					// Each VALDEVIK pavement is paired with the first Revit pavement of the same
					// name, ignoring case; only that pair is compared, and then the inner loop
					// ends.
					RSTPav pavtqs = rstdat_valdevik.m_pavs[i];

					for (int j = 0; j < rstdat_rst.m_pavs.Count; j++)
					{
						RSTPav pavrst = rstdat_rst.m_pavs[j];
						if (pavrst.m_nompav.ToUpper() != pavtqs.m_nompav.ToUpper()) continue;
						// As used throughout this method, a zero result from Geocomparavalor or
						// Geocomparacoord3 marks two values as different. This adds the pavement
						// to the alter list only when its elevation changed.
						if (GeomCS.CGeom.Geocomparavalor(pavrst.m_cota, pavtqs.m_cota) == 0)
						{
							m_pavimentos_alterar.Add(pavtqs);
							// m_level_by_id maps the VALDEVIK ids of pavements, beams and slabs to
							// a pavement name. The create and alter steps later find each
							// element's level through it, so every queued element must be recorded
							// here.
							if (!m_level_by_id.ContainsKey(pavtqs.m_id)) m_level_by_id.Add(pavtqs.m_id, pavtqs.m_nompav);
						}
						// Faz comparações das vigas do pavimento
						for (int m = 0; m < pavtqs.m_vigas.Count; m++)
						{
							// Beams are matched by VALDEVIK id within the paired pavement only.
							vigaencontrada = false;
							for (int k = 0; k < pavrst.m_vigas.Count; k++)
							{
								if (pavrst.m_vigas[k].m_id == pavtqs.m_vigas[m].m_id)
								{
									vigaencontrada = true;
									RSTCoord xyv1 = pavrst.m_vigas[k].m_xy.m_coords[0];
									RSTCoord xyv2 = pavtqs.m_vigas[m].m_xy.m_coords[0];
									RSTCoord yzv1;
									RSTCoord yzv2;
									// With equal point counts the second points are compared;
									// otherwise each beam's last point is used. Example: a Revit
									// beam with 2 points and a VALDEVIK beam with 3 compares Revit
									// point 1 with VALDEVIK point 2.
									if (pavrst.m_vigas[k].m_xy.m_coords.Count == pavtqs.m_vigas[m].m_xy.m_coords.Count)
									{
										yzv1 = pavrst.m_vigas[k].m_xy.m_coords[1];
										yzv2 = pavtqs.m_vigas[m].m_xy.m_coords[1];
									}
									else
									{
										yzv1 = pavrst.m_vigas[k].m_xy.m_coords[pavrst.m_vigas[k].m_xy.m_coords.Count - 1];
										yzv2 = pavtqs.m_vigas[m].m_xy.m_coords[pavtqs.m_vigas[m].m_xy.m_coords.Count - 1];
									}
									// Comparar os valores.
									if (GeomCS.CGeom.Geocomparavalor(pavtqs.m_vigas[m].m_b, pavrst.m_vigas[k].m_b) == 0 ||
										GeomCS.CGeom.Geocomparavalor(pavtqs.m_vigas[m].m_h, pavrst.m_vigas[k].m_h) == 0 ||
										GeomCS.CGeom.Geocomparavalor(pavtqs.m_vigas[m].m_dfsini, pavrst.m_vigas[k].m_dfsini) == 0 ||
										GeomCS.CGeom.Geocomparavalor(pavtqs.m_vigas[m].m_dfsfin, pavrst.m_vigas[k].m_dfsfin) == 0 ||
										pavtqs.m_vigas[m].m_furos.Count != pavrst.m_vigas[k].m_furos.Count ||
										CGeom.Geocomparacoord3(xyv1.m_x, xyv1.m_y, xyv1.m_z, xyv2.m_x, xyv2.m_y, xyv2.m_z) == 0 ||
										CGeom.Geocomparacoord3(yzv1.m_x, yzv1.m_y, yzv1.m_z, yzv2.m_x, yzv2.m_y, yzv2.m_z) == 0)
									{
										// A single difference in width, height, start or end
										// offset, hole count, or either compared point sends the
										// beam to the alter list. The beam is also indexed by id
										// for the hole handling.
										m_vigas_alterar.Add(pavtqs.m_vigas[m]);
										if (!m_idsvigas.ContainsKey(pavtqs.m_vigas[m].m_id)) m_idsvigas.Add(pavtqs.m_vigas[m].m_id, pavtqs.m_vigas[m]);
										if (!m_level_by_id.ContainsKey(pavtqs.m_vigas[m].m_id)) m_level_by_id.Add(pavtqs.m_vigas[m].m_id, pavtqs.m_nompav);
									}
									// A matched beam, changed or not, leaves here and is not
									// created.
									break;
								}
							}
							if (vigaencontrada != true)
							{
								// A beam with no id match in the paired Revit pavement is created,
								// and it is indexed the same way as an altered one.
								m_vigas_criar.Add(pavtqs.m_vigas[m]);
								if (!m_level_by_id.ContainsKey(pavtqs.m_vigas[m].m_id)) m_level_by_id.Add(pavtqs.m_vigas[m].m_id, pavtqs.m_nompav);
								if (!m_idsvigas.ContainsKey(pavtqs.m_vigas[m].m_id)) m_idsvigas.Add(pavtqs.m_vigas[m].m_id, pavtqs.m_vigas[m]);
							}
						}
						// Faz comparações das lajes do pavimento
						for (int t = 0; t < pavtqs.m_lajes.Count; t++)
						{
							lajeencontrada = false;
							// Slabs are matched by id inside the paired pavement.
							RSTLaje lajetqs = pavtqs.m_lajes[t];
							for (int v = 0; v < pavrst.m_lajes.Count; v++)
							{
								RSTLaje lajerst = pavrst.m_lajes[v];
								if (lajerst.m_id == lajetqs.m_id)
								{
									// The contour-by-contour check runs only when height, offset
									// and contour count all compare equal. A slab that passes
									// every contour comparison is marked found and leaves through
									// the break without being added. Any other matched slab falls
									// through to m_lajes_alterar.
									if (GeomCS.CGeom.Geocomparavalor(lajerst.m_h, lajetqs.m_h) != 0 &&
										GeomCS.CGeom.Geocomparavalor(lajerst.m_dfs, lajetqs.m_dfs) != 0 &&
										lajerst.m_ctrnos.Count == lajetqs.m_ctrnos.Count)
									{
										// Comparar os valores.
										Boolean tudoigual = true;
										// Contours are compared pairwise in order; Iguais
										// returning 0 is taken as a mismatch and stops the check.
										int nctrnos = lajerst.m_ctrnos.Count;
										for (int y = 0; y < nctrnos; y++)
										{
											RSTLisCoord lcoordre = lajerst.m_ctrnos[y];
											RSTLisCoord lcoordte = lajetqs.m_ctrnos[y];
											int icmp = lcoordre.Iguais(lcoordte);
											if (icmp == 0)
											{
												tudoigual = false;
												break;
											}
										}
										if (tudoigual)
										{
											lajeencontrada = true;
											break;
										}
									}
									// atualizalajes deletes and recreates these slabs rather than
									// editing them.
									m_lajes_alterar.Add(lajetqs);
									if (!m_level_by_id.ContainsKey(lajetqs.m_id)) m_level_by_id.Add(lajetqs.m_id, pavtqs.m_nompav);
									lajeencontrada = true;
									break;
								}
							}
							if (lajeencontrada != true)
							{
								m_lajes_criar.Add(lajetqs);
								if (!m_level_by_id.ContainsKey(lajetqs.m_id)) m_level_by_id.Add(lajetqs.m_id, pavtqs.m_nompav);
								// Contour 0 is the outer boundary. Contours from index 1 up to
								// m_numctrnos are holes and are collected into m_furos_criar.
								for (int f = 1; f < lajetqs.m_numctrnos; f++)
								{
									m_furos_criar.Add(lajetqs.m_ctrnos[f]);
								}
							}
						}
						pavenctrado = true;
						break;
					}
					if (pavenctrado != true)
					{
						// Criar pavimento gera inclusão dos elementos que estão dentro dele
						m_pavimentos_criar.Add(rstdat_valdevik.m_pavs[i]);
						// The new pavement's own id and each of its beams and slabs are mapped to
						// its name, so that creation can find the level later.
						if (!m_level_by_id.ContainsKey(rstdat_valdevik.m_pavs[i].m_id)) m_level_by_id.Add(rstdat_valdevik.m_pavs[i].m_id, rstdat_valdevik.m_pavs[i].m_nompav);
						for (int m = 0; m < rstdat_valdevik.m_pavs[i].m_vigas.Count; m++)
						{
							m_vigas_criar.Add(rstdat_valdevik.m_pavs[i].m_vigas[m]);
							if (!m_level_by_id.ContainsKey(rstdat_valdevik.m_pavs[i].m_vigas[m].m_id)) m_level_by_id.Add(rstdat_valdevik.m_pavs[i].m_vigas[m].m_id, rstdat_valdevik.m_pavs[i].m_nompav);
							if (!m_idsvigas.ContainsKey(rstdat_valdevik.m_pavs[i].m_vigas[m].m_id)) m_idsvigas.Add(rstdat_valdevik.m_pavs[i].m_vigas[m].m_id, rstdat_valdevik.m_pavs[i].m_vigas[m]);
						}
						for (int v = 0; v < rstdat_valdevik.m_pavs[i].m_lajes.Count; v++)
						{
							RSTLaje lajecrt = rstdat_valdevik.m_pavs[i].m_lajes[v];
							m_lajes_criar.Add(lajecrt);
							if (!m_level_by_id.ContainsKey(rstdat_valdevik.m_pavs[i].m_lajes[v].m_id)) m_level_by_id.Add(rstdat_valdevik.m_pavs[i].m_lajes[v].m_id, rstdat_valdevik.m_pavs[i].m_nompav);
						}
					}
				}
				//============= Loop para verificar exclusões =======================================
				for (int i = 0; i < rstdat_rst.m_pavs.Count; i++)
				{
					pavenctrado = false;
					// This second pass runs the other way: each Revit pavement is searched for in
					// VALDEVIK by case-insensitive name to find removals.
					RSTPav pvr1 = rstdat_rst.m_pavs[i];
					for (int j = 0; j < rstdat_valdevik.m_pavs.Count; j++)
					{
						RSTPav pavtqs = rstdat_valdevik.m_pavs[j];
						if (pavtqs.m_nompav.ToUpper() != pvr1.m_nompav.ToUpper()) continue;
						// Verifica existencia das vigas
						if (pvr1.m_vigas.Count != 0)
						{
							// A Revit beam whose id is absent from the VALDEVIK pavement of the
							// same name is queued for deletion.
							for (int k = 0; k < pvr1.m_vigas.Count; k++)
							{
								vigaencontrada = false;
								for (int m = 0; m < pavtqs.m_vigas.Count; m++)
								{
									if (pavtqs.m_vigas[m].m_id == pvr1.m_vigas[k].m_id)
									{
										vigaencontrada = true;
										break;
									}
								}
								if (vigaencontrada != true)
								{
									m_vigas_excluir.Add(pvr1.m_vigas[k]);
									if (!m_level_by_id.ContainsKey(pvr1.m_vigas[k].m_id)) m_level_by_id.Add(pvr1.m_vigas[k].m_id, pvr1.m_nompav);
								}
							}
						}

						// Verifica existencia das lajes.
						if (pvr1.m_lajes.Count != 0)
						{
							// A Revit slab whose id is absent from the VALDEVIK pavement of the
							// same name is queued for deletion.
							for (int t = 0; t < pvr1.m_lajes.Count; t++)
							{
								lajeencontrada = false;
								for (int m = 0; m < pavtqs.m_lajes.Count; m++)
								{
									if (pavtqs.m_lajes[m].m_id == pvr1.m_lajes[t].m_id)
									{
										lajeencontrada = true;
										break;
									}
								}
								if (lajeencontrada != true)
								{
									m_lajes_excluir.Add(pvr1.m_lajes[t]);
									if (!m_level_by_id.ContainsKey(pvr1.m_lajes[t].m_id)) m_level_by_id.Add(pvr1.m_lajes[t].m_id, pvr1.m_nompav);
								}
							}
						}
						pavenctrado = true;
						break;
					}
					if (pavenctrado != true)
					{
						// The level itself is removed later only if its name differs from the
						// active view's name.
						m_pavimentos_excluir.Add(rstdat_rst.m_pavs[i]);
						if (!m_level_by_id.ContainsKey(rstdat_rst.m_pavs[i].m_id)) m_level_by_id.Add(rstdat_rst.m_pavs[i].m_id, rstdat_rst.m_pavs[i].m_nompav);
						// Os elementos existentes dentro do pavimento que não existe mais também vão ser excluídos.
						for (int k = 0; k < rstdat_rst.m_pavs[i].m_vigas.Count; k++)
						{
							m_vigas_excluir.Add(rstdat_rst.m_pavs[i].m_vigas[k]);
							if (!m_level_by_id.ContainsKey(rstdat_rst.m_pavs[i].m_vigas[k].m_id)) m_level_by_id.Add(rstdat_rst.m_pavs[i].m_vigas[k].m_id, rstdat_rst.m_pavs[i].m_nompav);
						}
						for (int t = 0; t < rstdat_rst.m_pavs[i].m_lajes.Count; t++)
						{
							RSTLaje lj2 = rstdat_rst.m_pavs[i].m_lajes[t];
							m_lajes_excluir.Add(lj2);
							if (!m_level_by_id.ContainsKey(rstdat_rst.m_pavs[i].m_lajes[t].m_id)) m_level_by_id.Add(rstdat_rst.m_pavs[i].m_lajes[t].m_id, rstdat_rst.m_pavs[i].m_nompav);
						}
					}
				}
				// Columns and foundations are compared across the whole model by id, not per
				// pavement.
				VerAltInsPil(rstdat_rst, rstdat_valdevik);
				VerExcluirPil(rstdat_rst, rstdat_valdevik);
				//======================= Fundações: Loop para verificar inclusão e alterações ==========================
				Boolean fundacenctrada = false;
				for (int i = 0; i < rstdat_valdevik.m_fundacs.Count; i++)
				{
					fundacenctrada = false;
					for (int j = 0; j < rstdat_rst.m_fundacs.Count; j++)
					{
						if (rstdat_rst.m_fundacs[j].m_id == rstdat_valdevik.m_fundacs[i].m_id)
						{
							fundacenctrada = true;
							RSTFund rstfnd = rstdat_valdevik.m_fundacs[i];
							RSTFund rstfndrst = rstdat_rst.m_fundacs[j];
							// A differing width, height, offset, angle, length or insertion point
							// puts the foundation in the alter list. A match with no difference
							// stays out of every list.
							if (GeomCS.CGeom.Geocomparavalor(rstfnd.m_alarg, rstfndrst.m_alarg) == 0 ||
								GeomCS.CGeom.Geocomparavalor(rstfnd.m_altur, rstfndrst.m_altur) == 0 ||
								GeomCS.CGeom.Geocomparavalor(rstfnd.m_dfs, rstfndrst.m_dfs) == 0 ||
								GeomCS.CGeom.Geocomparavalor(rstfnd.m_ang, rstfndrst.m_ang) == 0 ||
								GeomCS.CGeom.Geocomparavalor(rstfnd.m_compr, rstfndrst.m_compr) == 0 ||
								(GeomCS.CGeom.Geocomparacoord3(rstfnd.m_ptins.m_x, rstfnd.m_ptins.m_y, rstfnd.m_ptins.m_z, rstfndrst.m_ptins.m_x, rstfndrst.m_ptins.m_y, rstfndrst.m_ptins.m_z) == 0))
							{
								m_fundacoes_alterar.Add(rstfnd);
							}
							break;
						}
					}
					if (fundacenctrada != true)
					{
						// Criar a fundação
						RSTFund rstfnd = rstdat_valdevik.m_fundacs[i];
						m_fundacoes_criar.Add(rstfnd);
					}
				}

				//============= Fundações: Loop para verificar exclusões =======================================
				for (int i = 0; i < rstdat_rst.m_fundacs.Count; i++)
				{
					// Foundations in the Revit data with no id match in VALDEVIK are queued for
					// deletion.
					fundacenctrada = false;
					for (int j = 0; j < rstdat_valdevik.m_fundacs.Count; j++)
					{
						if (rstdat_valdevik.m_fundacs[j].m_id == rstdat_rst.m_fundacs[i].m_id)
						{
							fundacenctrada = true;
							break;
						}
					}
					if (fundacenctrada != true)
					{
						// Excluir a fundação
						RSTFund rstfnd = rstdat_rst.m_fundacs[i];
						m_fundacoes_excluir.Add(rstfnd);
					}
				}
				//***** Selecionar os elementos que serão atualizados ************
				if (atiposelecao == 0)
				{
					// Selection type 0 applies the changes to the document. Type 1 selects the
					// elements to be altered and type 2 those to be deleted, leaving the model as
					// it is; any other value selects nothing.
					Atualizarelementos(rstdat_rst, rstdat_valdevik, textbox, prg);
				}
				else
				{
					ShowSelectElem(atiposelecao);
				}
				// The list views are filled from the same lists afterwards, whichever path was
				// taken.
				DadosdeInformacao(lvAlteracao, lvExclusao, lvInsercao, tabControl);
			}
			catch (Exception erro)
			{
				MessageBox.Show("Importar:" + erro.Message);
			}
		}
		/// <summary>
		/// Adds one row per queued change to the insert, alter and delete list views. Each row is
		/// keyed by the VALDEVIK id and shows a type label and a short size summary: elevation for
		/// pavements, width x length x height for foundations, lower-&gt;upper pavement for
		/// columns, b x h for beams and thickness for slabs.
		/// </summary>
		public void DadosdeInformacao(
			ListView lvAlteracao,   // Lista com os elementos alterados
			ListView lvExclusao,	// Lista com os elementos excluídos
			ListView lvInsercao,	// Lista com os elementos inseridos
			TabControl tabControl)	// Tab Control da Tela de Apresentação
		{

			//* Pavimentos

			foreach (RSTPav inspav in m_pavimentos_criar)
			{
				// Rows accumulate across calls, because the list views are not cleared here.
				ListViewItem item = lvInsercao.Items.Add(inspav.m_id.ToString());
				item.SubItems.Add(string.Format("Nível [{0}] ", inspav.m_nompav));
				item.SubItems.Add(string.Format("[{0}] ", inspav.m_cota));
			}
			foreach (RSTPav alpav in m_pavimentos_alterar)
			{
				ListViewItem item = lvAlteracao.Items.Add(alpav.m_id.ToString());
				item.SubItems.Add(string.Format("Nível [{0}] ", alpav.m_nompav));
				item.SubItems.Add(string.Format("[{0}] ", alpav.m_cota));
			}
			foreach (RSTPav expav in m_pavimentos_excluir)
			{
				ListViewItem item = lvExclusao.Items.Add(expav.m_id.ToString());
				item.SubItems.Add(string.Format("Nível [{0}] ", expav.m_nompav));
				item.SubItems.Add(string.Format("[{0}] ", expav.m_cota));
			}
			//* Fundações
			foreach (RSTFund rstfnd in m_fundacoes_criar)
			{
				ListViewItem item = lvInsercao.Items.Add(rstfnd.m_id.ToString());
				item.SubItems.Add(string.Format("Fundação [{0}] ", rstfnd.m_titulo));
				item.SubItems.Add(string.Format("[{0}x{1}x{2}] ", rstfnd.m_alarg, rstfnd.m_compr, rstfnd.m_altur));
			}
			foreach (RSTFund rstfnd in m_fundacoes_alterar)
			{
				ListViewItem item = lvAlteracao.Items.Add(rstfnd.m_id.ToString());
				item.SubItems.Add(string.Format("Fundação [{0}] ", rstfnd.m_titulo));
				item.SubItems.Add(string.Format("[{0}x{1}x{2}] ", rstfnd.m_alarg, rstfnd.m_compr, rstfnd.m_altur));
			}
			foreach (RSTFund rstfnd in m_fundacoes_excluir)
			{
				ListViewItem item = lvExclusao.Items.Add(rstfnd.m_id.ToString());
				item.SubItems.Add(string.Format("Fundação [{0}] ", rstfnd.m_titulo));
				item.SubItems.Add(string.Format("[{0}x{1}x{2}] ", rstfnd.m_alarg, rstfnd.m_compr, rstfnd.m_altur));
			}
			//* Pilares

			foreach (RSTPilar rpi in m_pilares_criar)
			{
				ListViewItem item = lvInsercao.Items.Add(rpi.m_id.ToString());
				item.SubItems.Add(string.Format("Pilar [{0}] ", rpi.m_titulo));
				item.SubItems.Add(string.Format("[{0}->{1}] ", rpi.m_pavinf, rpi.m_pavsup));
			}
			foreach (RSTPilar rpi in m_pilares_alterar)
			{
				ListViewItem item = lvAlteracao.Items.Add(rpi.m_id.ToString());
				item.SubItems.Add(string.Format("Pilar [{0}] ", rpi.m_titulo));
				item.SubItems.Add(string.Format("[{0}->{1}] ", rpi.m_pavinf, rpi.m_pavsup));
			}
			foreach (RSTPilar rpi in m_pilares_excluir)
			{
				ListViewItem item = lvExclusao.Items.Add(rpi.m_id.ToString());
				item.SubItems.Add(string.Format("Pilar [{0}] ", rpi.m_titulo));
				item.SubItems.Add(string.Format("[{0}->{1}] ", rpi.m_pavinf, rpi.m_pavsup));
			}
			//* Vigas

			foreach (RSTViga insviga in m_vigas_criar)
			{
				ListViewItem item = lvInsercao.Items.Add(insviga.m_id.ToString());
				item.SubItems.Add(string.Format("Viga [{0}] ", insviga.m_titulo));
				item.SubItems.Add(string.Format("[{0}x{1}] ", insviga.m_b, insviga.m_h));
			}
			foreach (RSTViga alviga in m_vigas_alterar)
			{
				ListViewItem item = lvAlteracao.Items.Add(alviga.m_id.ToString());
				item.SubItems.Add(string.Format("Viga [{0}] ", alviga.m_titulo));
				item.SubItems.Add(string.Format("[{0}x{1}] ", alviga.m_b, alviga.m_h));
			}
			foreach (RSTViga exviga in m_vigas_excluir)
			{
				ListViewItem item = lvExclusao.Items.Add(exviga.m_id.ToString());
				item.SubItems.Add(string.Format("Viga [{0}] ", exviga.m_titulo));
				item.SubItems.Add(string.Format("[{0}x{1}] ", exviga.m_b, exviga.m_h));
			}
			//*Lajes
			foreach (RSTLaje inslaje in m_lajes_criar)
			{
				ListViewItem item = lvInsercao.Items.Add(inslaje.m_id.ToString());
				item.SubItems.Add(string.Format("Laje [{0}] ", inslaje.m_titulo));
				item.SubItems.Add(string.Format("H = [{0}] ", inslaje.m_h));
			}
			foreach (RSTLaje allaje in m_lajes_alterar)
			{
				ListViewItem item = lvAlteracao.Items.Add(allaje.m_id.ToString());
				item.SubItems.Add(string.Format("Laje [{0}] ", allaje.m_titulo));
				item.SubItems.Add(string.Format("H = [{0}] ", allaje.m_h));
			}
			foreach (RSTLaje exlaje in m_lajes_excluir)
			{
				ListViewItem item = lvExclusao.Items.Add(exlaje.m_id.ToString());
				item.SubItems.Add(string.Format("Laje [{0}] ", exlaje.m_titulo));
				item.SubItems.Add(string.Format("H = [{0}] ", exlaje.m_h));
			}
		}
		//************ Atualizarelementos *************
		// Atualiza no Modelador os elementos identificados na comparação
		//**********************************************
		public void Atualizarelementos(
			RSTDat rstdat_rst,
			RSTDat rstdat_valdevik,
			TextBox textbox,
			System.Windows.Forms.ProgressBar prg)
		{
			// The progress bar's range is the total count of queued changes plus 8, since 10 is
			// added and 2 taken off. Example: 5 queued changes give Maximum 13.
			int itemselect = m_pavimentos_alterar.Count +
				m_pavimentos_excluir.Count +
				m_pavimentos_criar.Count +
				m_vigas_alterar.Count +
				m_vigas_excluir.Count +
				m_vigas_criar.Count +
				m_pilares_alterar.Count +
				m_pilares_excluir.Count +
				m_pilares_criar.Count +
				m_lajes_alterar.Count +
				m_lajes_excluir.Count +
				m_lajes_criar.Count +
				m_fundacoes_alterar.Count +
				m_fundacoes_excluir.Count +
				m_fundacoes_criar.Count +
				m_furos_criar.Count;
			itemselect = itemselect + 10;
			prg.Minimum = 0;
			prg.Maximum = itemselect - 2;
			prg.Step = 1;
			prg.Parent.Update();
			// The order matters. Pavements are created or renamed first, so m_level and
			// m_levelname hold every level that the foundations, columns, beams and slabs look up.
			atualizapavimentos(textbox, prg);
			atualizafundacoes(textbox, prg);
			atualizapilares(textbox, prg);
			atualizavigas(textbox, prg);
			atualizalajes(textbox, prg);
			// The project and client names from VALDEVIK overwrite the Revit project information
			// last.
			atualizainfoprojetos(rstdat_valdevik.m_dadproj.m_titproj, rstdat_valdevik.m_dadproj.m_titcli);

		}
		/// <summary>
		/// Deletes the Revit element mapped to a VALDEVIK id and drops the mapping, so that a
		/// recreated element can be registered under the same id by the ContainsKey-guarded adds
		/// elsewhere. An unmapped id is ignored.
		/// </summary>
		public void DeleteElemIdRevit(int idValdevik)
		{
			if (m_ref_ids.ContainsKey(idValdevik))
			{
				ElementId idrev = m_ref_ids[idValdevik];
				m_revit.ActiveDocument.Delete(ref idrev);
				m_ref_ids.Remove(idValdevik);
			}
		}
		/// <summary>
		/// Prepara os índices das seções existentes de vigas, lajes, pilares e fundações
		/// </summary>
		/// <returns></returns>
		public int PrepararSecoes()
		{
			// The templates are reset here, but the indexes are not cleared; their ContainsKey
			// guards keep the first type seen for each name.
			this.m_beam_temp = null;
			this.m_floor_temp = null;
			this.m_fundac_temp = null;
			ElementIterator ie = m_revit.ActiveDocument.Elements;

			while (ie.MoveNext())
			{
				Element e = ie.Current as Element;
				Autodesk.Revit.Elements.Level l = e.Level;
				Autodesk.Revit.Category cat = e.Category;

				// Floor types have no level. Once m_floor_temp is set this branch is skipped, so
				// later floor types fall through to the family cast and are indexed only by
				// getflooratuais.
				if (cat != null && l == null && this.m_floor_temp == null)
				{
					if (cat.Name == "Floors")
					{
						FloorType ft = e as Autodesk.Revit.Symbols.FloorType;
						if (ft != null)
						{
							if (m_floor_temp == null) m_floor_temp = ft;
							if (!m_seclaj.ContainsKey(ft.Name))
							{
								m_seclaj.Add(ft.Name, ft);
							}
						}
						continue;
					}
				}
				// Beam, column and foundation types are reached through their families.
				Autodesk.Revit.Elements.Family fam = e as Autodesk.Revit.Elements.Family;
				if (fam == null)
					continue;
				foreach (object o in fam.Symbols)
				{
					Autodesk.Revit.Symbols.FamilySymbol fsym = o as Autodesk.Revit.Symbols.FamilySymbol;
					if (fsym == null)
						continue;
					if (fsym.Category == null) continue;
					string ctgnome = fsym.Category.Name;
					if (ctgnome == "Structural Framing")
					{
						if (m_beam_temp == null)
						{
							// The beam template must come from one of the two rectangular families
							// named in RSTViga, while every framing type is still indexed by its
							// name.
							if (fam.Name == RSTViga.PARAMFAMRET || fam.Name == RSTViga.PARAMFAMRET2)
							{
								m_beam_temp = fsym;
							}
						}
						if (!m_secvig.ContainsKey(fsym.Name))
						{
							m_secvig.Add(fsym.Name, fsym);
						}
					}
					else if (ctgnome == SecoesPil.SECPILCAT)
					{

						// Column families are handed to SecoesPil, which keeps its own index of
						// column sections.
						if (m_secoespil.EntrarSecaoPilar(fam)) continue;
					}
					else if (ctgnome == "Structural Foundations")
					{
						if (m_fundac_temp == null)
						{
							if (fam.Name == RSTFund.SECFUNDRST || fam.Name == RSTFund.SECFUNDRST2)
							{
								m_fundac_temp = fsym;
							}
						}
						if (!m_secfundac.ContainsKey(fsym.Name))
						{
							m_secfundac.Add(fsym.Name, fsym);
						}
					}
				}
			}
			// Returns 0 in every case.
			return 0;
		}
		/// <summary>
		/// Para as alterações vai selecionar os elementos a serem alterados
		/// </summary>
		/// <param name="tiposelecao"></param>
		public void ShowSelectElem(int tiposelecao)
		{
			// Mode 1 adds the elements to be altered to the Revit selection, and mode 2 those to
			// be deleted. Every id must already be in m_ref_ids, which SetIDSpecif fills during
			// extraction, or the dictionary lookup throws.
			if (tiposelecao == 1)
			{
				//************* Adiciona fundações
				foreach (RSTFund rstfnd in m_fundacoes_alterar)
				{
					ElementId elemId = m_ref_ids[rstfnd.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}
				//************* Adiciona pilares
				foreach (RSTPilar rpi in m_pilares_alterar)
				{
					ElementId elemId = m_ref_ids[rpi.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}
				//************* Adiciona vigas
				foreach (RSTViga rstviga in m_vigas_alterar)
				{
					ElementId elemId = m_ref_ids[rstviga.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}
				//*********** Adiciona as lajes
				foreach (RSTLaje rstlaje in m_lajes_alterar)
				{
					ElementId elemId = m_ref_ids[rstlaje.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}

			}
			else if (tiposelecao == 2)
			{
				//************** Adiciona as fundações
				foreach (RSTFund rstfnd in m_fundacoes_excluir)
				{
					ElementId elemId = m_ref_ids[rstfnd.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}
				//************** Adiciona os pilares
				foreach (RSTPilar rpi in m_pilares_excluir)
				{
					ElementId elemId = m_ref_ids[rpi.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}
				//************** Adiciona as vigas
				foreach (RSTViga rstviga in m_vigas_excluir)
				{
					ElementId elemId = m_ref_ids[rstviga.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}
				//*********** Adiciona as lajes
				foreach (RSTLaje rstlaje in m_lajes_excluir)
				{
					ElementId elemId = m_ref_ids[rstlaje.m_id];
					m_revit.ActiveDocument.Selection.Elements.Add(m_revit.ActiveDocument.get_Element(ref elemId));
				}

			}
		}
		/// <summary>
		/// Limpa as listas de elementos e os índices de níveis e referências
		/// </summary>
		public void limparlistas()
		{
			// Clears the beam, column, slab and foundation lists, the reference and level maps,
			// and the templates. The pavement lists, m_furos_criar, m_level_by_id, m_idsvigas and
			// the section indexes keep their contents.
			this.m_vigas_criar.Clear();
			this.m_vigas_alterar.Clear();
			this.m_vigas_excluir.Clear();
			this.m_pilares_criar.Clear();
			this.m_pilares_alterar.Clear();
			this.m_pilares_excluir.Clear();
			this.m_lajes_criar.Clear();
			this.m_lajes_alterar.Clear();
			this.m_lajes_excluir.Clear();
			this.m_fundacoes_criar.Clear();
			this.m_fundacoes_alterar.Clear();
			this.m_fundacoes_excluir.Clear();
			this.m_ref_ids.Clear();
			this.m_level.Clear();
			this.m_levelname.Clear();
			m_beam_temp = null;
			m_floor_temp = null;
			m_fundac_temp = null;
		}
		//*************** GetNumOperProgressExport *************
		// Faz uma passada em todo o projeto para identificar o número de operações envolvidas
		//******************************************************
		public int GetNumOperProgressExport()
		{
			// Counts the steps that ExtrairElementos may report, so a caller can size a progress
			// bar. The first pass counts one step per level; the second counts one per opening,
			// floor, and structural beam, column or footing.
			int resp = 0;
			Autodesk.Revit.Geometry.Options revopt = m_revit.Create.NewGeometryOptions();
			revopt.ComputeReferences = true;
			ElementIterator it = m_revit.ActiveDocument.Elements;
			it.Reset();
			while (it.MoveNext())
			{
				Element elem = it.Current as Element;
				if (elem == null)
				{
					continue;
				}
				Autodesk.Revit.Elements.Level level = elem as Autodesk.Revit.Elements.Level;
				if (level != null)
				{
					resp++;
					continue;
				}
			}
			// Also fills m_slopearrow as a side effect. ExtrairElementos does not fill that list
			// itself, so slope data for slabs depends on this having run first.
			ExtrairSlopeArrow();
			it = m_revit.ActiveDocument.Elements;
			it.Reset();
			while (it.MoveNext())
			{
				Element elem = it.Current as Element;
				if (elem == null)
				{
					continue;
				}
				Opening opening = elem as Opening;
				if (opening != null)
				{
					resp++;
					continue;
				}
				// Project information symbols, families and floor types are skipped without being
				// counted.
				string strproject = "Project Information";
				Autodesk.Revit.Symbol sym = elem as Autodesk.Revit.Symbol;
				if (sym != null)
				{
					if (sym.Category != null)
					{
						if (sym.Category.Name == strproject)
						{
							continue;
						}
					}
				}
				Autodesk.Revit.Elements.Family fm = elem as Autodesk.Revit.Elements.Family;
				if (fm != null)
				{
					continue;
				}
				Autodesk.Revit.Elements.Floor floor = elem as Autodesk.Revit.Elements.Floor;
				if (floor != null)
				{
					resp++;
					continue;
				}
				Autodesk.Revit.Symbols.FloorType floortype = elem as Autodesk.Revit.Symbols.FloorType;
				if (floortype != null)
				{
					continue;
				}
				FamilyInstance finst = elem as FamilyInstance;
				if (finst != null)
				{
					if (finst.StructuralType != Autodesk.Revit.Structural.Enums.StructuralType.NonStructural)
					{
						if (finst.StructuralType == Autodesk.Revit.Structural.Enums.StructuralType.Beam)
						{
							resp++;
						}
						else if (finst.StructuralType == Autodesk.Revit.Structural.Enums.StructuralType.Column)
						{
							resp++;
						}
						else if (finst.StructuralType == Autodesk.Revit.Structural.Enums.StructuralType.Footing)
						{
							resp++;
						}
					}
				}
			}
			return resp;
		}

		/// <summary>
		/// Faz a extração dos dados do projeto para a classe rst
		/// </summary>
		/// <param name="rstdat"></param>
		public void ExtrairElementos(RSTDat rstdat, TextBox textbox, System.Windows.Forms.ProgressBar prg, Boolean pgrs)
		{
			// Faz a alteração dos parametros.
			SetNewParameterToElements();
			// The shared parameters are bound first so that SetIDSpecif finds UNIQUEIDTQS on each
			// element, and then the target is emptied so extraction starts from nothing.
			rstdat.Limpar();
			// Faz a identificação e inserção caso haja repetição por exportação anterior
			LimparIdsRepetidos();
			// Indice para acesso as vigas
			this.m_idsvigas.Clear();
			// Indice para acesso aos id's de furo
			this.m_idsfuros.Clear();

			Autodesk.Revit.Geometry.Options revopt = m_revit.Create.NewGeometryOptions();
			revopt.ComputeReferences = true;
			// Adiciona informações do Projeto.
			Autodesk.Revit.Elements.ProjectInfo prj = m_revit.ActiveDocument.ProjectInformation;
			// Project and client names go first into rstdat.m_dadproj.
			AdicionarInfoProj(rstdat, prj);
			ElementIterator it = m_revit.ActiveDocument.Elements;
			it.Reset();
			// Permitir indexar os pavimentos a partir do id
			m_mapapav.Clear();
			while (it.MoveNext())
			{
				Element elem = it.Current as Element;
				if (elem == null)
				{
					continue;
				}
				// The first pass handles only levels. This makes m_mapapav, m_level and
				// m_levelname complete before any beam, slab, column or foundation looks up its
				// level in the second pass.
				Autodesk.Revit.Elements.Level level = elem as Autodesk.Revit.Elements.Level;
				if (level != null)
				{
					AdicionarPavimentos(rstdat, level);
					int gid = level.Id.Value;
					this.m_level.Add(gid, level);
					// Level names and ids must be unique here, because a repeated key makes
					// Dictionary Add throw.
					m_levelname.Add(level.Name, gid);
					if (pgrs)
					{
						// Faz o controle dos elementos que estão sendo exportados
						textbox.AppendText(DateTime.Now.ToString() + " - Extraindo pavimento  : " + gid.ToString() + "\r\n");
						textbox.Update();
						prg.PerformStep();
						prg.Update();
					}
					continue;
				}
			}
			it = m_revit.ActiveDocument.Elements;
			it.Reset();
			while (it.MoveNext())
			{
				Element elem = it.Current as Element;
				if (elem == null)
				{
					continue;
				}
				// The second pass dispatches each element by its runtime type; the first matching
				// cast wins, and continue skips the remaining checks.
				ImprimirInfoElem(elem);
				// Adicionar Furo.
				Opening opening = elem as Opening;
				if (opening != null)
				{
					// Faz a extração dos furos que ocorrem na viga
					if (opening.Host.Category.Name != "Structural Framing")
					{
						continue;
					}
					// Only openings hosted by structural framing become beam holes; all others are
					// skipped.
					AdicionarFuros(rstdat, opening);
					if (pgrs)
					{
						textbox.AppendText(DateTime.Now.ToString() + " - Extraindo furo  : " + opening.Id.Value.ToString() + "\r\n");
						textbox.Update();
						prg.PerformStep();
						prg.Update();
					}
					continue;
				}
				// Adicionar Família.
				Autodesk.Revit.Elements.Family fm = elem as Autodesk.Revit.Elements.Family;
				if (fm != null)
				{
					// Families are recorded into m_familias but add nothing to rstdat.
					AdicionarFamilias(fm);
					continue;
				}
				Autodesk.Revit.Elements.Floor floor = elem as Autodesk.Revit.Elements.Floor;
				if (floor != null)
				{
					// Adicionar Laje.
					AdicionarLajes(rstdat, floor);
					if (pgrs)
					{
						textbox.AppendText(DateTime.Now.ToString() + " - Extraindo laje  : " + floor.Id.Value.ToString() + "\r\n");
						textbox.Update();
						prg.PerformStep();
						prg.Update();
					}
					continue;
				}
				Autodesk.Revit.Symbols.FloorType floortype = elem as Autodesk.Revit.Symbols.FloorType;
				if (floortype != null)
				{
					// Adicionar Tipo Laje.
					AdicionarTipoLaje(floortype);
					continue;
				}
				FamilyInstance finst = elem as FamilyInstance;
				if (finst != null)
				{
					// Non-structural instances are ignored; among structural ones only beams,
					// columns and footings are extracted.
					if (finst.StructuralType != Autodesk.Revit.Structural.Enums.StructuralType.NonStructural)
					{
						// Adicionar Viga.
						if (finst.StructuralType == Autodesk.Revit.Structural.Enums.StructuralType.Beam)
						{
							AdicionarVigas(rstdat, finst);
							if (pgrs)
							{
								textbox.AppendText(DateTime.Now.ToString() + " - Extraindo viga  : " + finst.Id.Value.ToString() + "\r\n");
								textbox.Update();
								prg.PerformStep();
								prg.Update();
							}

						}
						// Adicionar Pilar.
						else if (finst.StructuralType == Autodesk.Revit.Structural.Enums.StructuralType.Column)
						{
							AdicionarPilares(rstdat, finst);
							if (pgrs)
							{
								textbox.AppendText(DateTime.Now.ToString() + " - Extraindo pilar  : " + finst.Id.Value.ToString() + "\r\n");
								textbox.Update();
								prg.PerformStep();
								prg.Update();
							}
						}
						// Adicionar Fundação.
						else if (finst.StructuralType == Autodesk.Revit.Structural.Enums.StructuralType.Footing)
						{
							AdicionarFundac(rstdat, finst);
							if (pgrs)
							{
								textbox.AppendText(DateTime.Now.ToString() + " - Extraindo fundação  : " + finst.Id.Value.ToString() + "\r\n");
								textbox.Update();
								prg.PerformStep();
								prg.Update();
							}
						}
					}
				}
			}

			// With tracing on, the whole extracted data set is dumped.
			if (this.m_teste) rstdat.Imprimir();
		}
		public void AdicionarFamilias(Autodesk.Revit.Elements.Family fm)
		{
			// Each family symbol is stored in m_familias and traced; entries that are not family
			// symbols are skipped.
			ImprimirFamilia(fm);

			foreach (Object o in fm.Symbols)
			{
				Autodesk.Revit.Symbols.FamilySymbol fs = o as Autodesk.Revit.Symbols.FamilySymbol;

				if (fs == null)
				{
					continue;
				}
				m_familias.AdicionarFamilySymbol(fs);
				ImprimirFamilySymbol(fs);
				ImprimirGeometria(fs);
				ImprimirParametros(fs.Parameters);
			}
		}
		public void AdicionarPavimentos(RSTDat rstdat, Autodesk.Revit.Elements.Level level)
		{
			// SetIDSpecif returns the element's VALDEVIK id, assigning the Revit id when none is
			// stored yet.
			RSTPav rstpav = new RSTPav(SetIDSpecif(level));
			rstpav.m_nompav = level.Name;
			rstpav.m_cota = UTILREV.UtilRev.GeoPCM(level.Elevation);
			List<RSTPav> lstpavs = rstdat.PegarListPavs();
			lstpavs.Add(rstpav);
			ImprimirPavimento(level);
			// m_mapapav is keyed by the Revit level id, which is what beams, columns, slabs and
			// foundations read from their level parameters or level.
			m_mapapav[level.Id.Value] = rstpav;
		}
		public void AdicionarVigas(RSTDat rstdat, FamilyInstance inst)
		{
			// Imprimir estas informações seria importante para fazer comparação e teste
			// de exportação a partir de um Template para outro.
			ImprimirInstance(m_revit, "Viga", inst);
			// The location curve gives the beam's axis points; a beam with no curve or with fewer
			// than 2 points is skipped.
			XYZArray xyzarr = UTILREV.UtilRev.PegarLocationCurve(inst.Location);
			if (xyzarr == null)
			{
				return;
			}
			if (xyzarr.Size < 2)
			{
				return;
			}
			RSTLisCoord rstliscoord = new RSTLisCoord();
			foreach (XYZ xyz in xyzarr)
			{
				RSTCoord rcoord = new RSTCoord(UTILREV.UtilRev.GeoPCM(xyz.X), UTILREV.UtilRev.GeoPCM(xyz.Y), UTILREV.UtilRev.GeoPCM(xyz.Z));
				rstliscoord.m_coords.Add(rcoord);
			}
			// Coleta informações da família
			Autodesk.Revit.Symbols.FamilySymbol fs = inst.Symbol;
			Autodesk.Revit.Elements.Family fm = fs.Family;
			if (fs == null || fm == null)
			{
				MessageBox.Show("Viga sem família definida");
				return;
			}
			// Pega os parâmetros totais da forma.
			int idLevel = UTILREV.UtilRev.PegarParamInt(inst.Parameters, RSTViga.PARAMLEV);
			// Start and end offsets are stored with the opposite sign of the Revit parameters.
			double dfsini = -UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(inst.Parameters, RSTViga.PARAMDFSINI));
			double dfsfin = -UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(inst.Parameters, RSTViga.PARAMDFSFIN));
			int aligncur = UTILREV.UtilRev.PegarParamInt(inst.Parameters, RSTViga.PARAMZJUSTF);
			double bsec = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(fs.Parameters, RSTViga.PARAMB));
			double hsec = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(fs.Parameters, RSTViga.PARAMH));
			// The justification code adjusts both offsets: code 1 subtracts half the height, code
			// 2 the whole height, and code 3 the z offset parameter, while any other code leaves
			// them unchanged. Example: a 0 offset with code 1 and h 50 gives -25.
			if (aligncur == 1)
			{
				dfsini = dfsini - hsec * 0.5;
				dfsfin = dfsfin - hsec * 0.5;
			}
			else if (aligncur == 2)
			{
				dfsini = dfsini - hsec;
				dfsfin = dfsfin - hsec;
			}
			else if (aligncur == 3)
			{
				double zoffset = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(inst.Parameters, RSTViga.PARAMZOFFST));
				dfsini = dfsini - zoffset;
				dfsfin = dfsfin - zoffset;
			}
			// Extrai a listagem dos vértices da seção das vigas retangulares
			RSTLisCoord rlc = new RSTLisCoord();
			List<RSTCoord> lstcoord = rlc.PegarCoords();
			// Cria seção para viga típica retangular
			if (fm.Name == RSTViga.PARAMFAMRET && bsec != 0 && hsec != 0)
			{
				// Only the first rectangular family with nonzero b and h uses its real profile,
				// with the start point of each profile line becoming one section vertex.
				List<Line> linelist = UTILREV.UtilRev.PegarPerfilInst(m_revit, inst);
				if (linelist != null)
				{
					int nels = linelist.Count;
					for (int i = 0; i < nels; i++)
					{
						Line linha = linelist[i];
						XYZ pt3d = linha.get_EndPoint(0);
						lstcoord.Add(new RSTCoord(
							UTILREV.UtilRev.GeoPCM(pt3d.X),
							UTILREV.UtilRev.GeoPCM(pt3d.Y),
							UTILREV.UtilRev.GeoPCM(pt3d.Z)));

					}
				}
			}
			// With fewer than 3 vertices, the section is built as a centred b x h rectangle; if
			// both b and h are zero, the beam is dropped after a message.
			if (lstcoord.Count < 3)
			{
				if (bsec == 0 && hsec == 0)
				{
					MessageBox.Show("Seção indefinida de viga");
					return;
				}
				MontarSecRetangVig(bsec, hsec, lstcoord);
			}
			RSTViga rstviga = new RSTViga(SetIDSpecif(inst));
			rstviga.m_xy = rstliscoord;
			rstviga.m_secao = rlc;
			rstviga.m_b = bsec;
			rstviga.m_h = hsec;
			rstviga.m_dfsini = dfsini;
			rstviga.m_dfsfin = dfsfin;
			// Only steel beams record a material name.
			if (inst.Material == Autodesk.Revit.Structural.Enums.Material.Steel)
			{
				rstviga.m_maternp = inst.Material.ToString();
			}
			// The pavement is found by the level id read from the beam's level parameter.
			RSTPav rstpav = m_mapapav[idLevel];
			if (rstpav == null) return;
			rstviga.DefFamsym(inst.Name);
			// Adiciona a viga criada ao pavimento e também guarda na coleção de vigas pelo id.
			List<RSTViga> viglst = rstpav.PegarListVigas();
			// Here m_idsvigas is keyed by the beam's Revit id, which AdicionarFuros uses to find a
			// hole's host; during import, importfromtqs keys the same map by VALDEVIK id.
			viglst.Add(rstviga);
			// Insere o id a viga criada para tratamento dos furos.
			m_idsvigas.Add(inst.Id.Value, rstviga);
		}
		public void MontarSecRetangVig(double b, double h, List<RSTCoord> coords)
		{
			// Appends the four corners of a b x h rectangle centred on the origin, clockwise from
			// the top left. Example: b 20 and h 50 give (-10,25), (10,25), (10,-25), (-10,-25).
			double hcoord = .5 * b;
			double vcoord = .5 * h;
			// Ligar no sentido H
			coords.Add(new RSTCoord(-hcoord, vcoord, 0));
			coords.Add(new RSTCoord(hcoord, vcoord, 0));
			// Ligar no sentido V
			coords.Add(new RSTCoord(hcoord, -vcoord, 0));
			coords.Add(new RSTCoord(-hcoord, -vcoord, 0));
		}
		public void AdicionarFuros(RSTDat rstdat, Opening op)
		{
			// The hole takes its VALDEVIK id from the opening element itself.
			RSTFuroVig rstfurovig = new RSTFuroVig(SetIDSpecif(op));
			CurveArray crarr = op.BoundaryCurves;
			int idhost = op.Host.Id.Value;
			// Null when the opening's host beam was not extracted before it, since the element
			// iteration order decides this.
			RSTViga rstviga = m_idsvigas.ContainsKey(idhost) ? m_idsvigas[idhost] : null;
			// Significa que o elemento não é encontrado na  viga
			// ou seja a lista de carregamento está incorreta
			if (rstviga == null) return;
			// Vai verificar se a figura é circular
			// Verificar a obtenção de informações para furo circular
			rstfurovig.m_ifurocirc = 0;
			rstfurovig.m_b = 0;
			rstfurovig.m_h = 0;

			// Any arc in the boundary marks the hole as circular, and its diameter and centre come
			// from the first arc found.
			Arc arc = null;
			foreach (Object co in crarr)
			{
				if (co.GetType() == typeof(Arc))
				{
					arc = (Arc)co;
					if (arc != null) rstfurovig.m_ifurocirc = 1;
					break;
				}
			}


			if (rstfurovig.m_ifurocirc != 0)
			{

				// The diameter is twice the arc radius, and the centre is the arc centre.
				rstfurovig.m_b = 2.0*UTILREV.UtilRev.GeoPCM(arc.Radius);
				XYZ ptcentral = arc.Center;
				rstfurovig.m_xy.m_x = UTILREV.UtilRev.GeoPCM(ptcentral.X);
				rstfurovig.m_xy.m_y = UTILREV.UtilRev.GeoPCM(ptcentral.Y);
				rstfurovig.m_xy.m_z = UTILREV.UtilRev.GeoPCM(ptcentral.Z);
			}
			else
			{
				// For other shapes, each boundary line's start point is projected with Geopro onto
				// the host beam axis through its first two points, and the extremes give the hole
				// size.
				List<Line> liline = UTILREV.UtilRev.PegarListLine(m_revit, crarr);
				if (liline == null) return;
				// Coordenadas da viga correspondente que hospeda o furo
				RSTCoord xyv1 = rstviga.m_xy.m_coords[0];
				RSTCoord xyv2 = rstviga.m_xy.m_coords[1];
				double xcoordMin = 1e99;
				double ycoordMin = 1e99;
				double zcoordMin = 1e99;
				double xcoordMax = -1e99;
				double ycoordMax = -1e99;
				double zcoordMax = -1e99;
				// Identificar a coordenada máxima e mínima
				int ncrvs = liline.Count;
				for (int i = 0; i < ncrvs; i++)
				{
					Line ln = liline[i];
					XYZ ptn = ln.get_EndPoint(0);
					double xcoord = UTILREV.UtilRev.GeoPCM(ptn.X);
					double ycoord = UTILREV.UtilRev.GeoPCM(ptn.Y);
					double zcoord = UTILREV.UtilRev.GeoPCM(ptn.Z);
					double xint;
					double yint;
					CGeom.Geopro(xyv1.m_x, xyv1.m_y, xyv2.m_x, xyv2.m_y, xcoord, ycoord, out xint, out yint);
					xcoordMin = Math.Min(xcoordMin, xint);
					ycoordMin = Math.Min(ycoordMin, yint);
					zcoordMin = Math.Min(zcoordMin, zcoord);
					xcoordMax = Math.Max(xcoordMax, xint);
					ycoordMax = Math.Max(ycoordMax, yint);
					zcoordMax = Math.Max(zcoordMax, zcoord);
				}
				// The width is the distance between the smallest and largest projected x,y, the
				// height is the z range, and the centre is the midpoint of both. Example:
				// projections from (100,0) to (140,0) with z from 10 to 30 give b 40, h 20 and
				// centre (120,0,20).
				rstfurovig.m_b = GeomCS.CGeom.Geodis(xcoordMin, ycoordMin, xcoordMax, ycoordMax);
				rstfurovig.m_h = zcoordMax - zcoordMin;
				rstfurovig.m_xy.m_x = 0.5 * (xcoordMin + xcoordMax);
				rstfurovig.m_xy.m_y = 0.5 * (ycoordMin + ycoordMax);
				rstfurovig.m_xy.m_z = 0.5 * (zcoordMin + zcoordMax);
			}

			// The opening is kept in m_idsfuros so that atualizafurosVigas can delete it before
			// drawing new holes on the same beam.
			rstviga.m_furos.Add(rstfurovig);
			// Criar o relacionamento de acesso ao Furo passado do Revit para o valdevik
			if (!m_idsfuros.Contains(op)) m_idsfuros.Add(op);
		}
		public void AdicionarPilares(RSTDat rstdat, FamilyInstance inst)
		{
			ImprimirInstance(m_revit, "Pilar", inst);

			// Base and top level ids come from the instance parameters; an id missing from
			// m_mapapav leaves that pavement null.
			int levelbase = UTILREV.UtilRev.PegarParamInt(inst.Parameters, RSTPilar.PARAMBASE);
			RSTPav rstpavinf = null;
			if (m_mapapav.ContainsKey(levelbase))
			{
				rstpavinf = m_mapapav[levelbase];
				if (rstpavinf == null) return;
			}
			int leveltopo = UTILREV.UtilRev.PegarParamInt(inst.Parameters, RSTPilar.PARAMTOPO);
			RSTPav rstpavsup = null;
			if (m_mapapav.ContainsKey(leveltopo))
			{
				rstpavsup = m_mapapav[leveltopo];
				if (rstpavsup == null) return;
			}
			XYZ ptins = new XYZ();
			double angincln = 0;
			// A column with no location point is skipped; the rotation read from it is converted
			// from radians to degrees.
			if (!UTILREV.UtilRev.PegarLocationPoint(inst.Location, ref ptins, ref angincln))
			{
				return;
			}
			angincln *= 180 / GeomCS.CGeom.PI;
			// Coordenadas da seção transversal do pilar
			RSTLisCoord rlc = new RSTLisCoord();
			List<RSTCoord> lstcoord = rlc.PegarCoords();

			// The profile lines give the section. When none are found, the column is recorded in
			// m_lista_erros with its converted position and is not extracted.
			List<Line> lines = UTILREV.UtilRev.PegarPerfilInst(m_revit, inst);
			if (lines == null)
			{
				// Pode ter havido problema aqui porque o pilar estava in-place
				UTILREV.UtilRev.GeoConvXYZPCM(ref ptins);
				ClasseErros errpilarinvalid = new ClasseErros(0, string.Format("Pilar com geometria indefinida ou definido \"in-place\" em {0:F2},{1:F2},{2:F2}", ptins.X, ptins.Y, ptins.Z));
				this.m_lista_erros.Add(errpilarinvalid);
			}
			else
			{
				int nels = lines.Count;
				for (int i = 0; i < nels; i++)
				{
					Line linha = lines[i];
					if (linha == null) return;
					XYZ ptorigem = linha.get_EndPoint(0);
					lstcoord.Add(new RSTCoord(
						UTILREV.UtilRev.GeoPCM(ptorigem.X),
						UTILREV.UtilRev.GeoPCM(ptorigem.Y),
						UTILREV.UtilRev.GeoPCM(ptorigem.Z)));
				}
				// Both pavements are needed; otherwise the user is told and the column is dropped.
				if (rstpavsup == null || rstpavinf == null)
				{
					MessageBox.Show(string.Format("Não é possível criar pilar a partir da família [{0}]", inst.Name));
					return;
				}
				int pilarcircular = 0;
				double diampil = 0;
				Autodesk.Revit.Symbols.FamilySymbol sym = inst.Symbol;
				if (sym != null)
				{
					Autodesk.Revit.Elements.Family prevfam = sym.Family;
					if (prevfam != null)
					{
						// Columns of the circular family with a nonzero b parameter are marked
						// circular, with that value as their diameter.
						if (prevfam.Name == SecoesPil.SECPILCIRC)
						{
							diampil = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(sym.Parameters, "b"));
							if (diampil != 0) pilarcircular = 1;
						}
					}
				}
				RSTPilar rstpilar = new RSTPilar(SetIDSpecif(inst));
				rstpilar.m_pavinf = rstpavinf.m_nompav;
				rstpilar.m_pavsup = rstpavsup.m_nompav;
				// Offsets are stored with the opposite sign of the Revit base and top offset
				// parameters.
				rstpilar.m_dfsinf = -UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(inst.Parameters, RSTPilar.PARAMOFFB));
				rstpilar.m_dfssup = -UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(inst.Parameters, RSTPilar.PARAMOFFT));
				rstpilar.m_ptins = new RSTCoord(UTILREV.UtilRev.GeoPCM(ptins.X), UTILREV.UtilRev.GeoPCM(ptins.Y), UTILREV.UtilRev.GeoPCM(ptins.Z));
				rstpilar.m_ang = angincln;
				rstpilar.m_secao = rlc;
				rstpilar.m_icircular = pilarcircular;
				rstpilar.m_diam = diampil;
				rstpilar.DefFamsym(inst.Name);
				if (inst.Material == Autodesk.Revit.Structural.Enums.Material.Steel)
				{
					rstpilar.m_maternp = inst.Material.ToString();
				}
				
				List<RSTPilar> pilarlst = rstdat.PegarListPilares();
				pilarlst.Add(rstpilar);
			}
		}
		public void AdicionarTipoLaje(Autodesk.Revit.Symbols.FloorType tipolaje)
		{
			// Only traces the floor type and its parameters; nothing is added to rstdat.
			ImprimirTipoLaje(tipolaje);
			ImprimirParametros(tipolaje.Parameters);
		}
		public void AdicionarLajes(RSTDat rstdat, Autodesk.Revit.Elements.Floor floor)
		{
			ImprimirLaje(floor);
			ImprimirGeometria(floor);
			ImprimirParametros(floor.Parameters);
			// The contour comes back as a list of lines, and a floor with no lines is skipped.
			List<Line> linelist = UTILREV.UtilRev.PegarContornoLaje(m_revit, floor);
			if (linelist == null)
			{
				return;
			}
			int numlin = linelist.Count;
			Boolean primeirolinha = true;
			XYZ ptinicial = new XYZ();
			List<RSTCoord> xyzcoords = null;
			RSTLisCoord arrcoords = null;
			List<RSTLisCoord> arrlstrstcoords = new List<RSTLisCoord>();

			// The lines are split into closed loops. A loop starts at the first line after a
			// closure and ends when a line's end point lies within 0.0001 of that loop's start on
			// every axis. Example: 4 outer lines followed by 4 hole lines give two loops, with the
			// outer boundary first.
			for (int i = 0; i < numlin; i++)
			{
				Autodesk.Revit.Geometry.Line line = linelist[i];
				XYZ ptorigem = line.get_EndPoint(0);
				if (primeirolinha)
				{
					arrcoords = new RSTLisCoord();
					xyzcoords = arrcoords.PegarCoords();
					ptinicial = ptorigem;
					primeirolinha = false;
				}
				xyzcoords.Add(new RSTCoord(
					UTILREV.UtilRev.GeoPCM(ptorigem.X),
					UTILREV.UtilRev.GeoPCM(ptorigem.Y),
					UTILREV.UtilRev.GeoPCM(ptorigem.Z)));
				XYZ ptdestino = line.get_EndPoint(1);
				// Se a distancia entre os dois pontos 
				if (Math.Abs(ptdestino.X - ptinicial.X) < 0.0001 && Math.Abs(ptdestino.Y - ptinicial.Y) < 0.0001 && Math.Abs(ptdestino.Z - ptinicial.Z) < 0.0001)
				{
					arrlstrstcoords.Add(arrcoords);
					primeirolinha = true;
				}

			}
			// The pavement is found by the Revit id of the floor's level.
			RSTPav rstpav = m_mapapav[floor.Level.Id.Value];
			if (rstpav == null) return;
			RSTLaje rstlaje = new RSTLaje(SetIDSpecif(floor));
			rstlaje.m_ctrnos = arrlstrstcoords;
			rstlaje.m_h = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(floor.Parameters, RSTLaje.PARAMHLAJ));
			rstlaje.m_dfs = -UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(floor.Parameters, RSTLaje.PARAMDFSJ));
			rstlaje.DefFamsym(floor.Name);
			// The slab's height for slope matching is the pavement elevation minus its offset, and
			// it is compared against the start heights of the slope arrows.
			BuscarHostSlopeArrow(ref rstlaje, rstpav.m_cota - rstlaje.m_dfs);
			// Adiciona a laje criada ao pavimento.
			List<RSTLaje> lajelst = rstpav.PegarListLajes();
			lajelst.Add(rstlaje);
		}

		/// <summary>
		/// Este colecionador guarda as "SlopeArrow"
		/// </summary>
		public void ExtrairSlopeArrow()
		{
			// Collects model lines named Slope Arrow into m_slopearrow; each call appends to the
			// list without clearing it.
			ElementIterator it = m_revit.ActiveDocument.Elements;
			it.Reset();
			while (it.MoveNext())
			{
				Autodesk.Revit.Elements.ModelLine mline = it.Current as Autodesk.Revit.Elements.ModelLine;
				if (mline == null)
				{
					continue;
				}
				if (mline.Name != "Slope Arrow")
				{
					continue;
				}
				this.m_slopearrow.Add(mline);
			}
		}
		/// <summary>
		/// Faz a busca das informações do host para incluir a inclinação
		/// </summary>
		/// <param name="laje"></param>
		/// <param name="cotaz"></param>
		public void BuscarHostSlopeArrow(ref RSTLaje laje, double cotaz)
		{
			// Takes the first slope arrow whose start lies within .01 of cotaz in z and whose
			// midpoint falls inside the slab's outer contour, and copies its ends and angle into
			// the slab.
			foreach (ModelLine slarrow in this.m_slopearrow)
			{
				XYZArray arrxyz = slarrow.GeometryCurve.Tessellate();
				XYZ xyzfrom = new XYZ(arrxyz[0]);
				UtilRev.GeoConvXYZPCM(ref xyzfrom);
				if (Math.Abs(cotaz - xyzfrom.Z) > .01)
				{
					continue;
				}
				XYZ xyzto = new XYZ(arrxyz[1]);
				UtilRev.GeoConvXYZPCM(ref xyzto);
				// Arrows whose two ends coincide are ignored.
				if (UtilRev.CoordIguais(xyzfrom, xyzto)) continue;
				int nptos = laje.m_ctrnos[0].m_coords.Count;
				double[] xcols = new double[nptos];
				double[] ycols = new double[nptos];
				for (int j = 0; j < nptos; j++)
				{
					xcols[j] = laje.m_ctrnos[0].m_coords[j].m_x;
					ycols[j] = laje.m_ctrnos[0].m_coords[j].m_y;
				}
				double x1, x2, y1, y2;
				// Geomax2 supplies the contour's bounding values for the point-in-polygon test by
				// Geoino, where an ifora of 0 is taken as inside.
				CGeom.Geomax2(xcols, ycols, nptos, out x1, out y1, out x2, out y2);
				int ifora = -1;
				double xm = 0.5 * (xyzfrom.X + xyzto.X);
				double ym = 0.5 * (xyzfrom.Y + xyzto.Y);
				CGeom.Geoino(xcols, ycols, nptos, x1, y1, x2, y2, xm, ym, out ifora);
				if (ifora == 0)
				{
					laje.m_ptoretaini = new RSTCoord(xyzfrom.X, xyzfrom.Y, xyzfrom.Z);
					laje.m_ptoretafin = new RSTCoord(xyzto.X, xyzto.Y, xyzto.Z);
					double cotaalt = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(slarrow.Parameters, RSTLaje.PARAMSLOPEAT));
					double cotabx = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(slarrow.Parameters, RSTLaje.PARAMSLOPEAH));
					// Declividade
					double declive = UTILREV.UtilRev.PegarParamDouble(slarrow.Parameters, RSTLaje.PARAMSLOPE);

					// The angle is the arctangent of rise over plan length, made negative.
					// Example: a rise of 30 over 300 gives atan(0.1) ≈ 0.0997, so -0.0997, or
					// about -5.71 degrees.
					double cotaaltxyz = cotaalt - cotabx;
					double dist = GeomCS.CGeom.Geodis(xyzfrom.X, xyzfrom.Y, xyzto.X, xyzto.Y);
					double fatorangfimaf = -Math.Abs(Math.Atan(cotaaltxyz / dist));
					// Vai comparar para ver se a situação está desabilitada
					if (Math.Abs(fatorangfimaf) < .01)
					{
						// When the computed angle is under .01, the slope parameter value is used
						// instead and converted to degrees the same way.
						fatorangfimaf = declive;
					}
					laje.m_anginc = fatorangfimaf * 180.0 / GeomCS.CGeom.PI;
					break;
				}
			}
		}

		public void teste()
		{
			// Shows the layer thickness parameter of the material element in the geometry of the
			// element with the fixed id set below; it returns early if that element does not
			// exist.
			ElementId idlayer = new ElementId();
			idlayer.Value = 339;
			Autodesk.Revit.Element ecam = m_revit.ActiveDocument.get_Element(ref idlayer);
			if (ecam == null) return;
			Autodesk.Revit.Geometry.Options op1 = m_revit.Create.NewGeometryOptions();
			op1.DetailLevel = Autodesk.Revit.Geometry.Options.DetailLevels.Medium;
			Autodesk.Revit.Geometry.Element g1 = ecam.get_Geometry(op1);
			Element layerelem = g1.MaterialElement;
			Parameter par1 = layerelem.get_Parameter(BuiltInParameter.LAYER_THICKNESS_PARAM);
			MessageBox.Show(BuiltInParameter.LAYER_THICKNESS_PARAM.ToString() + " = " + par1.AsInteger());
		}
		public void AdicionarFundac(RSTDat rstdat, FamilyInstance inst)
		{
			ImprimirInstance(m_revit, "Fundação", inst);
			// The insertion point and angle come from the location point, and a footing without
			// one is skipped.
			XYZ ptins = new XYZ();
			double angincln = 0;
			if (!UTILREV.UtilRev.PegarLocationPoint(inst.Location, ref ptins, ref angincln))
			{
				return;
			}
			angincln *= 180.0 / GeomCS.CGeom.PI;
			UTILREV.UtilRev.GeoConvXYZPCM(ref ptins);
			// An instance with no level, or with a level not in m_mapapav, is recorded in
			// m_lista_erros instead of being extracted.
			int idlevel = 0;
			RSTPav rstpav = null;
			if (inst.Level != null)
			{
				idlevel = inst.Level.Id.Value;
			}
			if (idlevel != 0)
			{
				if (m_mapapav.ContainsKey(idlevel)) rstpav = m_mapapav[idlevel];
			}
			if (rstpav == null)
			{
				ClasseErros errpav = new ClasseErros(0, string.Format("Fundação com pavimento associado indefinido em {0:F2},{1:F2},{2:F2}", ptins.X, ptins.Y, ptins.Z));
				this.m_lista_erros.Add(errpav);
			}
			else
			{
				Autodesk.Revit.Symbols.FamilySymbol sym = inst.Symbol;
				if (sym == null)
				{
					ClasseErros errfam = new ClasseErros(0, string.Format("Fundação com família indefinida em {0:F2},{1:F2},{2:F2}", ptins.X, ptins.Y, ptins.Z));
					this.m_lista_erros.Add(errfam);
				}
				else
				{
					RSTFund rstfund = new RSTFund(SetIDSpecif(inst));
					rstfund.m_ptins = new RSTCoord(ptins.X, ptins.Y, ptins.Z);
					rstfund.m_ang = angincln;
					rstfund.m_pavinf = rstpav.m_nompav;
					// The size comes from the type parameters; the offset comes from the instance
					// parameter with its sign reversed.
					rstfund.m_dfs = -UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(inst.Parameters, RSTFund.PARAMDFS));
					rstfund.m_alarg = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(sym.Parameters, RSTFund.PARAMLAR));
					rstfund.m_altur = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(sym.Parameters, RSTFund.PARAMALT));
					rstfund.m_compr = UTILREV.UtilRev.GeoPCM(UTILREV.UtilRev.PegarParamDouble(sym.Parameters, RSTFund.PARAMCOM));
					rstfund.DefFamsym(inst.Name);
					List<RSTFund> fundlst = rstdat.PegarListFundacs();
					fundlst.Add(rstfund);
				}
			}
		}
		// Extrai as informações gerais do Projeto.
		public void AdicionarInfoProj(RSTDat rstdat, Autodesk.Revit.Elements.ProjectInfo prj)
		{
			// Reads the project and client names from the built-in project information parameters.
			rstdat.m_dadproj.m_titproj = prj.get_Parameter(BuiltInParameter.PROJECT_NAME).AsString();
			rstdat.m_dadproj.m_titcli = prj.get_Parameter(BuiltInParameter.CLIENT_NAME).AsString();
			VerificarInfoProj(rstdat.m_dadproj.m_titproj, rstdat.m_dadproj.m_titcli);
		}
		public bool VerificarInfoProj(string proj, string cli)
		{
			// Returns true in every case; it only traces the names when tracing is on.
			if (!m_teste) return true;
			Debug.Print("Projeto [{0}]", proj);
			Debug.Print("Cliente [{0}]", cli);
			return true;
		}
		// Zera os identificadores repetidos de níveis, lajes e instâncias de família
		public void LimparIdsRepetidos()
		{
			// Keeps the first level, floor or family instance found with each nonzero VALDEVIK id
			// and resets the id to 0 on each later one, so that SetIDSpecif then gives those
			// copies their own Revit id. Example: if two beams both store 57, the first keeps 57
			// and the second gets 0.
			SortedList<int, Element> idsusados = new SortedList<int, Element>();
			ElementIterator it = m_revit.ActiveDocument.Elements;
			it.Reset();
			while (it.MoveNext())
			{
				Element elem = it.Current as Element;
				if (elem == null)
				{
					continue;
				}
				if (!(elem is Autodesk.Revit.Elements.Level) && !(elem is Autodesk.Revit.Elements.Floor) && !(elem is FamilyInstance))
				{
					continue;
				}
				ParameterSet pset = elem.Parameters;
				if (pset == null)
				{
					continue;
				}
				foreach (Parameter param in pset)
				{
					if (param.Definition.Name != UNIQUEIDTQS)
					{
						continue;
					}
					// A zero id means unassigned and is left alone.
					int idtqs = param.AsInteger();
					if (idtqs == 0) break;
					if (idsusados.ContainsKey(idtqs))
					{
						param.Set(0);
					}
					else
					{
						idsusados.Add(idtqs, elem);
					}
					break;
				}
			}
		}
		public FamilyInstance CriarFundacao(RSTFund rstfund)
		{
			// The type is chosen or made by size before anything is placed; without a type, no
			// foundation is created.
			Autodesk.Revit.Symbols.FamilySymbol symbol = SecaoFundacao(rstfund);
			if (symbol == null)
			{
				return null;
			}
			// The level is looked up by the foundation's pavement name, through m_levelname and
			// then m_level.
			Autodesk.Revit.Elements.Level level = m_level[m_levelname[rstfund.m_pavinf]];
			if (level == null)
			{
				MessageBox.Show("Nível de fundação indefinido [{0}]", rstfund.m_pavinf);
				return null;
			}
			double cotazh = level.Elevation;
			double xp = UTILREV.UtilRev.GeoCMP(rstfund.m_ptins.m_x);
			double yp = UTILREV.UtilRev.GeoCMP(rstfund.m_ptins.m_y);
			// The instance is placed at the level elevation; the offset is applied afterwards
			// through its parameter.
			XYZ p = new XYZ(xp, yp, cotazh);
			StructuralType type = StructuralType.Footing;
			FamilyInstance resp = m_revit.ActiveDocument.Create.NewFamilyInstance(
				 p, symbol, level, type);
			// Parte que calcula a rotação
			Location loc = resp.Location;
			LocationPoint locp = loc as LocationPoint;
			XYZ pt1 = locp.Point;
			XYZ ptinf = new XYZ(0, 0, 1);
			if (UtilRev.CoordIguais(pt1, ptinf))
			{
				MessageBox.Show("Erro nos pontos de definição da fundação");
				return null;
			}
			// Rotation is about an unbounded line through the placed point with direction (0,0,1),
			// a vertical axis, with degrees converted to radians; 90 gives 1.5708.
			Line aline = m_revit.Create.NewLineUnbound(pt1, ptinf);
			double ang = rstfund.m_ang;
			double radang = ang * Math.PI / 180.0;
			bool rotated = locp.Rotate(aline, radang);
			if (!rotated)
			{
				MessageBox.Show("Falha na rotação da fundação");
				return null;
			}
			// Parâmetros variáveis 
			double br = rstfund.m_alarg;
			double hv = rstfund.m_compr;
			double hb = rstfund.m_altur;
			double dfs = rstfund.m_dfs;
			int idprincipal = rstfund.m_id;
			ParameterSet pset2 = resp.Parameters;

			// The VALDEVIK id, the title, the offset and the three size parameters are written to
			// the instance, with the offset negated back to the Revit sign.
			foreach (Autodesk.Revit.Parameter param in pset2)
			{
				if (param.Definition.Name == VALDEVIK.BELSAVIK.InterfaceModelador.RSTBase.UNIQUEIDTQS)
				{
					param.Set(idprincipal);
				}
				else if (param.Definition.Name == VALDEVIK.BELSAVIK.InterfaceModelador.RSTBase.TITULOTQS)
				{
					param.Set(rstfund.m_titulo);
				}
				else if (param.Definition.Name == RSTFund.PARAMDFS)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(-dfs));
				}
				else if (param.Definition.Name == RSTFund.PARAMCOM)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(hv));
				}
				else if (param.Definition.Name == RSTFund.PARAMLAR)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(br));
				}
				else if (param.Definition.Name == RSTFund.PARAMALT)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(hb));
				}
			}
			return resp;
		}


		// Cria a viga baseado no objeto e o symbol apropriado para a seção.
		public FamilyInstance CriarViga(RSTViga rstviga)
		{
			// The level comes from the beam's VALDEVIK id via m_level_by_id, then from name to
			// level id, then to the Level.
			Autodesk.Revit.Elements.Level level = m_level[m_levelname[m_level_by_id[rstviga.m_id]]];
			if (level == null)
			{
				return null;
			}
			Autodesk.Revit.Symbols.FamilySymbol symbol = PegarSecaoViga(rstviga);
			if (symbol == null)
			{
				return null;
			}
			double cotazh = level.Elevation;
			// Only the first and last axis points are used, both at the level elevation; the
			// offsets set the height through parameters.
			double xi = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[0].m_x);
			double yi = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[0].m_y);
			double xfim = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[rstviga.m_xy.m_coords.Count - 1].m_x);
			double yfim = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[rstviga.m_xy.m_coords.Count - 1].m_y);
			XYZ p1 = new XYZ(xi, yi, cotazh);
			XYZ p2 = new XYZ(xfim, yfim, cotazh);
			// A zero-length axis cannot form a bound line, so the beam is not created.
			if (UtilRev.CoordIguais(p1, p2))
			{
				// nao pode criar
				return null;
			}
			Line aline = m_revit.Create.NewLineBound(p1, p2);
			StructuralType type = StructuralType.Beam;
			FamilyInstance resp = m_revit.ActiveDocument.Create.NewFamilyInstance(aline, symbol, level, type);
			ParameterSet pset = resp.Parameters;
			AtribuirParamVigas(pset, rstviga);
			return resp;
		}
		/// <summary>
		/// Faz a atribuição dos paramêtros passados para a viga
		/// </summary>
		/// <param name="paramvigas"></param>
		/// <param name="rstviga"></param>
		public void AtribuirParamVigas(ParameterSet paramvigas, RSTViga rstviga)
		{
			// Writes the VALDEVIK id and title and, where editable, the start and end offsets with
			// their signs reversed. The justification is set to 0, the code that AdicionarVigas
			// leaves unadjusted.
			foreach (Parameter param in paramvigas)
			{
				if (param.Definition.Name == RSTBase.UNIQUEIDTQS)
				{
					param.Set(rstviga.m_id);
				}
				else if (param.Definition.Name == RSTBase.TITULOTQS)
				{
					param.Set(rstviga.m_titulo);
				}
				else if (param.Definition.Name == RSTViga.PARAMDFSINI)
				{
					if (!param.IsReadOnly)
						param.Set(UTILREV.UtilRev.GeoCMP(-rstviga.m_dfsini));
				}
				else if (param.Definition.Name == RSTViga.PARAMDFSFIN)
				{
					if (!param.IsReadOnly)
						param.Set(UTILREV.UtilRev.GeoCMP(-rstviga.m_dfsfin));
				}
				else if (param.Definition.Name == RSTViga.PARAMZJUSTF)
				{
					if (!param.IsReadOnly)
						param.Set(0);
				}
			}
		}
		/// <summary>
		/// Procura a seção existente na família instalada de viga de acordo com as dimensões da viga.
		/// </summary>
		/// <param name="rstviga"></param>
		/// <returns></returns>
		public Autodesk.Revit.Symbols.FamilySymbol PegarSecaoViga(RSTViga rstviga)
		{
			string asec = rstviga.PegarFamsym();
			// A named type that already exists is preferred. Otherwise a type is looked up or made
			// by the beam's b×h, named with one decimal, for example "VALDEVIK 20.0 x 50.0".
			if (asec.Length > 0)
			{
				if (m_secvig.ContainsKey(asec))
				{
					return m_secvig[asec];
				}
			}
			// The profile goes through Geosecret only as a check: when it finds both b and h zero,
			// the beam is reported and gets no type.
			double b = 0;
			double h = 0;
			double angulo = 0;
			int npc;
			double[] xcols;
			double[] ycols;
			UtilRev.ConvLisCoordXY(rstviga.m_secao, out xcols, out ycols, out npc);
			CGeom.Geosecret(xcols, ycols, npc, out b, out h, out angulo);
			if (b == 0 && h == 0)
			{
				ClasseErros ce = new ClasseErros(rstviga.m_id, "Não é possível criar a seção da viga " + rstviga.m_titulo);
				this.m_lista_erros.Add(ce);
				return null;
			}
			// Usa as dimensões b e h da viga.
			b = rstviga.m_b;
			h = rstviga.m_h;
			string descsec = String.Format("VALDEVIK {0:F1} x {1:F1}", b, h);
			if (m_secvig.ContainsKey(descsec))
			{
				return m_secvig[descsec];
			}
			// Without a template, the rectangular family is loaded; if that fails, no type is
			// returned.
			if (m_beam_temp == null)
			{
				m_beam_temp = m_secoespil.CarregarFamilia(m_revit, RSTViga.PARAMFAMRET);
			}
			if (m_beam_temp == null) return null;
			// The new type duplicates the template with b and h overwritten, and is then indexed
			// under its name so that later beams of the same size reuse it.
			Autodesk.Revit.Symbols.FamilySymbol newsymbol = (Autodesk.Revit.Symbols.FamilySymbol)this.m_beam_temp.Duplicate(descsec);
			ParameterSet pset = newsymbol.Parameters;
			foreach (Parameter param in pset)
			{
				if (param.Definition.Name == RSTViga.PARAMB)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(b));
				}
				else if (param.Definition.Name == RSTViga.PARAMH)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(h));
				}
			}
			m_secvig.Add(descsec, newsymbol);
			return newsymbol;
		}

		public void atualizavigas(TextBox textbox, ProgressBar prg)
		{
			// The order is deletions, then alterations, then creations.
			foreach (RSTViga rstviga in this.m_vigas_excluir)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Excluindo viga  : " + rstviga.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				DeleteElemIdRevit(rstviga.m_id);
			}
			prg.Parent.Update();
			foreach (RSTViga rstviga in this.m_vigas_alterar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Alterando viga  : " + rstviga.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				// Altered beams are edited in place, with their type, axis and parameters
				// overwritten. The lookup needs the id in m_ref_ids, and since no deletion
				// happened, the existing mapping is kept.
				ElementId elemId = m_ref_ids[rstviga.m_id];
				FamilyInstance fam = m_revit.ActiveDocument.get_Element(ref elemId) as FamilyInstance;
				if (fam == null)
				{
					continue;
				}
				Autodesk.Revit.Symbols.FamilySymbol sym = PegarSecaoViga(rstviga);
				fam.Symbol = sym;
				LocationCurve loc = fam.Location as LocationCurve;
				if (null != loc)
				{
					Level level = m_level[m_levelname[m_level_by_id[rstviga.m_id]]];
					double cotazh = level.Elevation;
					double xi = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[0].m_x);
					double yi = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[0].m_y);
					int nlst = rstviga.m_xy.m_coords.Count;
					double xfim = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[nlst - 1].m_x);
					double yfim = UTILREV.UtilRev.GeoCMP(rstviga.m_xy.m_coords[nlst - 1].m_y);
					XYZ p1 = new XYZ(xi, yi, cotazh);
					XYZ p2 = new XYZ(xfim, yfim, cotazh);
					// Coincident ends are recorded in m_lista_erros before the new line is built.
					if (UtilRev.CoordIguais(p1, p2))
					{
						ClasseErros ce = new ClasseErros(rstviga.m_id, "Coordenadas inicial e final coincidentes da viga: " + rstviga.m_titulo);
						this.m_lista_erros.Add(ce);
					}
					Line aline = m_revit.Create.NewLineBound(p1, p2);
					loc.Curve = aline;
				}
				ParameterSet pset = fam.Parameters;
				AtribuirParamVigas(pset, rstviga);
				if (!m_ref_ids.ContainsKey(rstviga.m_id))
				{
					m_ref_ids.Add(rstviga.m_id, elemId);
				}

				// Vai atualizar os furos existentes.
				if (rstviga.m_numfuros > 0)
				{
					// Holes are redrawn only for beams that carry at least one.
					atualizafurosVigas(rstviga, fam, textbox, prg);
				}
			}
			prg.Parent.Update();
			foreach (RSTViga rstviga in this.m_vigas_criar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Criando viga  : " + rstviga.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				// A new beam is mapped under its VALDEVIK id so that the hole step and later
				// selection can find it.
				ElementId elemId = new ElementId();
				FamilyInstance fam = this.CriarViga(rstviga);
				if (fam == null)
				{
					continue;
				}
				elemId.Value = fam.Id.Value;
				if (!m_ref_ids.ContainsKey(rstviga.m_id))
				{
					m_ref_ids.Add(rstviga.m_id, elemId);
				}
				// Vai atualizar os furos existentes.
				if (rstviga.m_numfuros > 0)
				{
					atualizafurosVigas(rstviga, fam, textbox, prg);
				}
			}
			prg.Parent.Update();
		}
		public void atualizafurosVigas(RSTViga rstviga, Autodesk.Revit.Elements.FamilyInstance vigaid,
			TextBox textbox, ProgressBar prg)
		{
			// Redraws a beam's holes. The axis direction comes from the first two points, existing
			// openings on the beam are deleted, and each hole is cut as a circle or a rectangle in
			// the vertical plane of the axis.
			textbox.AppendText(DateTime.Now.ToString() + " - Criando Furo em viga : " + rstviga.m_id + "\r\n");
			textbox.Update();
			prg.PerformStep();
			prg.Update();
			// Vai calcular os dados da viga conforme cálculo da função calc_num_furos_viga
			RSTCoord ptvi = rstviga.m_xy.m_coords[0];
			RSTCoord ptvf = rstviga.m_xy.m_coords[1];
			double vxv, vyv;
			int cmp;
			// Geover gives the axis direction in vxv and vyv; a nonzero cmp ends the method before
			// any hole is drawn.
			CGeom.Geover(ptvi.m_x, ptvi.m_y, ptvf.m_x, ptvf.m_y, out vxv, out vyv, out cmp);
			if (cmp != 0)
			{
				return;
			}
			int i,j;
			j = 0;
			for (i = 0; i < rstviga.m_numfuros; i++)
			{

				CurveArray poli = null;
				Autodesk.Revit.Elements.Opening opening = null;
				// Vamos identificar as coordenadas
				RSTFuroVig rstfurovig = rstviga.m_furos[i];
				//===Obtem o polígono
				// Primeiro identificar se vai ser necessário reabrir o furo ou se o furo para esta posição já existe
				for (j = 0; j < m_idsfuros.Count; j++)
				{
					// Openings recorded in m_idsfuros on this beam are deleted and removed from
					// the list, with j stepped back so the next entry is not skipped. After the
					// first hole none remain, so later holes are only added.
					Autodesk.Revit.Elements.Opening opexist = m_idsfuros[j];
					if (opexist.Host.Id.Value != vigaid.Id.Value) continue;
					ElementId idop2 = opexist.Id;
					m_revit.ActiveDocument.Delete(ref idop2);
					m_idsfuros.RemoveAt(j--);
				}

				if (rstfurovig.m_ifurocirc == 1)
				{
					poli = GetPoligCirc(vxv, vyv, rstfurovig.m_xy.m_x, rstfurovig.m_xy.m_y, rstfurovig.m_xy.m_z, rstfurovig.m_b);
					if (poli == null)
					{
						MessageBox.Show("Dimensões inválidas de furo");
						return;
					}
				}
				else
				{
					poli = GetPoligRect(vxv, vyv, rstfurovig.m_xy.m_x, rstfurovig.m_xy.m_y, rstfurovig.m_xy.m_z, rstfurovig.m_b, rstfurovig.m_h);
					if (poli == null)
					{
						MessageBox.Show("Dimensões inválidas de furo");
						return;
					}
				}
				try
				{
					// An InvalidOperationException from NewOpening ends the method after a
					// message, so any holes after it are not drawn.
					opening = m_revit.ActiveDocument.Create.NewOpening(vigaid, poli, Autodesk.Revit.Creation.Document.eRefFace.CenterY);
				}
				catch (InvalidOperationException)
				{
					MessageBox.Show("Não abriu furo na viga");
					return;
				}
				// Openings are mapped under their own Revit id, not a VALDEVIK id.
				ElementId elemId = new ElementId();
				elemId.Value = opening.Id.Value;
				if (!m_ref_ids.ContainsKey(elemId.Value))
				{
					m_ref_ids.Add(elemId.Value, elemId);
				}
			}
			prg.Parent.Update();
		}
		// Funções para geração de curvas
		public CurveArray GetPoligRect(double vx, double vy, double xc, double yc, double zc, double bsec, double hsec)
		{
			// A zero width or height gives no polygon, which the caller reports as invalid
			// dimensions.
			if (bsec == 0) return null;
			if (hsec == 0) return null;
			double abyd2 = bsec / 2;
			double hbyd2 = hsec / 2;
			Autodesk.Revit.Creation.Application creapp = m_revit.Create;
			Autodesk.Revit.Geometry.CurveArray curves = creapp.NewCurveArray();
			// The four corners lie in the vertical plane through the centre along the direction
			// (vx,vy), half the width to each side and half the height up and down. Example:
			// centre (0,0,0), direction (1,0), b 40 and h 20 give (-20,0,-10), (20,0,-10),
			// (20,0,10), (-20,0,10) before GeoCMP.
			XYZ p1 = new XYZ(UtilRev.GeoCMP(xc - vx * abyd2), UtilRev.GeoCMP(yc - vy * abyd2), UtilRev.GeoCMP(zc - hbyd2));
			XYZ p2 = new XYZ(UtilRev.GeoCMP(xc + vx * abyd2), UtilRev.GeoCMP(yc + vy * abyd2), UtilRev.GeoCMP(zc - hbyd2));
			XYZ p3 = new XYZ(UtilRev.GeoCMP(xc + vx * abyd2), UtilRev.GeoCMP(yc + vy * abyd2), UtilRev.GeoCMP(zc + hbyd2));
			XYZ p4 = new XYZ(UtilRev.GeoCMP(xc - vx * abyd2), UtilRev.GeoCMP(yc - vy * abyd2), UtilRev.GeoCMP(zc + hbyd2));

			// The edges are appended in order, so the loop closes from p4 back to p1.
			curves.Append(creapp.NewLine(p1, p2, true));
			curves.Append(creapp.NewLine(p2, p3, true));
			curves.Append(creapp.NewLine(p3, p4, true));
			curves.Append(creapp.NewLine(p4, p1, true));
			return curves;
		}
		public CurveArray GetPoligCirc(double vx, double vy, double xc, double yc, double zc, double bsec)
		{
			if (bsec == 0) return null;
			Autodesk.Revit.Creation.Application creapp = m_revit.Create;
			Autodesk.Revit.Geometry.CurveArray curves = creapp.NewCurveArray();
			// Two arcs share end points placed half the diameter along the axis on each side of
			// the centre. One passes through the point above the centre and the other through the
			// point below, so together they form the circle.
			double radius = bsec / 2;
			XYZ p1 = new XYZ(UtilRev.GeoCMP(xc - vx * radius), UtilRev.GeoCMP(yc - vy * radius), UtilRev.GeoCMP(zc));
			XYZ p2 = new XYZ(UtilRev.GeoCMP(xc + vx * radius), UtilRev.GeoCMP(yc + vy * radius), UtilRev.GeoCMP(zc));
			XYZ pc = new XYZ(UtilRev.GeoCMP(xc), UtilRev.GeoCMP(yc), UtilRev.GeoCMP(zc + radius));
			XYZ pb = new XYZ(UtilRev.GeoCMP(xc), UtilRev.GeoCMP(yc), UtilRev.GeoCMP(zc - radius));
			curves.Append(creapp.NewArc(p1, p2, pc));
			curves.Append(creapp.NewArc(p1, p2, pb));
			return curves;
		}

		//
		// Pilares
		//
		//************ VerAltInsPil *************
		// Verifica alterações e Inclusões existentes nos pilares comparando os list-structs entrada
		// saida é alterada no parametro m_altpav
		//***************************************
		public void VerAltInsPil(
			RSTDat rstdat_rst,
			RSTDat rstdat_valdevik)
		{
			//Comparar pilares
			Boolean pilarencontrado = false;
			// Each VALDEVIK column is searched for in the Revit data by id, and no match means it
			// is created.
			int rstotal1 = rstdat_valdevik.m_pilares.Count;
			for (int i1 = 0; i1 < rstotal1; i1++)
			{
				RSTPilar piltqs = rstdat_valdevik.m_pilares[i1];
				pilarencontrado = false;
				int rstotal2 = rstdat_rst.m_pilares.Count;
				for (int i2 = 0; i2 < rstotal2; i2++)
				{
					RSTPilar pilrst = rstdat_rst.m_pilares[i2];
					if (pilrst.m_id == piltqs.m_id)
					{
						pilarencontrado = true;

						// Verificar as alterações
						int total1 = piltqs.m_secao.m_coords.Count;
						// The vertex check runs only when diameter, both pavements, vertex count,
						// angle, both offsets and insertion point all compare equal, since a zero
						// from Geocomparavalor or Geocomparacoord3 is a difference.
						if (GeomCS.CGeom.Geocomparavalor(piltqs.m_diam, pilrst.m_diam) != 0 &&
							piltqs.m_pavinf == pilrst.m_pavinf &&
							piltqs.m_pavsup == pilrst.m_pavsup &&
							total1 == pilrst.m_secao.m_coords.Count &&
							GeomCS.CGeom.Geocomparavalor(piltqs.m_ang, pilrst.m_ang) != 0 &&
							GeomCS.CGeom.Geocomparavalor(piltqs.m_dfsinf, pilrst.m_dfsinf) != 0 &&
							GeomCS.CGeom.Geocomparavalor(piltqs.m_dfssup, pilrst.m_dfssup) != 0 &&
							(GeomCS.CGeom.Geocomparacoord3(
								piltqs.m_ptins.m_x, piltqs.m_ptins.m_y, piltqs.m_ptins.m_z,
								pilrst.m_ptins.m_x, pilrst.m_ptins.m_y, pilrst.m_ptins.m_z) != 0))
						{
							RSTLisCoord csrd1 = piltqs.m_secao;
							RSTLisCoord cspt2 = pilrst.m_secao;
							bool inverte1 = false;
							bool inverte2 = false;
							int iprimeiro1 = 0;
							int iprimeiro2 = 0;
							// Both sections are normalised so that the vertex walk starts at the
							// same corner and runs in the same direction; NormalizarIndice maps
							// each step to the real index.
							csrd1.Normalizar(out inverte1, out iprimeiro1);
							cspt2.Normalizar(out inverte2, out iprimeiro2);
							bool tudoigual = true;
							for (int i5 = 0; i5 < total1; i5++)
							{
								int j1 = NormalizarIndice(total1, i5, inverte1, iprimeiro1);
								RSTCoord crd1 = piltqs.m_secao.m_coords[j1];
								int j2 = NormalizarIndice(total1, i5, inverte2, iprimeiro2);
								RSTCoord cpt2 = pilrst.m_secao.m_coords[j2];
								if (GeomCS.CGeom.Geocomparacoord3(
									crd1.m_x, crd1.m_y, crd1.m_z,
									cpt2.m_x, cpt2.m_y, cpt2.m_z) == 0)
								{
									tudoigual = false;
									break;
								}
							}
							if (tudoigual)
							{
								// An identical column leaves the search loop here and skips the
								// alter list; every other matched column is altered.
								break;
							}
						}
						m_pilares_alterar.Add(piltqs);
						break;
					}
				}
				if (pilarencontrado != true)
				{
					m_pilares_criar.Add(piltqs);
				}
			}
		}
		/// <summary>
		/// Normaliza os indices dos pilares de forma que não ocorre inversão nas figuras criadas
		/// </summary>
		/// <param name="np"></param>
		/// <param name="ipos"></param>
		/// <param name="inverter"></param>
		/// <param name="iprimeiro"></param>
		/// <returns></returns>
		public int NormalizarIndice(int np, int ipos, bool inverter, int iprimeiro)
		{
			// Maps step ipos of a walk that starts at iprimeiro, forwards or backwards, onto
			// 0..np-1 with a single wrap. Example: np 4, start 2, forward step 3 gives 5 and then
			// 1; start 1, backward step 3 gives -2 and then 2.
			int sinal = inverter ? -1 : 1;
			int resp = iprimeiro + sinal * ipos;
			if (resp >= 0)
			{
				if (resp < np)
				{
					return resp;
				}
				resp = resp - np;
			}
			else
			{
				resp = resp + np;
			}
			return resp;
		}
		//************ VerExcluirPil *************
		// Verifica exclusões existentes nos pilares comparando os list-structs entrada
		// saida é alterada no parametro m_altpilar
		//***************************************
		public void VerExcluirPil(
			RSTDat rstdat_rst,
			RSTDat rstdat_valdevik)
		{
			//Comparar os pilares para ver se faltou algum em relação ao registro antigo.
			for (int i3 = 0; i3 < rstdat_rst.m_pilares.Count; i3++)
			{
				// A Revit column whose id is missing from VALDEVIK is queued for deletion.
				RSTPilar pi1 = rstdat_rst.m_pilares[i3];
				Boolean pilarencontrado = false;
				for (int i4 = 0; i4 < rstdat_valdevik.m_pilares.Count; i4++)
				{
					RSTPilar pi2 = rstdat_valdevik.m_pilares[i4];
					if (pi2.m_id == pi1.m_id)
					{
						pilarencontrado = true;
						break;
					}
				}
				if (pilarencontrado != true)
				{
					m_pilares_excluir.Add(pi1);
				}
			}
		}
		//***************** CriarSecaoPilar *************
		// Faz a inclusão ou atualização da seção do pilar
		//***********************************************
		public FamilyInstance CriarSecaoPilar(RSTPilar rstpilar, int id, int nps, double angulo, XYZ cg, Level toplevel, Level baselevel, double dfsinf, double dfssup)
		{
			// Missing levels, a section that cannot be matched, a failed placement check and a
			// failed rotation are each recorded in m_lista_erros and return null.
			if (baselevel == null)
			{
				ClasseErros celdef = new ClasseErros(id, "Pilar com nível inferior indefinido");
				m_lista_erros.Add(celdef);
				return null;
			}
			if (toplevel == null)
			{
				ClasseErros celdef = new ClasseErros(id, "Pilar com nível superior indefinido");
				m_lista_erros.Add(celdef);
				return null;
			}

			// Aqui deve ser efetuada a escolha da seção do pilar.
			double angseccol = 0;
			// SecoesPil picks the type and reports the angle its section is already turned by,
			// which is subtracted from the column angle.
			Autodesk.Revit.Symbols.FamilySymbol fsymb = m_secoespil.PegarSecaoPil(m_revit, rstpilar, out angseccol);
			if (fsymb == null)
			{
				string strerr = string.Format("Não foi possível converter seção de pilar nas coords {0:F0},{1:f0}", rstpilar.m_ptins.m_x, rstpilar.m_ptins.m_y);
				ClasseErros cel = new ClasseErros(id, strerr);
				m_lista_erros.Add(cel);
				return null;
			}
			// The centre is converted with GeoCMP and placed on the top level; the base and top
			// level parameters are set afterwards.
			XYZ p1 = new XYZ(
				UtilRev.GeoCMP(cg.X),
				UtilRev.GeoCMP(cg.Y),
				UtilRev.GeoCMP(cg.Z));
			StructuralType type = StructuralType.Column;
			// Cria a instância porém ainda não foram alterados os parametros
			FamilyInstance resp = m_revit.ActiveDocument.Create.NewFamilyInstance(
				 p1, fsymb, toplevel, type);
			Location loc = resp.Location;
			LocationPoint locp = loc as LocationPoint;
			XYZ pt1 = locp.Point;
			XYZ pt2 = new XYZ(0, 0, 1);
			if (UtilRev.CoordIguais(pt1, pt2))
			{
				// Pode ter havido outro erro
				ClasseErros celdef = new ClasseErros(id, "Erro nos pontos de definição do pilar");
				m_lista_erros.Add(celdef);
				return null;
			}
			Line line = m_revit.Create.NewLineUnbound(pt1, pt2);
			// Example: a column at 30 degrees with a section already at 90 needs -60, which
			// Geonrmang normalises before the conversion to radians.
			double angtotal = angulo - angseccol;
			// angulo normalizado
			CGeom.Geonrmang(ref angtotal);
			double radang = angtotal * Math.PI / 180.0;
			bool rotated = locp.Rotate(line, radang);
			if (rotated != true)
			{
				ClasseErros cel = new ClasseErros(id, "Rotação Falha!");
				m_lista_erros.Add(cel);
				return null;
			}
			// Atribui os valores definitivos dos parâmetros do pilar.
			Parameter par1 = resp.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);

			Parameter par2 = resp.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);


			Parameter par3 = resp.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM);
			Parameter par4 = resp.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM);
			if (par1 != null)
			{
				ElementId elemid = baselevel.Id;
				par1.Set(ref elemid);
			}
			if (par2 != null)
			{
				ElementId elemid = toplevel.Id;
				par2.Set(ref elemid);
			}

			if (par1 != null)
			{
				ElementId elemid = baselevel.Id;
				par1.Set(ref elemid);
			}
			if (par2 != null)
			{
				ElementId elemid = toplevel.Id;
				par2.Set(ref elemid);
			}
			if (toplevel.Name == baselevel.Name)
			{
				if (par3 != null)
				{
					// Both branches write dfsinf into the base offset and dfssup into the top
					// offset.
					par3.Set(-UtilRev.GeoCMP(dfsinf));
				}
			}
			else
			{
				if (par3 != null)
				{
					par3.Set(-UtilRev.GeoCMP(dfsinf));
				}
			}
			// The top offset is written with the sign reversed, like the base offset.
			if (par4 != null)
			{
				par4.Set(-UtilRev.GeoCMP(dfssup));
			}
			ParameterSet pset2 = resp.Parameters;
			// The VALDEVIK id and title are written last so that the column is found again on the
			// next extraction.
			foreach (Parameter param in pset2)
			{
				if (param.Definition.Name == VALDEVIK.BELSAVIK.InterfaceModelador.RSTBase.UNIQUEIDTQS)
				{
					param.Set(id);
				}
				else if (param.Definition.Name == VALDEVIK.BELSAVIK.InterfaceModelador.RSTBase.TITULOTQS)
				{
					param.Set(rstpilar.m_titulo);
				}
			}
			return resp;
		}
		//************* atualizapilares ********
		// Faz a atualização das informações de Pilares
		//**************************************
		public void atualizapilares(TextBox textbox, ProgressBar prg)
		{
			// Removed columns are deleted first; altered ones are then deleted and placed again
			// from scratch, and new ones are placed last.
			foreach (RSTPilar rstpi in this.m_pilares_excluir)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Excluindo pilar  : " + rstpi.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				DeleteElemIdRevit(rstpi.m_id);
			}
			prg.Parent.Update();
			foreach (RSTPilar rpi in m_pilares_alterar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Alterando pilar  : " + rpi.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				DeleteElemIdRevit(rpi.m_id);
				XYZ xyz = new XYZ(rpi.m_ptins.m_x, rpi.m_ptins.m_y, rpi.m_ptins.m_z);
				// Both levels come from pavement names, and a missing level skips the column after
				// PegarLevelPav shows a message.
				Level toplevel = PegarLevelPav(rpi, rpi.m_pavsup);
				if (toplevel == null)
				{
					continue;
				}
				Level baselevel = PegarLevelPav(rpi, rpi.m_pavinf);
				if (baselevel == null)
					continue;
				FamilyInstance fam = this.CriarSecaoPilar(rpi, rpi.m_id, rpi.m_secao.m_numpontos, rpi.m_ang, xyz, toplevel, baselevel, rpi.m_dfsinf, rpi.m_dfssup);
				if (fam == null)
					continue;
				ElementId elemId = new ElementId();
				elemId.Value = fam.Id.Value;
				// DeleteElemIdRevit dropped the old mapping, so the new instance is registered
				// under the same id.
				if (!m_ref_ids.ContainsKey(rpi.m_id))
				{
					m_ref_ids.Add(rpi.m_id, elemId);
				}
			}
			prg.Parent.Update();
			foreach (RSTPilar rpi in m_pilares_criar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Criando pilar   : " + rpi.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				XYZ xyz = new XYZ(rpi.m_ptins.m_x, rpi.m_ptins.m_y, rpi.m_ptins.m_z);
				Level toplevel = PegarLevelPav(rpi, rpi.m_pavsup);
				if (toplevel == null)
				{
					continue;
				}
				Level baselevel = PegarLevelPav(rpi, rpi.m_pavinf);
				if (baselevel == null)
					continue;
				FamilyInstance fam = this.CriarSecaoPilar(rpi, rpi.m_id, rpi.m_secao.m_numpontos, rpi.m_ang, xyz, toplevel, baselevel, rpi.m_dfsinf, rpi.m_dfssup);
				if (fam == null)
					continue;
				ElementId elemId = new ElementId();
				elemId.Value = fam.Id.Value;
				if (!m_ref_ids.ContainsKey(rpi.m_id))
				{
					m_ref_ids.Add(rpi.m_id, elemId);
				}
			}
			prg.Parent.Update();
		}
		//************** PegarLevelPav *************
		// Pesquisa o Level baseado no nome pavimento
		//******************************************
		private Level PegarLevelPav(RSTPilar rstpilar, string nompav)
		{
			// Resolves name to level id, then level id to Level; a missing step at either point
			// shows a message and returns null.
			if (!m_levelname.ContainsKey(nompav))
			{
				MessageBox.Show(string.Format("PegarLevelPav: [{0}] erro no pavimento [{1}]", rstpilar.m_titulo, nompav));
				return null;
			}
			int id = m_levelname[nompav];
			if (!m_level.ContainsKey(id))
			{
				MessageBox.Show(string.Format("PegarLevelPav: [{0}] erro noidentificador [{1}] pavimento [{2}]", rstpilar.m_titulo, id, nompav));
				return null;
			}
			return m_level[id];
		}
		/// <summary>
		/// Faz uma seleção para a cria 
		/// </summary>
		/// <param name="hlaje"></param>
		/// <returns></returns>
		public FloorType SecaoLaje(double hlaje)
		{
			// Floor types are looked up or made by thickness and named with the default number
			// format; for example, h 12 gives VALDEVIK h=12. A new one is a duplicate of
			// m_floor_temp.
			string lajeesp = string.Format("VALDEVIK h={0}", hlaje);
			if (m_seclaj.ContainsKey(lajeesp))
			{
				return m_seclaj[lajeesp];
			}
			Autodesk.Revit.Symbols.FloorType newsymbol = (Autodesk.Revit.Symbols.FloorType)this.m_floor_temp.Duplicate(lajeesp);
			m_seclaj.Add(lajeesp, newsymbol);
			return newsymbol;
		}
		/// <summary>
		/// Cria a laje no nível indicado
		/// </summary>
		/// <param name="level"></param>
		/// <param name="rstlaje"></param>
		/// <returns></returns>
		public Floor CriarLaje(Autodesk.Revit.Elements.Level level, RSTLaje rstlaje)
		{
			double hlaje = rstlaje.m_h;
			double dfs = rstlaje.m_dfs;
			Autodesk.Revit.Symbols.FloorType floortype = SecaoLaje(hlaje);
			Autodesk.Revit.Creation.Application creapp = m_revit.Create;
			Autodesk.Revit.Geometry.CurveArray curves = new Autodesk.Revit.Geometry.CurveArray();
			RSTLisCoord rcoord1 = rstlaje.m_ctrnos[0];
			int numerocoords = rcoord1.m_coords.Count;
			XYZ p1 = new XYZ();
			XYZ p2 = new XYZ();
			// Edges join each point of the outer contour to the next, wrapping the last point back
			// to the first and skipping zero-length edges. Example: 4 points give the edges 0-1,
			// 1-2, 2-3 and 3-0.
			for (int i = 0; i < numerocoords; i++)
			{
				RSTCoord c1 = rcoord1.m_coords[i];
				RSTCoord c2 = rcoord1.m_coords[(i + 1) % numerocoords];
				p1.X = UtilRev.GeoCMP(c1.m_x);
				p1.Y = UtilRev.GeoCMP(c1.m_y);
				p1.Z = UtilRev.GeoCMP(c1.m_z);
				p2.X = UtilRev.GeoCMP(c2.m_x);
				p2.Y = UtilRev.GeoCMP(c2.m_y);
				p2.Z = UtilRev.GeoCMP(c2.m_z);
				if (UtilRev.CoordIguais(p1, p2))
				{
					continue;
				}
				Line newl = creapp.NewLine(p1, p2, true);
				curves.Append(newl);
			}
			Floor floor = null;
			// A slab with a slope over 0.001 degrees is made with NewSlab along the stored arrow
			// line and then given the thickness type; a flat slab uses NewFloor directly with that
			// type.
			if (Math.Abs(rstlaje.m_anginc) > 0.001)
			{
				XYZ pext1 = new XYZ(UtilRev.GeoCMP(rstlaje.m_ptoretaini.m_x), UtilRev.GeoCMP(rstlaje.m_ptoretaini.m_y), UtilRev.GeoCMP(rstlaje.m_ptoretaini.m_z));
				XYZ pext2 = new XYZ(UtilRev.GeoCMP(rstlaje.m_ptoretafin.m_x), UtilRev.GeoCMP(rstlaje.m_ptoretafin.m_y), UtilRev.GeoCMP(rstlaje.m_ptoretafin.m_z));
				Line poreta = m_revit.Create.NewLine(pext1, pext2, true);
				double angdec = CGeom.DegreesToRadians(rstlaje.m_anginc);
				floor = m_revit.ActiveDocument.Create.NewSlab(curves, level, poreta, angdec, true);
				if (floor == null) return null;
				floor.FloorType = floortype;
			}
			else
			{
				floor = m_revit.ActiveDocument.Create.NewFloor(curves, floortype, level, true);
				if (floor == null) return null;
			}

			// The layers of the floor type keep their proportions and together take the full
			// thickness. The type is shared by every floor of that thickness.
			SetThicknessSlab(floor, UtilRev.GeoCMP(hlaje));
			ParameterSet pset = floor.Parameters;
			if (pset == null) return null;
			// The offset is written with the sign reversed, and the VALDEVIK id and title are set
			// so that the slab is found next time.
			foreach (Parameter param in pset)
			{

				if (param.Definition.Name == RSTLaje.PARAMDFSJ)
				{
					param.Set(UtilRev.GeoCMP(-dfs));
				}
				else if (param.Definition.Name == RSTBase.UNIQUEIDTQS)
				{
					param.Set(rstlaje.m_id);
				}
				else if (param.Definition.Name == RSTBase.TITULOTQS)
				{
					param.Set(rstlaje.m_titulo);
				}
			}
			return floor;
		}
		public void SetThicknessSlab(Floor floor, double h)
		{
			// Scales each layer by h over the current total. Example: layers of 10 and 5 with h
			// 0.5 become 0.333 and 0.167.
			double total = 0;
			foreach (Autodesk.Revit.Structural.CompoundStructureLayer ly in floor.FloorType.CompoundStructure.Layers)
			{
				total += ly.Thickness;
			}
			foreach (Autodesk.Revit.Structural.CompoundStructureLayer ly in floor.FloorType.CompoundStructure.Layers)
			{
				ly.Thickness = h * (ly.Thickness / total);
			}
		}
		//**************** getflooratuais **************
		// Faz a identificação dos tipos de lajes atuais do projeto (mantém os tipos de laje atual).
		//**********************************************/
		public void getflooratuais()
		{
			// Indexes every element of category Floors by name, keeping the first one for each
			// name, so SecaoLaje reuses any type whose name already matches.
			ElementIterator it = m_revit.ActiveDocument.Elements;
			while (it.MoveNext())
			{
				Element fm = it.Current as Element;
				Autodesk.Revit.Category ctg = fm.Category;
				if (ctg == null) continue;
				if (ctg.Name != "Floors")
				{
					continue;
				}
				Autodesk.Revit.Symbols.FloorType fs = fm as Autodesk.Revit.Symbols.FloorType;
				if (!m_seclaj.ContainsKey(fm.Name))
				{
					m_seclaj.Add(fm.Name, fs);
				}
			}
		}

		//************** atualizalajes *************
		// faz a inclusão e atualização das lajes
		//******************************************
		public void atualizalajes(TextBox textbox, ProgressBar prg)
		{
			// The order is deletions, then alterations done as delete-and-recreate, then
			// creations; a failed creation is recorded in m_lista_erros.
			foreach (RSTLaje rstlaje in this.m_lajes_excluir)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Excluindo laje  : " + rstlaje.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				DeleteElemIdRevit(rstlaje.m_id);
			}
			prg.Parent.Update();
			// Faz a alteração das lajes
			foreach (RSTLaje rlj in m_lajes_alterar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Alterando laje  : " + rlj.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				DeleteElemIdRevit(rlj.m_id);
				// The level is found through m_level_by_id, which importfromtqs filled for every
				// listed slab.
				string nlev = m_level_by_id[rlj.m_id];
				Floor floor = CriarLaje(m_level[m_levelname[nlev]], rlj);
				if (floor == null)
				{
					ClasseErros cer = new ClasseErros(rlj.m_id, string.Format("Falha criando laje {0} no pavimento {1}", rlj.m_titulo, nlev));
					m_lista_erros.Add(cer);
				}
				else
				{
					ElementId idlaj = new ElementId();
					idlaj.Value = floor.Id.Value;
					if (!m_ref_ids.ContainsKey(rlj.m_id))
					{
						m_ref_ids.Add(rlj.m_id, idlaj);
					}
					// Holes are cut only when the slab has more than one contour.
					if (rlj.m_numctrnos > 1)
					{
						atualizafurosLajes(rlj, textbox, prg);
					}
				}
			}
			prg.Parent.Update();

			// Faz a inclusão das lajes
			foreach (RSTLaje rlj in m_lajes_criar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Criando laje  : " + rlj.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				string nlev = m_level_by_id[rlj.m_id];
				Floor floor = CriarLaje(m_level[m_levelname[nlev]], rlj);
				if (floor == null)
				{
					ClasseErros cer = new ClasseErros(rlj.m_id, string.Format("Falha criando laje {0} no pavimento {1}", rlj.m_titulo, nlev));
					m_lista_erros.Add(cer);
				}
				else
				{
					ElementId idlaj = new ElementId();
					idlaj.Value = floor.Id.Value;
					if (!m_ref_ids.ContainsKey(rlj.m_id))
					{
						m_ref_ids.Add(rlj.m_id, idlaj);
					}
					if (rlj.m_numctrnos > 1)
					{
						atualizafurosLajes(rlj, textbox, prg);
					}
				}
			}
			prg.Parent.Update();

		}
		public void atualizafurosLajes(RSTLaje rstlaje, TextBox textbox, ProgressBar prg)
		{
			textbox.AppendText(DateTime.Now.ToString() + " - Criando Furo em laje  : " + rstlaje.m_id + "\r\n");
			textbox.Update();
			prg.PerformStep();
			prg.Update();
			// Each contour from index 1 onwards becomes one opening in the floor mapped to this
			// slab's id, with its first m_numpontos points forming the polygon.
			for (int i = 1; i < rstlaje.m_numctrnos; i++)
			{
				XYZArray poli = new XYZArray();
				// Vamos identificar as coordenadas
				for (int j = 0; j < rstlaje.m_ctrnos[i].m_numpontos; j++)
				{
					XYZ xyz = new XYZ(rstlaje.m_ctrnos[i].m_coords[j].m_x, rstlaje.m_ctrnos[i].m_coords[j].m_y, rstlaje.m_ctrnos[i].m_coords[j].m_z);
					poli.Append(xyz);
				}
				ElementId elemId = new ElementId();
				elemId.Value = m_ref_ids[rstlaje.m_id].Value;
				Autodesk.Revit.Elements.Floor floor = m_revit.ActiveDocument.get_Element(ref elemId) as Autodesk.Revit.Elements.Floor;
				DrawOpeningInLajes(floor, poli);
			}
			prg.Parent.Update();
		}
		public Autodesk.Revit.Elements.Opening DrawOpeningInLajes(Autodesk.Revit.Elements.Floor laje, XYZArray polig)
		{
			Autodesk.Revit.Elements.Opening resp = null;
			Autodesk.Revit.Creation.Application creapp = m_revit.Create;
			CurveArray curvas = creapp.NewCurveArray();
			int i = 0;
			// Joins consecutive points while skipping zero-length edges, then closes the loop from
			// the last point to the first unless the two coincide. Example: 4 points give 3 edges
			// here plus the closing edge below.
			for (i = 0; i < polig.Size - 1; i++)
			{
				XYZ p1, p2;
				p1 = new XYZ(UTILREV.UtilRev.GeoCMP(polig[i].X), UTILREV.UtilRev.GeoCMP(polig[i].Y), UTILREV.UtilRev.GeoCMP(polig[i].Z));
				p2 = new XYZ(UTILREV.UtilRev.GeoCMP(polig[i + 1].X), UTILREV.UtilRev.GeoCMP(polig[i + 1].Y), UTILREV.UtilRev.GeoCMP(polig[i + 1].Z));
				if (UtilRev.CoordIguais(p1, p2))
				{
					continue;
				}
				Line l1 = creapp.NewLine(p1, p2, true);
				curvas.Append(l1);
			}
			XYZ p3, p4;
			p3 = new XYZ(UTILREV.UtilRev.GeoCMP(polig[polig.Size - 1].X), UTILREV.UtilRev.GeoCMP(polig[polig.Size - 1].Y), UTILREV.UtilRev.GeoCMP(polig[polig.Size - 1].Z));
			p4 = new XYZ(UTILREV.UtilRev.GeoCMP(polig[0].X), UTILREV.UtilRev.GeoCMP(polig[0].Y), UTILREV.UtilRev.GeoCMP(polig[0].Z));
			if (!UtilRev.CoordIguais(p3, p4))
			{
				Line l2 = creapp.NewLine(p3, p4, true);
				curvas.Append(l2);
			}
			// The opening is mapped under its own Revit id.
			resp = m_revit.ActiveDocument.Create.NewOpening(laje, curvas, true);
			ElementId idt = new ElementId();
			idt.Value = resp.Id.Value;
			if (!m_ref_ids.ContainsKey(idt.Value))
			{
				m_ref_ids.Add(idt.Value, idt);
			}
			return resp;
		}
		// Atualiza informações gerais do Projeto.
		public void atualizainfoprojetos(string titproj, string titcli)
		{
			// Writes the project and client names back, skipping any parameter that is absent.
			Parameter rvtparam;
			rvtparam = m_revit.ActiveDocument.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_NAME);
			if (rvtparam != null)
			{
				rvtparam.Set(titproj);
			}
			rvtparam = m_revit.ActiveDocument.ProjectInformation.get_Parameter(BuiltInParameter.CLIENT_NAME);
			if (rvtparam != null)
			{
				rvtparam.Set(titcli);
			}
		}
		//************** CriarNiveisModelador **************
		// Cria os pavimntos no modelador se for necessário
		// retorn o Level identificando a posição do pavimento
		//**************************************************
		public Autodesk.Revit.Elements.Level CriarNiveisModelador(int id, double elevation, string nome)
		{
			// Creates a level at the given elevation with its floor plan view and VALDEVIK
			// parameters, then registers it in m_level, m_levelname and m_ref_ids under the
			// VALDEVIK id.
			Autodesk.Revit.Document doc = m_revit.ActiveDocument;
			Autodesk.Revit.Elements.Level level = doc.Create.NewLevel(elevation);
			level.Name = nome;
			ElementId idorg = level.Id;
			// The plan view is made only when the new level can be found in the document.
			if (doc.get_Element(ref idorg) != null)
				m_revit.ActiveDocument.Create.NewViewPlan(nome, level, ViewType.FloorPlan);
			ParameterSet pset = level.Parameters;
			foreach (Parameter param in pset)
			{
				if (param.Definition.Name == "Name")
					param.Set(nome);
				else if (param.Definition.Name == "Elevation")
					param.Set(UtilRev.GeoCMP(elevation));
				else if (param.Definition.Name == RSTBase.TITULOTQS)
					param.Set(nome);
				else if (param.Definition.Name == RSTBase.UNIQUEIDTQS)
					param.Set(id);
			}
			if (!(m_level.ContainsKey(id))) m_level.Add(id, level);
			if (!m_levelname.ContainsKey(nome)) m_levelname.Add(nome, id);
			if (!m_ref_ids.ContainsKey(id)) m_ref_ids.Add(id, idorg);
			return level;
		}
		//************** atualizapavimentos *************
		// faz a inclusão e atualização do pavimentos
		//**********************************************
		public void atualizapavimentos(TextBox textbox, ProgressBar prg)
		{
			textbox.AppendText(DateTime.Now.ToString() + " - Atualizando as últimas informações necessárias para a importação, aguarde...\r\n");
			textbox.Update();
			// Floor types are indexed before any slab is created.
			getflooratuais();
			// O pavimento da vista ativa do revit não é excluído
			string nomvistaativa = m_revit.ActiveDocument.ActiveView.Name;

			foreach (RSTPav rstpav in this.m_pavimentos_excluir)
			{
				if (rstpav.m_nompav != nomvistaativa)
				{
					textbox.AppendText(DateTime.Now.ToString() + " - Excluindo pavimento = " + rstpav.m_nompav + " : " + rstpav.m_id + "\r\n");
					textbox.Update();
					prg.PerformStep();
					prg.Update();
					// Deletion needs the name in m_levelname and the id in m_ref_ids; both level
					// maps then drop their entries.
					Level le = this.m_level[m_levelname[rstpav.m_nompav]];
					if (le != null)
					{
						DeleteElemIdRevit(rstpav.m_id);
						m_levelname.Remove(rstpav.m_nompav);
						m_level.Remove(rstpav.m_id);
					}
				}
			}
			prg.Parent.Update();
			foreach (RSTPav rstpav in this.m_pavimentos_alterar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Verificando pavimento = " + rstpav.m_nompav + " : " + rstpav.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();

				// Altered pavements keep their Revit level, while the name, elevation and VALDEVIK
				// id parameters are overwritten.
				int oldid = this.m_levelname[rstpav.m_nompav];
				Level le = this.m_level[oldid];
				if (le != null)
				{
					ParameterSet pset = le.Parameters;
					foreach (Parameter param in pset)
					{
						if (param.Definition.Name == "Name")
						{
							// Verifica se o nome do projetista corresponde ao nome importado também
							// garante no Modelador que se o Nome for alterado no VALDEVIK também será alterado no Modelador.
							if (m_levelname.ContainsKey(rstpav.m_nompav))
							{
								// After renaming, the level is indexed again under the VALDEVIK id
								// and name, replacing the entry that was found by name.
								param.Set(rstpav.m_nompav);
								// Faz a remoção do nome antigo e id antigo caso o nome não exista.
								m_level.Remove(oldid);
								m_levelname.Remove(rstpav.m_nompav);
								if (!m_level.ContainsKey(rstpav.m_id))
								{
									// Insere o nome e o id antigo
									m_level.Add(rstpav.m_id, le);
									if (!m_levelname.ContainsKey(rstpav.m_nompav))
									{
										m_levelname.Add(rstpav.m_nompav, rstpav.m_id);
									}
								}
							}
							else param.Set(rstpav.m_nompav);
						}
						else if (param.Definition.Name == "Elevation")
						{
							param.Set(UtilRev.GeoCMP(rstpav.m_cota));
						}
						else if (param.Definition.Name == UNIQUEIDTQS)
							param.Set(rstpav.m_id);
					}
				}
			}
			prg.Parent.Update();
			foreach (RSTPav rstpav in this.m_pavimentos_criar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Criando pavimento = " + rstpav.m_nompav + " : " + rstpav.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				// CriarNiveisModelador already registers the new level, so the adds below run only
				// for keys it did not add.
				Level le = CriarNiveisModelador(rstpav.m_id, rstpav.m_cota, rstpav.m_nompav);
				if (le != null)
				{
					if (!(m_level.ContainsKey(rstpav.m_id)))
					{
						m_level.Add(rstpav.m_id, le);
						if (!m_levelname.ContainsKey(rstpav.m_nompav))
						{
							m_levelname.Add(rstpav.m_nompav, rstpav.m_id);
						}
						ElementId idx = new ElementId();
						idx.Value = le.Id.Value;
						if (!m_ref_ids.ContainsKey(rstpav.m_id)) m_ref_ids.Add(rstpav.m_id, idx);
					}
				}
			}
			prg.Parent.Update();
		}
		// *********************** Execute ******************
		// Método principal invocado pelo commando do revit
		// **************************************************
		public IExternalCommand.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			try
			{
				MessageBox.Show("ATENÇÃO: Esta é a versão beta de um produto em desenvolvimento. Como existem limitações nos sistemas envolvidos, é necessário que o engenheiro verifique os modelos transferidos.", "Aviso Importante");
				m_revit = commandData.Application;
				Autodesk.Revit.Document docrevit = m_revit.ActiveDocument;
				// A SuspendUpdating object is held while the dialog is open and is disposed when
				// it closes.
				Autodesk.Revit.SuspendUpdating ssupdating = new Autodesk.Revit.SuspendUpdating(docrevit);
				TelaInicial tel1 = new TelaInicial();
				tel1.m_gerenx = this;
				tel1.ShowDialog();
				ssupdating.Dispose();
				// A selection type of -1 from the dialog fails the command.
				if (tel1.tiposelecao == -1)
				{
					return Autodesk.Revit.IExternalCommand.Result.Failed;
				}
				if (tel1.tiposelecao != -1)
				{
					// Soma o numero de erros caso haja erros envolvidos com a construção do Model
					if (this.m_lista_erros.Count > 0)
					{
						// Errors collected during the run are listed; OK in that window returns
						// success, and any other result returns failure.
						TelaErros tl = new TelaErros();
						for (int i1 = 0; i1 < this.m_lista_erros.Count; i1++)
						{
							ListViewItem lstvitem = tl.lvErros.Items.Add(this.m_lista_erros[i1].ID.ToString());
							lstvitem.SubItems.Add(this.m_lista_erros[i1].erro);

						}
						if (tl.ShowDialog() == DialogResult.OK)
						{
							return Autodesk.Revit.IExternalCommand.Result.Succeeded;
						}
						return Autodesk.Revit.IExternalCommand.Result.Failed;
					}
				}
				return Autodesk.Revit.IExternalCommand.Result.Succeeded;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				message = "Erro interno no processamento do comando";
				return Autodesk.Revit.IExternalCommand.Result.Failed;
			}
		}

		// Faz a atribuição de um parametro no sistema Revit.
		public bool SetNewParameterToElements()
		{
			// Makes sure the shared parameter file has a VALDEVIKParameters group holding
			// UNIQUEIDTQS as an integer and TITULOTQS as text. Each is then bound as an instance
			// parameter on framing, floors, columns, levels and foundations, and the method
			// returns true only when both bindings were inserted.
			DefinitionFile defi = AccessOrCreateExternalSharedParameterFile();
			if (null == defi)
				return false;
			DefinitionGroups defs = defi.Groups;
			DefinitionGroup defg = null;
			defg = defs["VALDEVIKParameters"];
			if (null == defg)
			{
				defs.Create("VALDEVIKParameters");
				defg = defs["VALDEVIKParameters"];
			}
			Definition defp = defg.Definitions[UNIQUEIDTQS];
			if (null == defp)
			{
				defg.Definitions.Create(UNIQUEIDTQS, ParameterType.Integer);
				defp = defg.Definitions[UNIQUEIDTQS];
			}
			CategorySet cats = m_revit.Create.NewCategorySet();
			Autodesk.Revit.Category vigas = null;
			Autodesk.Revit.Category floors = null;
			Autodesk.Revit.Category pilares = null;
			Autodesk.Revit.Category niveis = null;
			Autodesk.Revit.Category fundacoes = null;

			vigas = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_StructuralFraming];
			floors = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_Floors];
			pilares = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_StructuralColumns];
			niveis = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_Levels];
			fundacoes = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_StructuralFoundation];

			cats.Insert(vigas);
			cats.Insert(floors);
			cats.Insert(pilares);
			cats.Insert(niveis);
			cats.Insert(fundacoes);

			InstanceBinding instParam = m_revit.Create.NewInstanceBinding(cats);
			bool b1 = m_revit.ActiveDocument.ParameterBindings.Insert(defp, instParam);
			Definition defp2 = defg.Definitions[TITULOTQS];
			if (null == defp2)
			{
				defg.Definitions.Create(TITULOTQS, ParameterType.Text);
				defp2 = defg.Definitions[TITULOTQS];
			}
			CategorySet cats2 = m_revit.Create.NewCategorySet();
			Autodesk.Revit.Category vigas2 = null;
			Autodesk.Revit.Category floors2 = null;
			Autodesk.Revit.Category pilares2 = null;
			Autodesk.Revit.Category niveis2 = null;
			Autodesk.Revit.Category fundacoes2 = null;

			vigas2 = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_StructuralFraming];
			floors2 = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_Floors];
			pilares2 = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_StructuralColumns];
			niveis2 = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_Levels];
			fundacoes2 = m_revit.ActiveDocument.Settings.Categories[BuiltInCategory.OST_StructuralFoundation];

			cats2.Insert(vigas2);
			cats2.Insert(floors2);
			cats2.Insert(pilares2);
			cats2.Insert(niveis2);
			cats2.Insert(fundacoes2);

			InstanceBinding instParam2 = m_revit.Create.NewInstanceBinding(cats2);
			bool b2 = m_revit.ActiveDocument.ParameterBindings.Insert(defp2, instParam2);
			return (b1 && b2);
		}

		private DefinitionFile AccessOrCreateExternalSharedParameterFile()
		{
			// The shared parameter file lives next to the running executable. An empty file is
			// created when it is absent, and the file is then set as the shared parameter file and
			// opened.
			string strAssemblyPath = System.Windows.Forms.Application.ExecutablePath;
			string strCommandsPath = Path.GetDirectoryName(strAssemblyPath);
			strCommandsPath += "\\VALDEVIKSharedParameters.txt";
			DefinitionFile resp = null;
			// Se Existir o arquivo txt, use-o
			FileInfo fileinf = new FileInfo(strCommandsPath);
			if (!fileinf.Exists)
			{
				FileStream fs = File.Create(strCommandsPath);
				fs.Close();
			}
			m_revit.Options.SharedParametersFilename = strCommandsPath;
			resp = m_revit.OpenSharedParameterFile();
			return resp;
		}

		// Faz a identificação dos elementos que ainda não possui uma identificação única
		public int SetIDSpecif(Element component)
		{
			// Returns the element's VALDEVIK id: a stored nonzero value is kept, while 0 is
			// replaced by the Revit element id. Either way, the id is mapped to the element in
			// m_ref_ids if not yet present. The method returns 0 when the element has no
			// UNIQUEIDTQS parameter.
			ParameterSet ps = component.Parameters;
			System.Collections.IEnumerator en = ps.GetEnumerator();
			int resp = 0;
			en.Reset();
			bool success = en.MoveNext();
			while (success)
			{
				Parameter par = en.Current as Parameter;
				Definition defi = par.Definition;
				if (null == defi)
				{
					success = en.MoveNext();
					continue;
				}
				if (UNIQUEIDTQS == defi.Name)
				{
					if (0 == par.AsInteger())
					{
						par.Set(component.Id.Value);
						resp = component.Id.Value;
						if (!m_ref_ids.ContainsKey(component.Id.Value)) m_ref_ids.Add(component.Id.Value, component.Id);
					}
					else
					{
						resp = par.AsInteger();
						if (!m_ref_ids.ContainsKey(par.AsInteger())) m_ref_ids.Add(par.AsInteger(), component.Id);
					}
					break;
				}
				else if (TITULOTQS == defi.Name)
				{
					// The title parameter is written with its own value; only a title seen before
					// UNIQUEIDTQS is touched, because the loop stops there.
					par.Set(par.AsString());
				}
				success = en.MoveNext();
			}
			return resp;
		}
		// ******************* Gravar **************************
		// Faz a atualizacao dos ids e efetua a gravação dos dados
		// *****************************************************
		public bool Gravar(RSTDat rstdat)
		{
			// Refreshes the derived data before serialising.
			rstdat.Atualizar();
			FileStream fw = null;
			try
			{
				fw = new FileStream(m_nomarqxml, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
				if (fw == null)
				{
					m_msgerro = string.Format("Não abri [{0}] para gravação", m_nomarqxml);
					return false;
				}
				// PegarTipos gives the additional types the serializer must know beyond RSTDat,
				// and reading uses the same set.
				Type[] tipos = VALDEVIK.BELSAVIK.InterfaceModelador.RSTDat.PegarTipos();
				System.Xml.Serialization.XmlSerializer x_serial = new System.Xml.Serialization.XmlSerializer(typeof(RSTDat), tipos);
				x_serial.Serialize(fw, rstdat);
				fw.Close();
			}
			catch (Exception ey)
			{
				// On any failure the stream is closed and m_msgerro receives the file name and the
				// exception text.
				if (fw != null) fw.Close();
				m_msgerro = string.Format("Erro na gravação do arquivo [{0}]", m_nomarqxml);
				m_msgerro += ey.Message;
				return false;
			}
			return true;
		}
		// *********************** Ler *************************
		// Faz a leitura do arquivo xml que contém o motor da base de dados
		// Retorna TRUE no caso de encontrar o arquivo e conseguir processar ler o arquivo XML
		// e FALSE para o caso contrario.
		// *****************************************************
		public bool Ler(ref RSTDat rstdat)
		{
			//***** Deve limpar a lista antes do deserialize ************
			rstdat.Limpar();
			// The caller's object is emptied first and then replaced by the deserialised one
			// through the ref parameter.
			FileStream fr = null;
			try
			{
				fr = new FileStream(m_nomarqxml, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
				if (fr == null)
				{
					m_msgerro = string.Format("Não abri [{0}] para leitura", m_nomarqxml);
					return false;
				}
				Type[] tipos = VALDEVIK.BELSAVIK.InterfaceModelador.RSTDat.PegarTipos();
				System.Xml.Serialization.XmlSerializer x_serial = new System.Xml.Serialization.XmlSerializer(typeof(RSTDat), tipos);
				rstdat = (RSTDat)x_serial.Deserialize(fr);
				fr.Close();
				if (this.m_teste) rstdat.Imprimir();

			}
			catch (Exception ey)
			{
				if (fr != null) fr.Close();
				m_msgerro = string.Format("Erro na leitura do arquivo [{0}]", m_nomarqxml);
				m_msgerro += ey.Message;
				return false;
			}
			// Lê os dados e atualiza informações que facilitem o processamento
			rstdat.Atualizar();
			// Atualizar runs only after a successful read.
			return true;
		}
		/// <summary>
		/// Faz a definição da seção de uma fundação considerando os parâmetros LAR, ALT e COM.
		/// </summary>
		/// <param name="rstfund"></param>
		/// <returns></returns>
		public Autodesk.Revit.Symbols.FamilySymbol SecaoFundacao(RSTFund rstfund)
		{
			// Procura se a fundação já é definida na família.
			if (rstfund.m_famsym.Length > 0)
			{
				if (m_secfundac.ContainsKey(rstfund.m_famsym))
				{
					Autodesk.Revit.Symbols.FamilySymbol famfound = m_secfundac[rstfund.m_famsym];
					// A named foundation type is reused when it exists. Otherwise the type is
					// looked up or made by its size, for example "VALDEVIK 100.0 x 120.0 x 50.0".
					if (famfound != null) return famfound;
				}
			}
			double br = rstfund.m_alarg;
			double hv = rstfund.m_compr;
			double hb = rstfund.m_altur;
			string descsec = String.Format("VALDEVIK {0:F1} x {1:F1} x {2:F1}", br, hv, hb);
			if (m_secfundac.ContainsKey(descsec))
			{
				return m_secfundac[descsec];
			}
			// Without a template, the foundation family is loaded; if that fails, the user is told
			// and no type is returned.
			if (m_fundac_temp == null)
			{
				m_fundac_temp = m_secoespil.CarregarFamilia(m_revit, RSTFund.SECFUNDRST);
			}
			if (m_fundac_temp == null)
			{
				MessageBox.Show("Família de fundações não carregada - não é possível criar fundações");
				return null;
			}
			// The new type copies the template, receives the three sizes and the title, and is
			// indexed under its size name for reuse.
			Autodesk.Revit.Symbols.FamilySymbol newsymbol = (Autodesk.Revit.Symbols.FamilySymbol)this.m_fundac_temp.Duplicate(descsec);
			ParameterSet pset = newsymbol.Parameters;
			foreach (Parameter param in pset)
			{
				if (param.Definition.Name == RSTFund.PARAMCOM)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(hv));
				}
				else if (param.Definition.Name == RSTFund.PARAMLAR)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(br));
				}
				else if (param.Definition.Name == RSTFund.PARAMALT)
				{
					param.Set(UTILREV.UtilRev.GeoCMP(hb));
				}
				else if (param.Definition.Name == RSTBase.TITULOTQS)
				{
					param.Set(rstfund.m_titulo);
				}
			}
			m_secfundac.Add(descsec, newsymbol);
			return newsymbol;
		}

		/// <summary>
		/// Faz a atualização das fundações no modelador
		/// </summary>
		/// <param name="textbox"></param>
		/// <param name="prg"></param>
		public void atualizafundacoes(TextBox textbox, ProgressBar prg)
		{
			// The order is deletions, then alterations done as delete-and-recreate, then
			// creations, with each new instance mapped under its VALDEVIK id.
			foreach (RSTFund rstfund in this.m_fundacoes_excluir)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Excluindo fundação  : " + rstfund.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				DeleteElemIdRevit(rstfund.m_id);
			}
			prg.Parent.Update();
			// Faz a alteração das fundações
			foreach (RSTFund rstfund in this.m_fundacoes_alterar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Alterando fundação  : " + rstfund.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				DeleteElemIdRevit(rstfund.m_id);
				FamilyInstance fundac = CriarFundacao(rstfund);
				if (fundac == null)
				{
					continue;
				}
				ElementId elemId = new ElementId();
				elemId.Value = fundac.Id.Value;
				if (!m_ref_ids.ContainsKey(rstfund.m_id))
				{
					m_ref_ids.Add(rstfund.m_id, elemId);
				}
			}
			prg.Parent.Update();
			// Faz a inclusão de fundações
			foreach (RSTFund rstfund in this.m_fundacoes_criar)
			{
				textbox.AppendText(DateTime.Now.ToString() + " - Criando fundação  : " + rstfund.m_id + "\r\n");
				textbox.Update();
				prg.PerformStep();
				prg.Update();
				FamilyInstance fundac = CriarFundacao(rstfund);
				if (fundac == null)
				{
					continue;
				}
				ElementId elemId = new ElementId();
				elemId.Value = fundac.Id.Value;
				if (!m_ref_ids.ContainsKey(rstfund.m_id))
				{
					m_ref_ids.Add(rstfund.m_id, elemId);
				}
			}
			prg.Parent.Update();
		}

		//**** Funções para teste ************
		public void ImprimirFinal()
		{
			// This and the tracing helpers below return at once unless m_teste is set;
			// ImprimirLineList has no such check and relies on its callers' checks.
			if (!this.m_teste) return;
			Debug.Print("===Final da extração====");
		}
		public void ImprimirInfoElem(Element elem)
		{
			if (!this.m_teste) return;
			Debug.Print("Extraindo [{0}] [{1}]", elem.GetType(), elem.Name);
		}
		public void ImprimirFamilia(Autodesk.Revit.Elements.Family fm)
		{
			if (!this.m_teste) return;
			Debug.Print("Família [{0}]", fm.Name);
		}
		public void ImprimirFamilySymbol(Autodesk.Revit.Symbols.FamilySymbol fs)
		{
			if (!this.m_teste) return;
			Autodesk.Revit.Category ctg = fs.Category;
			string strcat = ctg == null ? "Indef" : ctg.Name;
			Debug.Print("   Símbolo [{0}] cat [{1}] id [{2}]", fs.Name, strcat, fs.Id.Value);
		}
		public void ImprimirPavimento(Autodesk.Revit.Elements.Level level)
		{
			if (!this.m_teste) return;
			Debug.Print("Pavimento [{0}] Cota [{1}] id [{2}]", level.Name, UTILREV.UtilRev.GeoPCM(level.Elevation), level.Id.Value);
		}
		public void ImprimirTipoLaje(Autodesk.Revit.Symbols.FloorType tipolaje)
		{
			if (!this.m_teste) return;
			Debug.Print("TipoLaje [{0}] id [{1}]", tipolaje.Name, tipolaje.Id.Value);
		}
		public void ImprimirLaje(Autodesk.Revit.Elements.Floor floor)
		{
			if (!this.m_teste) return;
			Autodesk.Revit.Symbols.FloorType tipolj = floor.FloorType;
			Autodesk.Revit.Elements.Level level = floor.Level;
			string strlevel = level == null ? "Indef" : level.Name;
			Debug.Print("Laje [{0}] floortype [{1}] tipoid [{2}] level [{3}]", floor.Name, tipolj.Name, tipolj.Id.Value, strlevel);
		}
		public void ImprimirInfoParam(string nomsub, Autodesk.Revit.Parameter param)
		{
			if (!m_teste) return;
			Debug.Print("{0} [{1}] [{2}]", nomsub, param.Definition.Name.ToString(), param.AsString());
		}
		public void ImprimirInstance(Autodesk.Revit.Application aplic, string tipo, FamilyInstance inst)
		{
			if (!m_teste) return;
			// Traces the category, structural type, level, material, symbol, location, geometry,
			// profile, parameters and analytical curves of an instance.
			string strcat = inst.Category == null ? "Indef" : inst.Category.Name;
			Autodesk.Revit.Elements.Level lvl = inst.Level;
			string levelname = lvl == null ? "Indef" : lvl.Name;
			Debug.Print("{0} [{1}] cat [{2}] type [{3}] level [{4}]", tipo, inst.Name, strcat, inst.StructuralType, levelname);
			Autodesk.Revit.Structural.Enums.Material material = inst.Material;
			Debug.Print("   material [{0}]", material);
			Autodesk.Revit.Symbols.FamilySymbol sym1 = inst.Symbol;
			if (sym1 != null)
			{
				Debug.Print("   simb [{0}] id [{1}]", sym1.Name, sym1.Id.Value);
			}
			ImprimirLocation(inst.Location);
			ImprimirGeometria(inst);
			ImprimirPerfil(inst);
			ImprimirParametros(inst.Parameters);
			ImprimirAnalitico(aplic, inst);
		}
		// Enquanto não for verificada a necessidade de imprimir os parametros (piorar desempenho) não ativar
		public void ImprimirParametros(ParameterSet param)
		{
			if (!m_teste) return;
			// Each parameter's value is read through PegarValorParametro, and null prints as
			// Indef.
			ParameterSetIterator iter2 = param.ForwardIterator();
			while (iter2.MoveNext())
			{
				Parameter pr2 = iter2.Current as Parameter;
				object val = UTILREV.UtilRev.PegarValorParametro(pr2);
				string v2 = val == null ? "Indef" : val.ToString();
				Debug.Print("   par [{0}]=[{1}]", pr2.Definition.Name, v2);
			}
		}

		// Enquanto não for verificada a necessidade de imprimir a geometria (piorar desempenho) não ativar
		// só imprime a geometria caso encontre uma linha.
		public void ImprimirGeometria(Element elem)
		{
			if (!this.m_teste) return;
			// Prints each line of the element geometry returned by PegarGeometriaElem, converted
			// with GeoPCM.
			List<Line> lstlines = UtilRev.PegarGeometriaElem(m_revit, elem);
			if (lstlines == null) return;
			int nls = lstlines.Count;
			for (int i = 0; i < nls; i++)
			{
				Line ln = lstlines[i];
				XYZ ptin = ln.get_EndPoint(0);
				XYZ ptfm = ln.get_EndPoint(1);
				Debug.Print("      geom linha {0:F0},{1:F0},{2:F0} {3:F0},{4:F0},{5:F0} ", UtilRev.GeoPCM(ptin.X), UtilRev.GeoPCM(ptin.Y), UtilRev.GeoPCM(ptin.Z),
				  UtilRev.GeoPCM(ptfm.X), UtilRev.GeoPCM(ptfm.Y), UtilRev.GeoPCM(ptfm.Z));
			}
		}
		/// <summary>
		/// Para fins de debug imprimir o corte se ele existir.
		/// </summary>
		/// <param name="inst"></param>
		public void ImprimirPerfil(FamilyInstance inst)
		{
			if (!this.m_teste) return;
			List<Line> linelist = UtilRev.PegarPerfilInst(m_revit, inst);
			ImprimirLineList("ImprimirPerfil", linelist);
		}
		/// <summary>
		/// Faz a impressão da lista de linhas em testes.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="linelist"></param>
		public void ImprimirLineList(string msg, List<Line> linelist)
		{
			// Null lists and null entries are skipped.
			if (linelist == null) return;
			int n1 = linelist.Count;
			for (int i = 0; i < n1; i++)
			{
				Line ln1 = linelist[i];
				if (ln1 == null)
				{
					continue;
				}
				XYZ pt1 = ln1.get_EndPoint(0);
				XYZ pt2 = ln1.get_EndPoint(1);
				Debug.Print("      [{0}] {1:F0},{2:F0},{3:F0} {4:F0},{5:F0},{6:F0}", msg, UtilRev.GeoPCM(pt1.X), UtilRev.GeoPCM(pt1.Y), UtilRev.GeoPCM(pt1.Z),
				  UtilRev.GeoPCM(pt2.X), UtilRev.GeoPCM(pt2.Y), UtilRev.GeoPCM(pt2.Z));
			}
		}


		// Enquanto não for verificada a necessidade de imprimir a localização (piorar desempenho) não ativar
		public void ImprimirLocation(Autodesk.Revit.Location loc)
		{
			if (!this.m_teste) return;
			// Curve locations print their points; otherwise the location point and its angle in
			// degrees are printed.
			XYZArray xyvs = UtilRev.PegarLocationCurve(loc);
			if (xyvs != null)
			{
				foreach (XYZ xyz in xyvs)
				{
					Debug.Print(
					  "   xyz={0,7:F0},{1,7:F0},{2,7:F0}",
					  UtilRev.GeoPCM(xyz.X),
					  UtilRev.GeoPCM(xyz.Y),
					  UtilRev.GeoPCM(xyz.Z)
					  );
				}
			}
			else
			{
				XYZ xyz = new XYZ();
				double angincln = 0;
				if (UtilRev.PegarLocationPoint(loc, ref xyz, ref angincln))
				{
					Debug.Print(
					  "   INSERÇÃO {0,7:F0},{1,7:F0},{2,7:F0} ang={3}",
					  UtilRev.GeoPCM(xyz.X),
					  UtilRev.GeoPCM(xyz.Y),
					  UtilRev.GeoPCM(xyz.Z),
					  angincln * 180.0 / GeomCS.CGeom.PI
					  );
				}
			}
		}
		public void ImprimirAnalitico(Autodesk.Revit.Application aplic, FamilyInstance inst)
		{
			if (!this.m_teste) return;
			// Only analytical frames have their curves printed; other analytical model types are
			// ignored.
			Autodesk.Revit.Structural.AnalyticalModel analmod = inst.AnalyticalModel;
			if (analmod == null) return;
			if (analmod.GetType() != typeof(Autodesk.Revit.Structural.AnalyticalModelFrame)) return;
			Autodesk.Revit.Structural.AnalyticalModelFrame amodframe = (Autodesk.Revit.Structural.AnalyticalModelFrame)(analmod);
			if (amodframe != null)
			{
				Autodesk.Revit.Geometry.CurveArray carr = amodframe.Curves;
				if (carr == null) return;
				// Adquire a listagem dos segmentos de reta
				List<Line> lst1 = UtilRev.PegarListLine(aplic, carr);
				// Vai debugar a lista de objetos
				ImprimirLineList("ImprimirAnalitico", lst1);
			}
		}

	}
}
