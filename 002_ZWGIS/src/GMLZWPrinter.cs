/*
 * Prints a node's outer XML through ZWPrinter, followed by an empty print as a separator.
 */
using System.Xml;
using ZwSoft.ZwCAD.EditorInput;
using ZWLibrary;

namespace ZWGIS
{
    class GMLZWPrinter: IZWGMLDisplay
    {
        public void Display(XmlNode node)
        {
            ZWPrinter.Print(node.OuterXml);            
            ZWPrinter.Print("");
        }
    }
}
