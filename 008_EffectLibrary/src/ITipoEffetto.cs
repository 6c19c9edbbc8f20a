namespace GarbeRel
{
    /// <summary>
    /// Families the effect catalogue is filtered by (EffectViewItem.Family). It lives here, beside
    /// EffectViewItem, because GarbeRel builds on this library. Viraggi, Speciali and All keep their
    /// values.
    /// </summary>
    public enum ITipoEffetto { Viraggi , Speciali , All, Correzione_Immagini, Grafici, Tutti }
}
