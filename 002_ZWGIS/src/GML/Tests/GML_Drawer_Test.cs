/*
 * Tests GML import and drawing by importing GML and checking how many CAD entities result. The
 * suite registers only the sample-file case. That case runs GML_Importer on a file with inversion
 * on, checks the count, and checks that the first two entities read back as initialized GML
 * entities. The other two cases take their GML from an inline Text property and use _drawer, drawn
 * and tr from T_ImportGML_TestCase. They compare _drawer.Drawn.Count with the geometries in that
 * text and recolor the drawn entities.
 */
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWTests;
using ZWLibrary;
using static GML.GML_Constants;

namespace ZWGIS.GML.Tests
{
    public class T_GMLDrawer : T_TestSuite
    {
        public override ErrorStatus Initialize()
        {
            // Only the sample-file case is registered here; the two inline cases are not added to
            // this suite.
            _tests.Add(typeof(T_GML_DrawSampleGesut));
            return ErrorStatus.OK;
        }

    }

    class T_GML_DrawSampleGesut : T_TestCase
    {
        /// <summary>
        /// Public, so the source file can be set to another path before Evaluate runs.
        /// </summary>
        public string Path = @"b:\ZWGeo\2024\0.00\Tests\#98\gesut_GML.gml";

        public override void Evaluate()
        {
            // The second argument is the inverted flag, the same one ZWWFS_Import_Form passes from
            // its Inverted setting.
            GML_Importer im = new GML_Importer(Path, true);
            im.Evaluate();
            var e = im.Drawn;
            // The expected 34 holds only for that sample file; changing the file means updating
            // this number.
            ZWAssert.Equals(e.Count, 34, ErrorStatus.InvalidInput);
            // Only the first two ids are checked, so e[1] needs at least two drawn entities.
            ZWAssert.True(new GML_Entity(e[0]).IsInitialized());
            ZWAssert.True(new GML_Entity(e[1]).IsInitialized());
        }

    }
  
    /// <summary>
    /// Draws inline GML with one polygon and one curve, and keeps the result in the drawing through
    /// Finalize.
    /// </summary>
    class T_GML_DrawComplex : T_ImportGML_TestCase
    {
        /// <summary>
        /// One feature with two geometries: a Polygon whose exterior ring has five positions (the
        /// last repeats the first) and a Curve with one two-point segment.
        /// </summary>
        internal override string Text => @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:egb=""urn: gugik: specyfikacje: gmlas: ewidencjaGruntowBudynkow: 1.0"" 
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                xmlns:xlink=""http://www.w3.org/1999/xlink"" 
                gml:id=""featureCollection"">
                 <gml:featureMember>
		          <egb:EGB_ObiektTrwaleZwiazanyZBudynkiem gml:id=""PL.PZGiK.5018.EGiB_6cf5ce2d-97df-4d7d-983e-a345eaeeca68_2019-10-29T22-09-24"">
                   <gml:identifier codeSpace = ""http://iip.gov.pl"" > urn:pzgik:id:PL.PZGiK.5018.EGiB:6cf5ce2d-97df-4d7d-983e-a345eaeeca68:2019-10-29T22:09:24 </gml:identifier>
                    <egb:idIIP>
                     <bt:BT_Identyfikator>
                      <bt:lokalnyId>6cf5ce2d-97df-4d7d-983e-a345eaeeca68</bt:lokalnyId>
                      <bt:przestrzenNazw>PL.PZGiK.5018.EGiB</bt:przestrzenNazw>
                      <bt:wersjaId>2019-10-29T22:09:24</bt:wersjaId>
                     </bt:BT_Identyfikator>
                    </egb:idIIP>
                    <egb:startObiekt>2019-10-25T01:26:11</egb:startObiekt>
                    <egb:startWersjaObiekt>2019-10-29T22:09:24</egb:startWersjaObiekt>
                    <egb:podstawaPrawnaUtworzeniaWersjiObiektu xlink:href = ""urn:pzgik:id:PL.PZGiK.5018.EGiB:5e1b99b9-6e57-4bb9-a315-d35795c7bfdd""/>
                    <egb:geometria>
                     <gml:Polygon gml:id=""geom.c06797a6-b4ed-4a80-ab3c-2b010cad9f65"" srsName = ""urn:ogc:def:crs:EPSG::2177"">
                      <gml:exterior>
                       <gml:LinearRing>
                        <gml:posList> 5507557.06 6578343.9 5507556.57 6578342.61 5507558.13 6578342.02 5507558.62 6578343.31 5507557.06 6578343.9 </gml:posList>
                       </gml:LinearRing>
                      </gml:exterior>
                     </gml:Polygon>
                    </egb:geometria>
                   <egb:rodzajObiektuZwiazanegoZBudynkiem> 4 </egb:rodzajObiektuZwiazanegoZBudynkiem>
                   <egb:poliliniaKierunkowa>
                    <gml:Curve gml:id=""geom.398c9f47-3027-445a-9b14-0cfeeaaa4d23"" srsName=""urn:ogc:def:crs:EPSG::2177"">
                     <gml:segments>
                      <gml:LineStringSegment>
                       <gml:posList> 5507556.57 6578342.61 5507553.03 6578333.26 </gml:posList>
                      </gml:LineStringSegment>
                     </gml:segments>
                    </gml:Curve>
                   </egb:poliliniaKierunkowa>
                   <egb:budynekZElementamiTrwaleZwiazanymi xlink:href=""urn:pzgik:id:PL.PZGiK.5018.EGiB:240a83bd-c9e1-4e70-8129-a7316140146a""/>
                  </egb:EGB_ObiektTrwaleZwiazanyZBudynkiem>
                 </gml:featureMember>
                </gml:FeatureCollection>";
        public override void Evaluate()
        {
            // Two means one drawn object for the Polygon and one for the Curve.
            ZWAssert.Equals(_drawer.Drawn.Count, 2);
            // Colors the drawn entities with index 2 inside tr, which Finalize commits.
            new Entities(drawn).SetColor(2, tr);
        }

