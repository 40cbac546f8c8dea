namespace GIS
{
    /// <summary>
    /// Where the GIS library's dialogs send their messages.
    /// </summary>
    public abstract class Printer
    {
        public abstract void Print(string msg);
    }
}
