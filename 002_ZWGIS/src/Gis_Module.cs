/*
 * Hooks selection handling into the document lifecycle. OnInitialize subscribes to document
 * creation and destruction and forwards each event to SelectionReactor. It also calls
 * SelectionReactor.OnDocumentCreated once directly, so the setup runs without waiting for a new
 * document. Any SystemException raised during setup is printed, not rethrown.
 */
using System;
using ZwSoft.ZwCAD.Windows;
using ZwSoft.ZwCAD.ApplicationServices;

namespace ZWGIS
{
    public class Gis_Module
    {
        public static PaletteSet _panel;

        public static void OnInitialize()
        {
            try
            {
                Init_Drawing_New_Or_Open_Reactors();
                SelectionReactor.OnDocumentCreated();
            }
            catch (SystemException sx)
            {
                ZWLibrary.ZWPrinter.Print(sx);
            }

        }

        static void Init_Drawing_New_Or_Open_Reactors()
        {
            DocumentCollection documents = Application.DocumentManager;
            documents.DocumentCreated += OnDocumentCreated;
            documents.DocumentDestroyed += OnDocumentDestroyed;
        }

        static void OnDocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
        {
            SelectionReactor.OnDocumentDestroyed();
        }

        static void OnDocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            SelectionReactor.OnDocumentCreated();
        }

        public static void OnFinalize()
        { }


    }
}
