namespace TorvoLin.Composer
{
    /// <summary>
    /// Where the composer's page navigation goes: one page on or back, or to the last or first
    /// page.
    /// </summary>
    public enum PageDirection
    {
        Avanti,
        Indietro,
        TuttoAvanti,
        TuttoDietro
    }
}
