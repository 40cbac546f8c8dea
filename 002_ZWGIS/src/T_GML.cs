/*
 * Two import test cases feed fixed GML 3.2 documents to their base test case and then check what
 * was drawn. Each supplies its input through the overridden Text property. Evaluate reads the
 * inherited drawn list of object ids through the inherited transaction tr. The point case reads
 * through tr directly and commits it in Finalize, while the polygon case calls startTransaction
 * inside Evaluate and does not override Finalize. Both compare positions with a 0.1 tolerance
 * after swapping the GML axis order.
 */
using ZWGIS.GML.Tests;
using ZWTests;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;


namespace ZWGIS
{
    /// <summary>
    /// Imports one surveyed height point. The test expects its X and Y to match the single gml:pos
    /// pair, swapped.
    /// </summary>
    class T_GML_DrawPoint : T_ImportGML_TestCase
    {
        /// <summary>
        /// Supplies the input: a FeatureCollection with a single featureMember whose geometria
        /// holds one gml:Point in EPSG 2177.
        /// </summary>
        internal override string Text 
        { get{ 
                // The verbatim string doubles its quotes. The point's srsName gives coordinates as
                // two numbers in one gml:pos, northing then easting.
                return @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                gml:id=""featureCollection"">
              <gml:featureMember>
               <bdz:BDZ_PunktOOkreslonejWysokosci gml:id=""PL.PZGiK.7829.BDOT500_b1d3ca9d-f490-4b92-bbdc-9a62c781bfa1_2019-09-28T10-41-41"">
                <gml:identifier codeSpace = ""http://iip.gov.pl""> urn:pzgik:id:PL.PZGiK.7829.BDOT500:b1d3ca9d-f490-4b92-bbdc-9a62c781bfa1:2019-09-28T10:41:41</gml:identifier>
                <bdz:idIIP>
                  <bt:BT_Identyfikator>
                   <bt:lokalnyId>b1d3ca9d-f490-4b92-bbdc-9a62c781bfa1</bt:lokalnyId>
                   <bt:przestrzenNazw>PL.PZGiK.7829.BDOT500</bt:przestrzenNazw>
                   <bt:wersjaId>2019-09-28T10:41:41</bt:wersjaId>
                 </bt:BT_Identyfikator>
                </bdz:idIIP>
                <bdz:startObiekt>2015-12-22</bdz:startObiekt>
                <bdz:cyklZyciaObiektu>
                 <bt:BT_CyklZyciaInfo>
                  <bt:poczatekWersjiObiektu>2019-09-28T10:41:41</bt:poczatekWersjiObiektu>
                 </bt:BT_CyklZyciaInfo>
                </bdz:cyklZyciaObiektu>
                <bdz:zrodlo>digitalizacjaIWektoryzacja</bdz:zrodlo>
                <bdz:idMaterialu>
                 <bt:BT_IdMaterialu>
                  <bt:pierwszyCzlon>P</bt:pierwszyCzlon>
                  <bt:drugiCzlon>2417</bt:drugiCzlon>
                  <bt:trzeciCzlon>2016</bt:trzeciCzlon>
                  <bt:czwartyCzlon>2646</bt:czwartyCzlon>
                 </bt:BT_IdMaterialu>
                </bdz:idMaterialu>
                <bdz:geometria>
                 <gml:Point gml:id=""geom.bfd88385-36ce-4321-b174-24fda872b185"" srsName=""urn:ogc:def:crs:EPSG::2177"">
                  <gml:pos>5507475.9 6578377.47</gml:pos>
                 </gml:Point>
                </bdz:geometria>
                <bdz:rodzajPunktu>punktWysokosciowyNaturalny</bdz:rodzajPunktu>
                <bdz:rzednaGory>457.0</bdz:rzednaGory>
               </bdz:BDZ_PunktOOkreslonejWysokosci>
              </gml:featureMember>               
            </gml:FeatureCollection>"; 
            } 
        }

        /// <summary>
        /// Only the first drawn id is checked, so any extra entities go unchecked. The as-cast
        /// yields null when that entity is not a DBPoint, and reading Position then throws
        /// NullReferenceException instead of failing the assertion.
        /// </summary>
        public override void Evaluate()
        {
            // Guards drawn[0] below, so an empty list fails here with NullObjectId rather than
            // throwing an index error.
            ZWAssert.False(drawn.Count == 0, ErrorStatus.NullObjectId);

            // The reference point is the gml:pos pair (5507475.9, 6578377.47) with its axes swapped,
            // as the drawer was created inverted, and Z set to 0, since the GML point carries no
            // height in its geometry.
            ZWAssert.True((tr.GetObject(drawn[0], OpenMode.ForRead) as DBPoint)
                .Position.DistanceTo(new ZwSoft.ZwCAD.Geometry.Point3d(6578377.47, 5507475.9, 0)) < 0.1, (ErrorStatus)337);
        }

