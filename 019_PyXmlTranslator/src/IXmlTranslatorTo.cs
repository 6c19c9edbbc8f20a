/*
 * Reverse contract that builds a Prodotto, Pagina or Oggetto from an object of any other form.
 */
namespace PyXmlTranslator
{
    public interface IXmlTranslatorTo
    {
        #region Funzioni
                
        Prodotto TranslateToProdotto(object ObjFrom);
        Pagina TranslateToPagina(object ObjFrom);
        Oggetto TranslateToOggetto(object ObjFrom);

        #endregion
    }
}
