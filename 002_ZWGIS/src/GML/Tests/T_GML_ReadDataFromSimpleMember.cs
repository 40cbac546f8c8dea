/*
 * Draws one GML feature member from inline XML inside a transaction, then reads the drawn object
 * back as XML and checks that the feature id, the local identifier and the polygon id come
 * through. T_ImportGML_TestCase holds the shared flow. Initialize opens the transaction, parses
 * Text, and passes one member node to a drawer made by GML_DrawersFactory, which draws it. The
 * derived Evaluate checks the result, and Finalize commits. The derived test replaces Finalize, so
 * the drawn entity is recoloured and kept rather than erased.
 */
using ZWTests;
using System.Xml.Linq;
using System;
using System.Linq;
using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWGIS;
using System.IO;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using GML;

namespace ZWGIS.GML.Tests
{
    class T_GML_ReadDataFromSimpleMember : T_ImportGML_TestCase
    {
        /// <summary>
        /// Colour value passed to Entities.SetColor in the derived Finalize.
        /// </summary>
        public int ORANGE { get { return 30; } }

        #region test data, trzeba zostawić, bo mogę coś pozmieniać
        /// <summary>
        /// A feature collection with a single BDZ_BudowlaZiemna member that carries one polygon.
        /// Evaluate's expected ids and the chain of child nodes it walks depend on this element
        /// order, so any edit here must be matched there.
        /// </summary>
        internal override string Text
        {
            get
            {
                return
                @"<?xml version=""1.0"" encoding=""UTF-8""?>
                <gml:FeatureCollection xmlns:bt = ""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0""
                       xmlns:bdz = ""urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0""
                       xmlns:ges = ""urn:gugik:specyfikacje:gmlas:geodezyjnaEwidencjaSieciUzbrojeniaTerenu:1.0""
                       xmlns:egb = ""urn:gugik:specyfikacje:gmlas:ewidencjaGruntowBudynkow:1.0""
                       xmlns:rcw = ""urn:gugik:specyfikacje:gmlas:rejestrCenIWartosciNieruchomosci:1.0""
                       xmlns:os = ""urn:gugik:specyfikacje:gmlas:osnowaGeodezyjna:1.0""
                       xmlns:mua = ""urn:gugik:specyfikacje:gmlas:ewidencjaMiejscowosciUlicAdresow:1.0""
                       xmlns:sw = ""urn:gugik:specyfikacje:gmlas:geodezyjnePomiarySytuacyjnoWysokosciowe:1.0""
                       xmlns:k1 = ""obiektyInstrukcjiK1:1.0""
                       xmlns:gml = ""http://www.opengis.net/gml/3.2""
                       xmlns:gmd = ""http://www.isotc211.org/2005/gmd""
                       xmlns:gco = ""http://www.isotc211.org/2005/gco""
                       xmlns:xlink = ""http://www.w3.org/1999/xlink""
                       xmlns:xsi = ""http://www.w3.org/2001/XMLSchema-instance""
                       xsi:schemaLocation = ""urn:gugik:specyfikacje:gmlas:modelPodstawowy:1.0 BT_ModelPodstawowy.xsd 
                                               urn:gugik:specyfikacje:gmlas:bazaDanychObiektowTopograficznych500:1.0 BDOT500.xsd
                                                urn:gugik:specyfikacje:gmlas:geodezyjnaEwidencjaSieciUzbrojeniaTerenu: 1.0 GESUT.xsd
                                                urn:gugik:specyfikacje:gmlas:ewidencjaGruntowBudynkow: 1.0 EGB_OgolnyObiekt.xsd
                                                urn:gugik:specyfikacje:gmlas:rejestrCenIWartosciNieruchomosci: 1.0 RCW_RCiWN.xsd
                                                urn:gugik:specyfikacje:gmlas:osnowaGeodezyjna: 1.0 OS_Osnowa.xsd
                                                urn:gugik:specyfikacje:gmlas:ewidencjaMiejscowosciUlicAdresow: 1.0 AD_EMUiA.xsd
                                                urn:gugik:specyfikacje:gmlas:geodezyjnePomiarySytuacyjnoWysokosciowe: 1.0 SW_SYTWYS.xsd
                                                obiektyInstrukcjiK1:1.0 http://k1-schemas.example/gml/v1/K1.xsd 
                                                http://www.opengis.net/gml/3.2 http://schemas.opengis.net/gml/3.2.1/gml.xsd""
                        gml:id=""featureCollection"">
<gml:featureMember>
<bdz:BDZ_BudowlaZiemna gml:id = ""PL.PZGiK.7829.BDOT500_71898e12-cc86-429a-860c-ef955b583a34_2019-10-24T17-51-41"">
 <gml:identifier codeSpace = ""http://iip.gov.pl""> urn:pzgik:id:PL.PZGiK.7829.BDOT500:71898e12-cc86-429a-860c-ef955b583a34:2019-10-24T17:51:41 </gml:identifier>
  <bdz:idIIP>
   <bt:BT_Identyfikator>
    <bt:lokalnyId>71898e12-cc86-429a-860c-ef955b583a34</bt:lokalnyId>
     <bt:przestrzenNazw> PL.PZGiK.7829.BDOT500 </bt:przestrzenNazw>
     <bt:wersjaId> 2019-10-24T17: 51:41 </bt:wersjaId>
    </bt:BT_Identyfikator>
   </bdz:idIIP>
   <bdz:startObiekt>2016-08-01</bdz:startObiekt>
   <bdz:cyklZyciaObiektu>
    <bt:BT_CyklZyciaInfo>
     <bt:poczatekWersjiObiektu> 2019-10-24T17: 51:41 </bt:poczatekWersjiObiektu>
    </bt:BT_CyklZyciaInfo>
   </bdz:cyklZyciaObiektu>
   <bdz:zrodlo> digitalizacjaIWektoryzacja </bdz:zrodlo>
   <bdz:idMaterialu>
    <bt:BT_IdMaterialu>
     <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
     <bt:drugiCzlon> 2417 </bt:drugiCzlon>
     <bt:trzeciCzlon> 2016 </bt:trzeciCzlon>
     <bt:czwartyCzlon> 2646 </bt:czwartyCzlon>
    </bt:BT_IdMaterialu>
   </bdz:idMaterialu>
   <bdz:idMaterialu>
    <bt:BT_IdMaterialu>
     <bt:pierwszyCzlon> P </bt:pierwszyCzlon>
     <bt:drugiCzlon> 2417 </bt:drugiCzlon>
     <bt:trzeciCzlon> 2019 </bt:trzeciCzlon>
     <bt:czwartyCzlon> 3230 </bt:czwartyCzlon>
    </bt:BT_IdMaterialu>
   </bdz:idMaterialu>
   <bdz:geometria>
    <gml:Polygon gml:id=""geom.8c218cd7-0943-4d36-a9e3-5fc8f4c692d0""
                 srsName=""urn:ogc:def:crs:EPSG::2177"">
     <gml:exterior>
      <gml:LinearRing>
       <gml:posList> 5507407.26 6578385.21 5507413.72 6578384.48 5507414.17 6578388.46 5507407.71 6578389.19 5507412.24 6578396.21 5507417.25 6578399.11 5507414.57 6578380.61 5507410.92 6578364.1 5507407.71 6578365.46 5507404.44 6578376.88 5507407.26 6578385.21 </gml:posList>
      </gml:LinearRing>
     </gml:exterior>
    </gml:Polygon>
   </bdz:geometria>
   <bdz:rodzajBudZiemn> skarpaNieumocniona </bdz:rodzajBudZiemn>
   <bdz:rodzajMatBudZiemn> gruntNaturalny </bdz:rodzajMatBudZiemn>
   <bdz:poczatekGorySkarpy srsName = ""urn:ogc:def:crs:EPSG::2177""> 5507417.25 6578399.11 </bdz:poczatekGorySkarpy>
   <bdz:koniecGorySkarpy srsName = ""urn:ogc:def:crs:EPSG::2177""> 5507410.92 6578364.1 </bdz:koniecGorySkarpy>
  </bdz:BDZ_BudowlaZiemna>
 </gml:featureMember>
</gml:FeatureCollection> ";
            }
        }
        #endregion

