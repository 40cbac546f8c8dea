/*
 * Runs one fixed WMS import by hand. It fills WMS_SelectedParams with a server, WMS version 1.3.0,
 * one named layer, a PNG size, EPSG 2180 and a bounding box. It then hands them with a local maps
 * folder to ZWWMS_Importer.Evaluate, which inserts the resulting raster into the active drawing.
 */
using System;
using DotSpatial.Projections;
using Library;
using WMS;
using ZWLibrary;
using static DotSpatial.Projections.ProjectionInfo;

namespace ZWGIS.WMS
{
    internal class Test_ZWWMS_Import
    {
        internal static void Run()
        {
            WMS_SelectedParams selectedParams = new WMS_SelectedParams();
            WMSCapabilities capabilities = new WMSCapabilities();
            capabilities.Server = new WMSServer("https://integracja01.gugik.gov.pl/cgi-bin/KrajowaIntegracjaEwidencjiGruntow");
            capabilities.Version = new WMS_Ver1_3_0();
            selectedParams.Capabilities = capabilities;
            selectedParams.Image = new WMSPng(4096, 2152);
            selectedParams.Layers = new WMSLayers(new WMSLayer("powiaty"));
            // The CRS object is built from the same version object the capabilities use.
            selectedParams.CRS = new WMSEPSG_fixed(capabilities.Version, ProjectionInfo.FromEpsgCode(2180));
            selectedParams.Range = new Library.BBox(299882.1157, 262766.8563, 450704.9477, 549875.38);
            selectedParams.Styles = new WMSStyles();
            string mapsPath = @"c:\Users\testuser\AppData\Roaming\Brametix\ZWGEO\2023\Maps";
            new ZWWMS_Importer(selectedParams, mapsPath).Evaluate();
        }
    }
}
