/*
 * Carries an IDFormato with three detail text rows and one price text for a grouped format.
 */
namespace CalroBex
{
    public class DetailsFormatoRaggruppato
    {

        public int IDFormato { get; set; }
        public string RigaDettaglio1 { get; set; }
        public string RigaDettaglio2 { get; set; }
        public string RigaDettaglio3 { get; set; }
        public string PrezzoDettaglio2 { get; set; }
    
    }
}