        [TestMethod]
        public override void Evaluate()
        {
            // The assertion expects the single feature member to produce exactly one drawn object.
            ZWAssert.Equals(drawn.Count, 1);
            // Rebuilds XML from the drawn object ids within the same transaction, closing the
            // round trip from GML to drawing and back.
            GML_FeatureCollection_Reader r = new GML_FeatureCollection_Reader(_drawer.Drawn, tr);
            XmlNode xDoc = r.AsXMLNode();
            ZWAssert.NotNull(xDoc);
            XmlNode xmlFirstChild = xDoc.FirstChild;
            // The rebuilt root's first child must hold exactly one child node, matching the single
            // featureMember in Text.
            ZWAssert.Equals(xmlFirstChild.ChildNodes.Count, 1);
            // The node two levels below that child is taken as the feature element, so its first
            // attribute is compared with the feature's gml:id from Text.
            XmlNode xBDZ = xmlFirstChild.FirstChild.FirstChild;
            ZWAssert.NotNull(xBDZ.Attributes);
            ZWAssert.Equals(xBDZ.Attributes[0].Value, "PL.PZGiK.7829.BDOT500_71898e12-cc86-429a-860c-ef955b583a34_2019-10-24T17-51-41");
            // Walks from identifier to its next sibling idIIP, then to BT_Identyfikator and
            // lokalnyId. This only matches if the rebuilt XML keeps the source child order and has
            // no text or whitespace nodes between these elements.
            ZWAssert.Equals(xBDZ.FirstChild.NextSibling.FirstChild.FirstChild.InnerText, "71898e12-cc86-429a-860c-ef955b583a34");
            // Finds the polygon with the drawer's own XPath, resolving prefixes through a
            // namespace manager built from the rebuilt document.
            XmlNode polygon = xBDZ.SelectSingleNode(GML_Polygon.xPath, XML_NamespacesReader.NameSpaces(xDoc));
            ZWAssert.NotNull(polygon.Attributes);
            ZWAssert.Equals(polygon.Attributes[0].Value, "geom.8c218cd7-0943-4d36-a9e3-5fc8f4c692d0");
        }

