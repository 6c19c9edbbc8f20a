namespace GarbeRel
{
    /// <summary>
    /// Elemento calendario con mese, anno, tema e notazione
    /// </summary>
    public interface IDatario
    {
        /// <summary>
        /// A calendar element keeps its month, year, theme and notation. The build, update and
        /// adjust methods are separate steps for implementers to give.
        /// </summary>
        int MeseCalendario { get; set; }
        int AnnoCalendario { get; set; }
        bool ShowAnnoCalendario { get; set; }
        int TemaCalendario { get; set; }
        TipoNotazione Notazione { get; set; }

        void AggiornaDatario();
        void CostruisciDatario();
        void AggiustaDatario();
        IDay GetDay(int IDDay);
    }
}