        public override ErrorStatus Finalize()
        {
            // Commits the shared transaction so the drawn entities and their color are kept, then
            // zooms to the drawing extents to show them.
            tr.Commit();
            Zoom.Extends();
            return ErrorStatus.OK;
        }
    }
    /// <summary>
    /// Draws two cartographic labels where only one has a leader line; unlike T_GML_DrawComplex, it
    /// colors in Initialize and does not override Finalize.
    /// </summary>
    class T_GML_DrawLabelWithLeader : T_ImportGML_TestCase
    {
        /// <summary>
        /// Two labels, each with text, font and a Point; only the first also has a leader Curve of
        /// three positions.
        /// </summary>
        internal override string Text => @"<?xml version=""1.0"" encoding=""UTF-8""?>
				   <gml:FeatureCollection 
					xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
					xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
					xmlns:egb=""urn: gugik: specyfikacje: gmlas: ewidencjaGruntowBudynkow: 1.0"" 
					xmlns:gml=""http://www.opengis.net/gml/3.2""
					xmlns:xlink=""http://www.w3.org/1999/xlink"" 
					gml:id=""featureCollection"">
				<gml:featureMember>
				 <bt:KR_ObiektKarto gml:id=""KR_ObiektKarto.4379309"">
				  <gml:identifier codeSpace=""http://iip.gov.pl""> 4379309 </gml:identifier>
				   <bt:mianownikSkali> 500 </bt:mianownikSkali>
					<bt:kodKarto> SUPS01_05 </bt:kodKarto>
					 <bt:geometriaKarto/>
					  <bt:etykieta>
					   <bt:KR_Etykieta>
						<bt:tekst> 444.37 </bt:tekst>
						 <bt:czcionka>
						  <bt:KR_KrojPisma>
						   <bt:nazwaCzcionki> Arial </bt:nazwaCzcionki>
						   <bt:wysCzcionki> 4 </bt:wysCzcionki>
						   <bt:pogrubienie> false </bt:pogrubienie>
						   <bt:kursywa> true </bt:kursywa>
						   <bt:podkreslenie> false </bt:podkreslenie>
						   <bt:kolor> 128 </bt:kolor>
						   <bt:kolor> 51 </bt:kolor>
						   <bt:kolor> 0 </bt:kolor>
						  </bt:KR_KrojPisma>
						 </bt:czcionka>
						 <bt:geometriaKarto>
						  <gml:Point gml:id=""geom.83b452ad-ccba-406c-9a0d-f35f4c08160b"" srsName=""urn:ogc:def:crs:EPSG::2177"">
						   <gml:pos> 5507413.21 6578402.24 </gml:pos>
						  </gml:Point>
						 </bt:geometriaKarto>
						 <bt:odnosnik>
						  <gml:Curve gml:id=""geom.cf243d96-eb01-487d-8e64-6a86616647af"" srsName=""urn:ogc:def:crs:EPSG::2177"">
						   <gml:segments>
							<gml:LineStringSegment>
							 <gml:posList> 5507415.95 6578402.15 5507413.21 6578402.24 5507413.21 6578403.24 </gml:posList>
							</gml:LineStringSegment>
						   </gml:segments>
						  </gml:Curve>
						 </bt:odnosnik>
						 <bt:katObrotu> 90.0000 </bt:katObrotu>
						 <bt:justyfikacja> 1 </bt:justyfikacja>
						</bt:KR_Etykieta>
					   </bt:etykieta>
					   <bt:etykieta>
						<bt:KR_Etykieta>
						<bt:tekst> 442.83 </bt:tekst>
						<bt:czcionka>
						 <bt:KR_KrojPisma>
						  <bt:nazwaCzcionki> Arial </bt:nazwaCzcionki>
						  <bt:wysCzcionki> 4 </bt:wysCzcionki>
						  <bt:pogrubienie> false </bt:pogrubienie>
						  <bt:kursywa> true </bt:kursywa>
						  <bt:podkreslenie> false </bt:podkreslenie>
						  <bt:kolor> 128 </bt:kolor>
						  <bt:kolor> 51 </bt:kolor>
						  <bt:kolor> 0 </bt:kolor>
						 </bt:KR_KrojPisma>
						</bt:czcionka>
						<bt:geometriaKarto>
						 <gml:Point gml:id=""geom.a4cce733-ec54-41b0-a8d7-adffa4ed9a73"" srsName=""urn:ogc:def:crs:EPSG::2177"">
						  <gml:pos> 5507412.41 6578402.24 </gml:pos>
						 </gml:Point>
						</bt:geometriaKarto>
						<bt:katObrotu> 90.0000 </bt:katObrotu>
						<bt:justyfikacja> 7 </bt:justyfikacja>
					   </bt:KR_Etykieta>
					  </bt:etykieta>
					  <bt:katObrotu> 90.0000 </bt:katObrotu>
					  <bt:obiektPrzedstawiany>
					  <bt:BT_ReferencjaDoObiektu>
					  <bt:idIIP>
					  <bt:BT_Identyfikator>
					  <bt:lokalnyId> b1512292 - 900c - 46ad - 97a9 - 9bb2d3ee987b </bt:lokalnyId>
					  <bt:przestrzenNazw> PL.PZGiK.7828.GESUT </bt:przestrzenNazw>
					  <bt:wersjaId> 2020 - 03 - 11T11: 12:37 </bt:wersjaId>
					 </bt:BT_Identyfikator>
					</bt:idIIP>
				   </bt:BT_ReferencjaDoObiektu>
				  </bt:obiektPrzedstawiany>
				 </bt:KR_ObiektKarto>
				</gml:featureMember>
			   </gml:FeatureCollection>";
        public override ErrorStatus Initialize()
        {
            // The base setup runs first, so drawn holds the imported entities before they get
            // color index 1; OK is returned whatever base.Initialize reported.
            base.Initialize();
            new Entities(drawn).SetColor(1, tr);
            return ErrorStatus.OK;
        }
        public override void Evaluate()
        {
            // Three means the two label Points plus the first label's leader Curve, one drawn
            // object each.
            int expectedCount = 3;
            ZWAssert.Equals(_drawer.Drawn.Count, expectedCount);
        }
    }

}