        /// <summary>
        /// Overrides the base Finalize without calling it, so the drawn entity is coloured with
        /// ORANGE and committed instead of being erased.
        /// </summary>
        public override ErrorStatus Finalize()
        {
            Entities ents = new Entities(drawn);
            ents.SetColor(ORANGE, tr);
            tr.Commit();
            return ErrorStatus.OK;
        }
    }
    /// <summary>
    /// Base for tests that draw inline GML. Derived classes supply Text and Evaluate, and reach the
    /// drawer created in Initialize through _drawer and drawn.
    /// </summary>
    public abstract class T_ImportGML_TestCase : T_TestCase
    {
        protected GML_Drawer _drawer;
        #region metody abstrakcyjne

        internal abstract string Text { get; }


        #endregion
        /// <summary>
        /// Returns null until Initialize has assigned _drawer, so Evaluate and Finalize depend on
        /// Initialize running first.
        /// </summary>
        protected ObjectIdCollection drawn //easier: from Drawer
        {
            get
            {
                if (_drawer != null)
                {
                    return _drawer.Drawn;
                }
                return null;
            }
        }
        /// <summary>
        /// Parses Text again on every access, so Initialize works on two separate trees: one
        /// converted to the node that is drawn, the other used only for its namespace manager.
        /// </summary>
        private XElement xDoc
        {
            get
            {
                return XElement.Parse(Text);
            }
        }
        public override ErrorStatus Initialize()
        {
            // The transaction has to be open before the factory and the drawer receive tr.
            base.startTransaction();
            // Only this one node, two levels below the converted root, reaches the factory; any
            // sibling feature members in Text are not drawn.
            XmlNode node = xDoc.ToXmlNode().FirstChild.FirstChild;
            GML_DrawersFactory gmlDF = new GML_DrawersFactory(xDoc.NamespaceManager(), tr);
            _drawer = gmlDF.Create(node, true);
            _drawer.Draw();
            return ErrorStatus.OK;
        }

        /// <summary>
        /// Commits first and then erases the drawn entities, so the base flow leaves no test output
        /// in the drawing.
        /// </summary>
        public override ErrorStatus Finalize()
        {
            tr.Commit();
            Entities ents = new Entities(drawn);
            ents.Erase();
            return ErrorStatus.OK;
        }
    }
}
