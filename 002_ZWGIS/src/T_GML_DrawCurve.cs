/*
 * Checks that importing one GML feature, whose geometry is a single curve with one line-string
 * segment, yields exactly one open polyline. Text supplies the GML. Evaluate reads the inherited
 * drawn collection, opens its only entry through the inherited transaction, and compares the
 * vertex count, the first vertex and the closure against the posList. Each failed check reports
 * one of three fixed ErrorStatus values, so the reported status shows which kind of check failed.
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
    public class T_GML_DrawCurve : T_ImportGML_TestCase
    {
        /// <summary>
        /// The three statuses are cast from raw integers and passed to the ZWAssert calls in
        /// Evaluate. Count, vertex and point mismatches all share MismatchStatus.
        /// </summary>
        private const ErrorStatus NothingDrawnStatus = (ErrorStatus)93;
        private const ErrorStatus MismatchStatus = (ErrorStatus)337;
        private const ErrorStatus ClosedStatus = (ErrorStatus)103;

        internal override string Text
        {
            get
            {
                // The posList holds 24 numbers, read as 12 coordinate pairs, which is the vertex
                // count Evaluate expects. Its last pair differs from its first, so the drawn
                // polyline should stay open.
                return @"<?xml version=""1.0"" encoding=""UTF-8""?>
               <gml:FeatureCollection 
                xmlns:bt=""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0"" 
                xmlns:bdz=""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                xmlns:gml=""http://www.opengis.net/gml/3.2""
                gml:id=""featureCollection"">
              <gml:featureMember>
                <bdz:BDZ_Jezdnia gml:id = ""PL.PZGiK.7829.BDOT500_682247bb-a093-48de-aa9d-2134d683e378_2015-12-22T19-00-00"">
                 <gml:identifier codeSpace = ""http://iip.gov.pl""> urn:pzgik: id: PL.PZGiK.7829.BDOT500:682247bb-a093-48de-aa9d-2134d683e378:2015-12-22 T19:00:00 </gml:identifier>
                  <bdz:startObiekt> 2015-12-22 </bdz:startObiekt>
                   <bdz:zrodlo> digitalizacjaIWektoryzacja </bdz:zrodlo>
                   <bdz:idMaterialu>
                   <bt:BT_IdMaterialu>
                    <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
                    <bt:drugiCzlon> 2417 </bt:drugiCzlon>
                    <bt:trzeciCzlon> 2016 </bt:trzeciCzlon>
                    <bt:czwartyCzlon> 2646 </bt:czwartyCzlon>
                   </bt:BT_IdMaterialu>
                  </bdz:idMaterialu>
                  <bdz:geometria>
                  <gml:Curve gml:id = ""geom.0fb23c02-5e01-45b8-822e-a22af02dc00f"" srsName = ""urn:ogc:def:crs:EPSG::2177"">
                   <gml:segments>
                     <gml:LineStringSegment>
                      <gml:posList> 5507439.64 6578338.7 5507421.07 6578346.3 5507408.71 6578351.17 5507398.71 6578381.97 5507402.0 6578383.83 5507403.31 6578380.8 5507407.71 6578365.46 5507408.68 6578364.99 5507408.2 6578363.58 5507411.22 6578353.24 5507430.7 6578345.55 5507440.1 6578341.77 </gml:posList>
                     </gml:LineStringSegment>
                    </gml:segments>
                  </gml:Curve>
                 </bdz:geometria>
                </bdz:BDZ_Jezdnia>
               </gml:featureMember>            
              </gml:FeatureCollection>";
            }
        }
        public override void Evaluate()
        {
            // An empty result is tested first so that a run that drew nothing gets its own status,
            // separate from the mismatch reported when the count is simply not 1.
            ZWAssert.False(drawn.Count == 0, NothingDrawnStatus);
            ZWAssert.Equals(drawn.Count, 1, MismatchStatus);
            this.startTransaction();
            // startTransaction must run before tr is used here. The as cast yields null for any
            // entity that is not a Polyline, so the checks below need the import to have produced
            // one.
            Polyline pl = this.tr.GetObject(drawn[0], OpenMode.ForRead) as Polyline;
            ZWAssert.Equals(pl.NumberOfVertices, 12, MismatchStatus);
            // The first vertex is compared with the first posList pair, 5507439.64 6578338.70, axes
            // swapped, using a 0.1 drawing-unit threshold.
            ZWAssert.True(pl.GetPoint2dAt(0).GetDistanceTo(new Point2d(6578338.70, 5507439.64)) < 0.1, MismatchStatus);
            // The first pair, 5507439.64 6578338.7, and the last, 5507440.1 6578341.77, lie about
            // 3.1 units apart, so the data itself does not close the curve.
            ZWAssert.False(pl.Closed, ClosedStatus);
        }
    }
}
