/*
 * Imports a fixed GML document holding one cartographic feature whose MultiCurve has 24 members,
 * then reads the drawn entities back into XML. It checks the entity count, the feature id, the
 * MultiCurve id, and the ids of the first and last curves. It also expects the per-entity reader
 * to return empty text for the first drawn entity. Finalize recolors every drawn entity and
 * commits the transaction tr that Evaluate also uses. The derived group test reuses this input and
 * its drawn entities.
 */
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using ZWTests;
using static GML.XML_NamespacesReader;

namespace ZWGIS.GML.Tests
{
    /// <summary>
    /// Internal because no access modifier is given. T_GML_GroupFromComplexMember derives from it
    /// and reuses the same Text and drawn entities, so changes to the input also affect that test.
    /// </summary>
    class T_GML_ReadDataFromComplexMember : T_ImportGML_TestCase
    {
        /// <summary>
        /// Color value handed to Entities.SetColor in Finalize; being expression-bodied with no
        /// backing field, every read returns 140.
        /// </summary>
        public int BLUE => 140;

        /// <summary>
        /// Verbatim string, so every attribute quote is doubled. The root declares all namespace
        /// prefixes, with gml bound to GML 3.2. The single featureMember holds one KR_ObiektKarto
        /// whose MultiCurve has 24 curveMember elements, each a Curve with one LineStringSegment of
        /// two positions. The gml:id values of the feature, the MultiCurve and the first and last
        /// Curve are repeated as literals in Evaluate, so editing them here needs matching edits
        /// there.
        /// </summary>
        internal override string Text => @"<?xml version=""1.0"" encoding=""UTF-8""?>
<gml:FeatureCollection xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0""
                       xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                       xmlns:ges=""urn:gugik:specyfikacje:gmlas:geodezyjnaEwidencjaSieciUzbrojeniaTerenu:1.0""
                       xmlns:egb=""urn:gugik:specyfikacje:gmlas:ewidencjaGruntowBudynkow:1.0""
                       xmlns:rcw=""urn:gugik:specyfikacje:gmlas:rejestrCenIWartosciNieruchomosci:1.0""
                       xmlns:os=""urn:gugik:specyfikacje:gmlas:osnowaGeodezyjna:1.0""
                       xmlns:mua=""urn:gugik:specyfikacje:gmlas:ewidencjaMiejscowosciUlicAdresow:1.0""
                       xmlns:sw=""urn:gugik:specyfikacje:gmlas:geodezyjnePomiarySytuacyjnoWysokosciowe:1.0""
                       xmlns:k1=""obiektyInstrukcjiK1:1.0""
                       xmlns:gml=""http://www.opengis.net/gml/3.2""
                       xmlns:gmd=""http://www.isotc211.org/2005/gmd""
                       xmlns:gco=""http://www.isotc211.org/2005/gco""
                       xmlns:xlink=""http://www.w3.org/1999/xlink""
                       xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
                       xsi:schemaLocation=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0 BT_ModelPodstawowy.xsd 
urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0 BDOT500.xsd
urn:gugik:specyfikacje:gmlas:geodezyjnaEwidencjaSieciUzbrojeniaTerenu:1.0 GESUT.xsd
urn:gugik:specyfikacje:gmlas:ewidencjaGruntowBudynkow:1.0 EGB_OgolnyObiekt.xsd
urn:gugik:specyfikacje:gmlas:rejestrCenIWartosciNieruchomosci:1.0 RCW_RCiWN.xsd
urn:gugik:specyfikacje:gmlas:osnowaGeodezyjna:1.0 OS_Osnowa.xsd
urn:gugik:specyfikacje:gmlas:ewidencjaMiejscowosciUlicAdresow:1.0 AD_EMUiA.xsd
urn:gugik:specyfikacje:gmlas:geodezyjnePomiarySytuacyjnoWysokosciowe:1.0 SW_SYTWYS.xsd
obiektyInstrukcjiK1:1.0 http://schemas.example/gml/v1/K1.xsd 
http://www.opengis.net/gml/3.2 http://schemas.opengis.net/gml/3.2.1/gml.xsd""
                       gml:id=""featureCollection"">
	<gml:featureMember>
		<bt:KR_ObiektKarto gml:id=""KR_ObiektKarto.3452647"">
			<gml:identifier codeSpace=""http://iip.gov.pl""> 3452647 </gml:identifier>
			<bt:mianownikSkali>500</bt:mianownikSkali>
			<bt:kodKarto>BUBZ02</bt:kodKarto>
			<bt:geometriaKarto>
				<gml:MultiCurve gml:id=""geom.244d3388-2724-4284-b5cc-08fb4ebc82a4""
				                srsName=""urn:ogc:def:crs:EPSG::2177"">
					<gml:curveMember>
						<gml:Curve gml:id=""geom.f93e7e72-99c6-4510-85d2-59619df18535"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507411.03 6578364.59 5507408.39 6578365.17</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.0fbfd6bf-2cce-4905-8784-4d16319a38b0"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507411.23 6578365.49 5507409.35 6578365.91</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.6b897938-4c2e-4da4-ab67-3eb70a8c248b"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507411.49 6578366.66 5507407.09 6578367.63</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.e45af1e4-2730-40fd-bb81-5fe577ffd461"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507411.79 6578368.05 5507409.22 6578368.62</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.fd4e7dd9-ebb8-4c4a-a5f5-76c8bdf39086"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507412.15 6578369.68 5507406.12 6578371.02</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.61669e11-25e2-4ee1-918a-a8eeb366c6b6"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507412.58 6578371.6 5507409.04 6578372.38</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.63042cf5-f29b-4d50-8c95-95173b8a245c"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507413.08 6578373.85 5507404.78 6578375.68</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.b8a86e7f-87da-4815-9d96-edd950d5dc84"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507413.66 6578376.49 5507409.31 6578377.45</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.71bd897e-e4af-423f-b25d-062ae1806e73"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507414.28 6578379.32 5507405.89 6578381.18</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.44e95203-33fc-4d2f-9488-ced517a56315"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507414.79 6578382.15 5507410.71 6578382.74</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.5047228e-9343-413f-88e5-1eb8ddc944b1"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507415.19 6578384.9 5507413.79 6578385.1</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.4e3221b0-9181-4d95-9eb4-a0f8b8eca6f1"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507415.34 6578385.94 5507414.63 6578386.04</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.311dda0a-9fc2-4daa-b03d-bd9ca0c06464"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507415.43 6578386.56 5507413.98 6578386.77</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.0e3b5d6a-d827-4300-9abf-5f958e08da10"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507415.51 6578387.07 5507414.77 6578387.18</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.bd0f8e84-a74e-49d3-9944-7f2f79aef782"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507415.58 6578387.57 5507414.09 6578387.79</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.5649f75a-a0b7-48dd-b2af-0d50c3e41dc7"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507415.65 6578388.07 5507414.9 6578388.18</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.e495c1ef-a7da-469b-9de4-3b916c086804"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507415.72 6578388.57 5507408.03 6578389.68</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.a1c1ab55-be43-459c-ae76-5d25575c0167"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507416.02 6578390.61 5507412.64 6578391.1</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.9b3b1983-32fa-45c5-ad93-e0114295f06b"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507416.34 6578392.82 5507410.59 6578393.65</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.d019114c-a93a-4c95-9079-e4b37bcdc07a"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507416.63 6578394.8 5507414.21 6578395.15</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.20254a0b-9dec-4807-8fc9-acbdc77a75f9"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507416.87 6578396.51 5507413.58 6578396.99</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.8e4fe79b-c05c-473c-95f0-202a85c35598"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507417.05 6578397.76 5507416.2 6578397.88</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.02484d16-09a4-4019-b016-fefd03b5981d"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507417.16 6578398.5 5507416.39 6578398.61</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
					<gml:curveMember>
						<gml:Curve gml:id=""geom.cfbdf85c-71f8-4e87-801a-424c0d335b1b"">
							<gml:segments>
								<gml:LineStringSegment>
									<gml:posList>5507417.22 6578398.88 5507417.07 6578398.9</gml:posList>
								</gml:LineStringSegment>
							</gml:segments>
						</gml:Curve>
					</gml:curveMember>
				</gml:MultiCurve>
			</bt:geometriaKarto>
			<bt:katObrotu>90.0000</bt:katObrotu>
			<bt:obiektPrzedstawiany>
				<bt:BT_ReferencjaDoObiektu>
					<bt:idIIP>
						<bt:BT_Identyfikator>
							<bt:lokalnyId>71898e12-cc86-429a-860c-ef955b583a34</bt:lokalnyId>
							<bt:przestrzenNazw>PL.PZGiK.7829.BDOT500</bt:przestrzenNazw>
							<bt:wersjaId>2019-10-24T17:51:41</bt:wersjaId>
						</bt:BT_Identyfikator>
					</bt:idIIP>
				</bt:BT_ReferencjaDoObiektu>
			</bt:obiektPrzedstawiany>
		</bt:KR_ObiektKarto>
	</gml:featureMember>
</gml:FeatureCollection>";

