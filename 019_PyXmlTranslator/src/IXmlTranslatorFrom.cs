/*
 * Contract for turning the Prodotto, Pagina and Oggetto models into some other object form.
 */
namespace PyXmlTranslator
{
	public interface IXmlTranslatorFrom
	{
        #region Funzioni

        object TranslateFromProdotto(Prodotto Prodotto);
        object TranslateFromPagina(Pagina Pagina);
        object TranslateFromOggetto(Oggetto Oggetto);

        #endregion
    }
}
