/*
 * Reads drawn curve entities back through the feature-collection reader inside a started
 * transaction and expects a featureMember node with children but no gml:Curve descendants.
 */
using System;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWGIS.GML;
using ZWGIS.GML.Tests;
using ZWLibrary;
using ZWTests;

namespace ZWGIS.GML.Tests
{
    public class T_GML_Entity_Reader : T_GML_DrawCurve
    {
        public override void Evaluate()
        {
            startTransaction();
            var reader = new GML_FeatureCollection_Reader(drawn, tr);
            var xml_node = reader.AsXMLNode();
            ZWAssert.NotNull(xml_node);
            ZWAssert.True(xml_node.HasChildNodes, (ErrorStatus)130);
            ZWAssert.Equals(xml_node.LocalName, "featureMember", (ErrorStatus)338);
            // The gml prefix in the XPath resolves through the namespace table NameSpaces builds
            // from the returned node.
            ZWAssert.Equals(xml_node.SelectNodes("//gml:Curve", global::GML.XML_NamespacesReader.NameSpaces(xml_node)).Count, 0, (ErrorStatus)22);
        }
    }
}
