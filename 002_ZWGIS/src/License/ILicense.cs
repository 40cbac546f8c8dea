namespace License
{
    /// <summary>
    /// Handed to ShpPanel.Initialize, which does not read it.
    /// </summary>
    public interface ILicense
    {
    }
}
