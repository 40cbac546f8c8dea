/*
 * Declares contracts for storing GML data as XML and for displaying an XML node.
 */
using System.Xml;
using ZwSoft.ZwCAD.Runtime;

namespace ZWGIS
{
    public interface GMLDataStore
    {
        ErrorStatus Save(XmlNode data);
        string ReadText();
        bool HasData();
    }
    public interface IZWGMLDisplay
    {
        void Display(XmlNode node);
    }
}
