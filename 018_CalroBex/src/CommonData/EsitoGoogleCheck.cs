/*
 * Plain holder: an integer IDEsito plus the EmailGoogle and NominativoGoogle strings.
 */
namespace CommonData
{
    public class EsitoGoogleCheck
    {
        public int IDEsito { get; set; }
        public string EmailGoogle { get; set; }
        public string NominativoGoogle { get; set; }
    }
}