        /// <summary>
        /// Walks the reader's XML by position rather than by name: first child, then nested first
        /// children. An extra wrapper element or a reordered attribute in the reader output breaks
        /// these asserts even when the content is right.
        /// </summary>
        public override void Evaluate()
        {
            // 24 equals the number of curveMember elements in Text, one expected drawn entity per
            // Curve; adding or removing a curve in Text means updating this number.
            ZWAssert.Equals(drawn.Count,24);
            // Builds the collection reader from the drawer's Drawn list and tr; AsXMLNode then
            // turns it back into a single XML node.
            var reader = new GML_FeatureCollection_Reader(_drawer.Drawn,tr);
            var xml_node = reader.AsXMLNode();
            ZWAssert.NotNull(xml_node);
            // The first child of the returned node must hold exactly one child, matching the
            // single feature in Text.
            var featureMember = xml_node.FirstChild;
            ZWAssert.Equals(featureMember.ChildNodes.Count, 1);
            // Two FirstChild steps down reach the feature element. Its first attribute must carry
            // the feature's gml:id, so the reader has to emit gml:id before any other attribute.
            var feature = featureMember.FirstChild.FirstChild;
            ZWAssert.NotNull(feature.Attributes);
            ZWAssert.Equals(feature.Attributes[0].Value, "KR_ObiektKarto.3452647");
            // GML_MultiCurve.xPath is resolved with the namespace table built from xml_node.
            // SelectSingleNode returns null when nothing matches, and the Attributes access on the
            // next line would then throw instead of reporting an assert.
            var geomKarto = feature.SelectSingleNode(GML_MultiCurve.xPath, NameSpaces(xml_node));
            ZWAssert.NotNull(geomKarto.Attributes);
            ZWAssert.Equals(geomKarto.Attributes[0].Value, "geom.244d3388-2724-4284-b5cc-08fb4ebc82a4");
            // geomKarto.FirstChild is the first curveMember and its FirstChild is the Curve. Its
            // first attribute must equal the first curve id in Text; with the last-curve check,
            // this confirms the curve order at both ends.
            var first_curve = geomKarto.FirstChild.FirstChild;
            ZWAssert.NotNull(first_curve.Attributes);
            var actualFirst = first_curve.Attributes[0].Value;
            ZWAssert.Equals(actualFirst, "geom.f93e7e72-99c6-4510-85d2-59619df18535");
            // LastChild picks the 24th curveMember, so its Curve id must match the last one in
            // Text; the middle curves are not checked one by one.
            var last_curve = geomKarto.LastChild.FirstChild;
            ZWAssert.NotNull(last_curve.Attributes);
            var actualLast = last_curve.Attributes[0].Value;
            ZWAssert.Equals(actualLast, "geom.cfbdf85c-71f8-4e87-801a-424c0d335b1b");
            // Runs the per-entity check inline and hands its returned status to ZWAssert.Error.
            ZWAssert.Error(EnsureDataIsNotInSingleLine());
        }

        /// <summary>
        /// Also marked as a test method on its own. It reads only drawn[0] through
        /// GML_Entity_Reader, requires AsText to return an empty string, and returns OK once that
        /// assertion has run.
        /// </summary>
        [TestMethod]
        public ErrorStatus EnsureDataIsNotInSingleLine()
        {
            // Indexing drawn[0] needs at least one drawn entity. When called from Evaluate, the
            // count check has already required 24; run alone, nothing guards it.
            GML_Entity_Reader reader = new GML_Entity_Reader(drawn[0], tr);
            ZWAssert.IsEmptyString(reader.AsText());
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Applies the BLUE value to every drawn entity through the Entities wrapper and tr, then
        /// commits tr so the changes made under it are kept. Anything that must run under tr has to
        /// happen before this commit.
        /// </summary>
        public override ErrorStatus Finalize()
        {
            Entities entities = new Entities(drawn);
            entities.SetColor(BLUE, tr);
            // After Commit, tr has ended and cannot take further changes, so this must stay the
            // last step that touches it.
            tr.Commit();
            return ErrorStatus.OK;
        }
    }
}
