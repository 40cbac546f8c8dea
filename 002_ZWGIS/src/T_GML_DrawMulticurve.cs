/*
 * Checks that importing one GML feature, whose geometry is a MultiCurve of 24 two-point curves,
 * yields 24 drawn entities, the first of which is an open two-vertex polyline. Text supplies the
 * GML. Evaluate reads the inherited drawn collection, starts a transaction, opens the first entry
 * and asserts on the entity count, the vertex count and the closure. Finalize then commits that
 * same transaction, so it depends on Evaluate having called startTransaction first.
 */
using GML;
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWTests;
using Xml = System.Xml;
using Curve = ZwSoft.ZwCAD.DatabaseServices.Curve;
using Text = ZwSoft.ZwCAD.DatabaseServices.DBText;
using ZwSoft.ZwCAD.Runtime;
using GML.Config;
using ZWGIS.GML.Tests;

namespace ZWGIS
{
    public class T_GML_DrawMulticurve : T_ImportGML_TestCase
    {
        /// <summary>
        /// These are the same three raw status values as the single-curve test uses, so both tests
        /// report failures alike. Every count and vertex mismatch here shares MismatchStatus.
        /// </summary>
        private const ErrorStatus NothingDrawnStatus = (ErrorStatus)93;
        private const ErrorStatus MismatchStatus = (ErrorStatus)337;
        private const ErrorStatus ClosedStatus = (ErrorStatus)103;

        internal override string Text
        {
            get
            {
                // The MultiCurve has 24 curveMember elements. Each is a Curve with one
                // LineStringSegment whose posList holds four numbers, which makes two coordinate
                // pairs. Evaluate therefore expects one entity per member rather than one joined
                // entity, with two vertices in the one it opens.
                return @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                gml:id=""featureCollection"">
<gml:featureMember>
<bt:KR_ObiektKarto gml:id=""KR_ObiektKarto.3452647"">
<gml:identifier codeSpace = ""http://iip.gov.pl"" > 3452647 </gml:identifier>
<bt:mianownikSkali>500</bt:mianownikSkali>
<bt:kodKarto>BUBZ02</bt:kodKarto>
<bt:geometriaKarto>
<gml:MultiCurve gml:id=""geom.244d3388-2724-4284-b5cc-08fb4ebc82a4"" srsName=""urn:ogc:def:crs:EPSG::2177"">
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
            }
        }
        public override void Evaluate()
        {
            // An empty result gets its own status before the exact count is compared, so a run
            // that drew nothing can be told apart from one that drew the wrong number.
            ZWAssert.False(drawn.Count == 0, NothingDrawnStatus);
            // 24 matches the number of curveMember elements in Text. If the members were merged
            // into a single polyline, the count would be 1 and this check would report
            // MismatchStatus.
            ZWAssert.Equals(drawn.Count, 24, MismatchStatus);
            // This opens the transaction held in tr, which GetObject below needs and which
            // Finalize later commits. The entity is opened ForRead, so nothing is modified before
            // that commit.
            this.startTransaction();
            // Only drawn[0] is opened; the other 23 entities are counted but never inspected. The
            // as cast yields null for any entity that is not a Polyline, so the checks below need
            // the first entity to be one.
            Polyline pl = this.tr.GetObject(drawn[0], OpenMode.ForRead) as Polyline;
            // There is one vertex per coordinate pair: the four numbers in each member's posList
            // become two points.
            ZWAssert.Equals(pl.NumberOfVertices, 2, MismatchStatus);
            // The two points of each member differ, as in 5507411.03 6578364.59 and 5507408.39
            // 6578365.17, so an open polyline is expected, and a closed one reports ClosedStatus.
            ZWAssert.False(pl.Closed, ClosedStatus);
        }

        /// <summary>
        /// Overrides the closing step of the test case to commit the transaction that Evaluate
        /// started. It then returns OK, with no check of its own.
        /// </summary>
        public override ErrorStatus Finalize()
        {
            // Commit ends the transaction opened in Evaluate and releases the entity read there.
            // This only works if Evaluate reached startTransaction before Finalize is called.
            tr.Commit();
            return ErrorStatus.OK;
        }
    }
}