        /// <summary>
        /// Commits tr, the transaction Evaluate read the point through, and reports OK; nothing
        /// here checks whether Evaluate's assertions passed.
        /// </summary>
        public override ErrorStatus Finalize()
        {
            tr.Commit();
            return ErrorStatus.OK;
        }
    }
    /// <summary>
    /// Imports one feature whose geometry is a gml:Polygon with a single exterior LinearRing, and
    /// expects it drawn as one Polyline whose first vertex matches the first posList pair, swapped.
    /// </summary>
    class T_GML_DrawPolygon : T_ImportGML_TestCase
    {
        internal override string Text
        {
            get
            {
                // The posList holds 22 numbers, so 11 coordinate pairs, and the last pair repeats
                // the first to close the ring.
                return @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                gml:id=""featureCollection"">
              <gml:featureMember>
		       <bdz:BDZ_BudowlaZiemna gml:id=""PL.PZGiK.7829.BDOT500_71898e12-cc86-429a-860c-ef955b583a34_2019-10-24T17-51-41"">
                <gml:identifier codeSpace = ""http://iip.gov.pl"" > urn:pzgik:id:PL.PZGiK.7829.BDOT500:71898e12-cc86-429a-860c-ef955b583a34:2019-10-24T17: 51:41 </gml:identifier>
                <bdz:startObiekt> 2016-08-01 </bdz:startObiekt>
                <bdz:zrodlo> digitalizacjaIWektoryzacja </bdz:zrodlo>
                 <bdz:idMaterialu>
                  <bt:BT_IdMaterialu>
                   <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
                   <bt:drugiCzlon> 2417 </bt:drugiCzlon>
                   <bt:trzeciCzlon> 2019 </bt:trzeciCzlon>
                   <bt:czwartyCzlon> 3230 </bt:czwartyCzlon>
                  </bt:BT_IdMaterialu>
                 </bdz:idMaterialu>
                 <bdz:geometria>
                  <gml:Polygon gml:id = ""geom.8c218cd7-0943-4d36-a9e3-5fc8f4c692d0"" srsName = ""urn:ogc:def:crs:EPSG::2177"">
                   <gml:exterior>
                    <gml:LinearRing>
                     <gml:posList> 5507407.26 6578385.21 5507413.72 6578384.48 5507414.17 6578388.46 5507407.71 6578389.19 5507412.24 6578396.21 5507417.25 6578399.11 5507414.57 6578380.61 5507410.92 6578364.1 5507407.71 6578365.46 5507404.44 6578376.88 5507407.26 6578385.21 </gml:posList>
                    </gml:LinearRing>
                   </gml:exterior>
                  </gml:Polygon>
                 </bdz:geometria>
                </bdz:BDZ_BudowlaZiemna>
               </gml:featureMember>               
              </gml:FeatureCollection>";
            }
        }

        public override void Evaluate()
        {
            ZWAssert.False(drawn.Count == 0, ErrorStatus.NullObjectId);
            // Called before tr.GetObject, unlike the point case, which reads through tr without
            // this call.
            this.startTransaction();
            // If the first drawn entity is not a Polyline, p is null and the next line throws
            // NullReferenceException.
            var p = tr.GetObject(drawn[0], OpenMode.ForRead) as Polyline;
            // The expected 11 matches the posList's 11 pairs, so the repeated closing pair stays a
            // vertex of its own rather than being dropped.
            ZWAssert.Equals(p.NumberOfVertices, 11);
            // Vertex 0 is compared with the first posList pair (5507407.26, 6578385.21), axes
            // swapped, in 2D, so elevation plays no part.
            ZWAssert.True(p.GetPoint2dAt(0).GetDistanceTo(new ZwSoft.ZwCAD.Geometry.Point2d(6578385.21, 5507407.26)) < 0.1);
            // With the closing pair kept as vertex 10, the ring is closed by its geometry alone,
            // so the Closed flag is expected to stay false.
            ZWAssert.False(p.Closed);
        }
    }
}
