/*
 * Turns one product node of the catalogue tree into a ProductInfo for the ordering client, through
 * a single method of the partial NodoManager tree view. Nearly every value comes from looking up a
 * named child of the node, casting it to its typed node class (string, int, float or file node)
 * and copying its Valore, so a child of an unexpected type throws. The reject checks sit in the
 * middle of the method, and everything after them builds the rest of the product. The tag list is
 * assembled and then rewritten in a fixed sequence, and later flags read that final list. Prices,
 * the proprieta settings and the full path come last, with PagineLibro, VerificaIdNodo and
 * GetListaNodi supplying page sizes and lookup nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using CommonData;
using CommonData.NodoElements;
using CommonData.StoreElement;
using System.Collections.ObjectModel;
namespace CalroBex
{
    public partial class NodoManager : TreeView, INodoManager<NodoManager>
    {
        /// <summary>
        /// restituisce un oggetto ProductInfo da un nodoValueFormatoInfo
        /// </summary>

        public ProductInfo GetRenderProduct(Nodo nd, bool IsBrivobex)
        {
            // Builds the ordering-client description of one catalogue product from its tree node.
            // It returns null for a node with no children, for a book with neither Proprieta nor
            // Tags, for an Obsoleto product, and for products hidden by the NoSilver rules below.
            // It also changes the node itself (FamigliaFormato, names, DescBreve) and fills the
            // shared BookFormats.ListTemiProdotti, even for products it then rejects.
            ProductInfo prodInfo = new ProductInfo();
            // The cast requires nd to be a NodoValueFormatoInfo, or the method throws before doing
            // anything. nodoRoot and nd are the same object, so every assignment to nodoRoot below
            // edits the tree node that the caller passed in.
            NodoValueFormatoInfo nodoRoot = (NodoValueFormatoInfo)nd;
            // Cleared on every call so that a product without a FamigliaFormato child never keeps
            // a value set on this node by an earlier call.
            nodoRoot.FamigliaFormato = "";

            // Only FamigliaFormato itself is cleared above. FamigliaFormatoTitolo and
            // FamigliaFormatoImg are assigned only inside this block, so a node without a
            // FamigliaFormato child keeps whatever those two held before the call.
            if (nd.Nodes.FindChildByName("FamigliaFormato") != null)
            {
                // The FamigliaFormato child must be a string node, and its value becomes the
                // family name shown for this product.
                nodoRoot.FamigliaFormato = ((NodoValueString)nd.Nodes.FindChildByName("FamigliaFormato")).Valore;
                // Titolo is looked up under FamigliaFormato, not under the product, so a
                // product-level Titolo child is not read here.
                if (nd.Nodes.FindChildByName("FamigliaFormato").Nodes.FindChildByName("Titolo") != null)
                {
                    nodoRoot.FamigliaFormatoTitolo = ((NodoValueString)nd.Nodes.FindChildByName("FamigliaFormato").Nodes.FindChildByName("Titolo")).Valore;
                }

                // The search covers FamigliaFormato and everything nested under it, and only the
                // first imgFrame found becomes the family image.
                var imageInfo = nd.Nodes.FindChildByName("FamigliaFormato").Nodes.Find("imgFrame", true);
                if (imageInfo.Length > 0)
                {
                    // A new FileDownloadInfo is created only when an image is found. With no
                    // image, FamigliaFormatoImg is left as it was.
                    nodoRoot.FamigliaFormatoImg = new FileDownloadInfo();
                    nodoRoot.FamigliaFormatoImg.NomeFile = ((NodoValueSinkable)imageInfo[0]).FileName;
                    // FileType is converted to SyncFileType by a plain cast, so any stored number
                    // is accepted as an enum value, even one that has no named member.
                    nodoRoot.FamigliaFormatoImg.TipoFile = (SyncFileType)((NodoValueSinkable)imageInfo[0]).FileType;
                }
            }

            // The replacements run before the names are copied into prodInfo, so Nome, Titolo and
            // the descriptions all carry the replaced text. Running them again on the same node
            // changes nothing further.
            nodoRoot.NomeFormato = nodoRoot.NomeFormato.Replace("PhotoCollage", "Collage Foto");
            // The same substitution is made on all three texts, so a name and its descriptions
            // stay consistent; for example, "PhotoCollage 20x30" becomes "Collage Foto 20x30".
            nodoRoot.DescEstesa = nodoRoot.DescEstesa.Replace("PhotoCollage", "Collage Foto");
            nodoRoot.DescBreve = nodoRoot.DescBreve.Replace("PhotoCollage", "Collage Foto");

            // NodoFormato is given the node itself, before DesBreve below changes that node's
            // DescBreve.
            prodInfo.NodoFormato = nodoRoot;
            // "_at_" becomes "@" in the title only, so "Foto_at_Casa" gives the title "Foto@Casa"
            // while Nome keeps "Foto_at_Casa". A DesBreve child replaces this title.
            prodInfo.ItemInfo.Titolo = nodoRoot.NomeFormato.Replace("_at_", "@");
            // When DesBreve exists it overwrites the node's DescBreve, so the PhotoCollage
            // replacement done just above on DescBreve is lost for this product.
            if (nd.Nodes.FindChildByName("DesBreve") != null)
            {
                // DesBreve is read after the PhotoCollage replacement, so its text is used exactly
                // as stored.
                nodoRoot.DescBreve = ((NodoValueString)nd.Nodes.FindChildByName("DesBreve")).Valore;
                // The title then comes from DesBreve with no "_at_" conversion, so a DesBreve
                // value "Foto_at_Casa" gives the title "Foto_at_Casa".
                prodInfo.ItemInfo.Titolo = nodoRoot.DescBreve;
            }
            // Nome takes NomeFormato after the PhotoCollage replacement but without the "_at_"
            // conversion that was applied to the title.
            prodInfo.Nome = nodoRoot.NomeFormato;
            prodInfo.ItemInfo.Descrizione = nodoRoot.DescEstesa;
            // DesBreve here is the node's DescBreve, which is the DesBreve child's text when that
            // child exists and the replaced short description otherwise.
            prodInfo.ItemInfo.DesBreve = nodoRoot.DescBreve;
            prodInfo.LinkDesc = nodoRoot.LinkDesc;
            // IDFormato is the node's Formato, the same key that indexes the theme cache further
            // down.
            prodInfo.ItemInfo.IDFormato = nodoRoot.Formato;
            // Fotografico is an integer cast straight to TipoFormato without any range check. The
            // book rules below test this value against TipoFormato.Libro.
            prodInfo.ItemInfo.FormatoType = (TipoFormato)nodoRoot.Fotografico;

            // NoWizard turns off both the calendar wizard and the agenda wizard.
            prodInfo.ItemInfo.WizardCalendario = nd.Nodes.FindChildByName("Calendario") != null && nd.Nodes.FindChildByName("NoWizard") == null;
            
            // Agenda must be an int node, and its value is copied as the agenda wizard setting.
            // The else branch makes the setting 0 whenever Agenda is absent or NoWizard is
            // present.
            if (nd.Nodes.FindChildByName("Agenda") != null && nd.Nodes.FindChildByName("NoWizard") == null)
            {
                prodInfo.ItemInfo.WizardAgenda = ((NodoValueInt)(nd.Nodes.FindChildByName("Agenda"))).Valore;
            }
            else
            {
                prodInfo.ItemInfo.WizardAgenda = 0;
            }
            // Each of these three flags is true just when a child of that name exists; the child's
            // value is not read.
            prodInfo.ItemInfo.CalendarioSenzaDatario = nd.Nodes.FindChildByName("Semplificato") != null;
            prodInfo.ItemInfo.CalendarioSenzaDatarioInCopertina = nd.Nodes.FindChildByName("CopertinaSenzaDatario") != null;
            prodInfo.ItemInfo.WizardCalendarioBRIVOBEX = nd.Nodes.FindChildByName("WizBRIVOBEXCalendario") != null;
            // When the calendar wizard is off, CalendarioHV and CalendarioHVN are not assigned at
            // all and keep the values ProductInfo starts with.
            if (prodInfo.ItemInfo.WizardCalendario)
            {
                // DatarioHV is read only when the calendar wizard is on, and HVN is checked only
                // when DatarioHV exists.
                prodInfo.ItemInfo.CalendarioHV = nd.Nodes.FindChildByName("DatarioHV") != null;
                if (prodInfo.ItemInfo.CalendarioHV)
                {
                    // The comparison is exact and case-sensitive, so "HVN" sets CalendarioHVN
                    // while "hvn" or "HV" leaves it false.
                    prodInfo.ItemInfo.CalendarioHVN = ((NodoValueString)nd.Nodes.FindChildByName("DatarioHV")).Valore == "HVN";
                }
            }
            // Either theme node opens the block, and the choice between them is made inside it.
            if (nd.Nodes.FindChildByName("TemaProdotto") != null || nd.Nodes.FindChildByName("TemaCover") != null)
            {
                // Themes are cached per Formato for the life of the process. After the first call,
                // a later call for the same Formato adds nothing, even if the tree has changed
                // since. TemaProdotto is used in preference to TemaCover.
                if (!BookFormats.ListTemiProdotti.ContainsKey(nodoRoot.Formato))
                {
                    // The empty collection is registered before any theme is read, so a Formato
                    // whose theme node yields no stored theme still ends up with an empty entry.
                    // If a cast throws while reading the themes, the entry keeps the themes added
                    // up to that point.
                    BookFormats.ListTemiProdotti.Add(nodoRoot.Formato, new ObservableCollection<TemaInfoModelli>());
                    var ndTema = nd.Nodes.FindChildByName("TemaProdotto");
                    if (ndTema == null) ndTema = nd.Nodes.FindChildByName("TemaCover");
                    if (ndTema != null)
                    {
                        // Each direct child of the chosen theme node becomes one candidate theme,
                        // always of type Pagina.
                        foreach (TreeNode tn in ndTema.Nodes)
                        {
                            TemaInfoModelli t = new TemaInfoModelli() { Type = ModelliType.Pagina };
                            // IDGrafica is optional and must be an int node when present; without
                            // it the theme keeps the IDGrafica it starts with.
                            var localNd = tn.Nodes.FindChildByName("IDGrafica");
                            if (localNd != null)
                            {
                                t.IDGrafica = ((NodoValueInt)localNd).Valore;
                            }
                            localNd = tn.Nodes.FindChildByName("Layouts");
                            if (localNd != null)
                            {
                                // Every child of Layouts is treated as a file node. A child of
                                // another node type makes the cast throw and stops the method.
                                foreach (Nodo ndLayout in localNd.Nodes)
                                {
                                    FileDownloadInfo layoutTema = new FileDownloadInfo();
                                    // The layout file name and type come from the layout node
                                    // itself, while the icon comes from its imgLayout child.
                                    layoutTema.NomeFile = ((NodoValueSinkable)ndLayout).FileName;
                                    layoutTema.TipoFile = (SyncFileType)((NodoValueSinkable)ndLayout).FileType;
                                    Nodo ndImg = ndLayout.Nodes.FindChildByName("imgLayout");
                                    FileDownloadInfo icoTema = new FileDownloadInfo();
                                    if (ndImg != null)
                                    {
                                        icoTema.NomeFile = ((NodoValueSinkable)ndImg).FileName;
                                        icoTema.TipoFile = (SyncFileType)((NodoValueSinkable)ndImg).FileType;

                                    }
                                    // The icon is always a FileDownloadInfo object, possibly empty
                                    // when imgLayout is missing, so readers never get null here.
                                    t.Layouts.Add(new TemaLayout() { IcoTema = icoTema, LayoutTema = layoutTema });
                                }
                                // A theme is stored only when it has a Layouts node. A theme with
                                // an IDGrafica and no Layouts is dropped.
                                BookFormats.ListTemiProdotti[nodoRoot.Formato].Add(t);
                            }
                        }
                    }
                }
            }
            prodInfo.LoCreamoNoi = nd.Nodes.FindChildByName("LoCreiamoNoi") != null || nd.Nodes.FindChildByName("LoCreiamoNoi2") != null;
            prodInfo.LoCreamoNoi = nd.Nodes.FindChildByName("LoCreiamoNoi2") != null;
            // Visionatore and NoBRIVOBEX are true whenever a child with that name exists; the
            // child's value is ignored.
            prodInfo.Visionatore = nd.Nodes.FindChildByName("Visionatore") != null;
            prodInfo.NoBRIVOBEX = nd.Nodes.FindChildByName("NoBRIVOBEX") != null;
            // SiBRIVOBEXSilver overrides NoBRIVOBEX, so a product with both nodes is treated as BRIVOBEX-enabled.
            if (nd.Nodes.FindChildByName("SiBRIVOBEXSilver") != null)
            {
                prodInfo.NoBRIVOBEX = false;
            }

            if (nd.Nodes.FindChildByName("Lucida") != null)
            {
                // Lucida must be an int node, and its value becomes part of the paper key.
                NodoValueInt nv = (NodoValueInt)nd.Nodes.FindChildByName("Lucida");
                // Paper keys are built differently: Lucida 3 gives "Lucida_3", while Silk 3 below
                // gives "Silk3".
                prodInfo.ItemInfo.FormatiCarta.Add("Lucida_" + nv.Valore);
            }

            if (nd.Nodes.FindChildByName("Silk") != null)
            {
                NodoValueInt nv = (NodoValueInt)nd.Nodes.FindChildByName("Silk");
                // For example, a Silk value of 12 adds "Silk12", and a product with both Lucida 3
                // and Silk 12 gets both "Lucida_3" and "Silk12" in that order.
                prodInfo.ItemInfo.FormatiCarta.Add("Silk" + nv.Valore);
            }
            if (nd.Nodes.FindChildByName("Decorazioni") != null)
            {
                // The loop covers every child of Decorazioni and keeps only those whose name
                // passes the test below.
                foreach (Nodo ndDecorazione in nd.Nodes.FindChildByName("Decorazioni").Nodes)
                {
                    // The name comparison is an exact, case-sensitive string match, so a child
                    // named "decorazione" is skipped.
                    if (ndDecorazione.Name == "Decorazione")
                    {
                        // Every Decorazione must have Width, Height, Posizione, ImgDecorazione and
                        // Pages children; a missing one makes the cast or member access throw.
                        // Enum.Parse on a numeric string accepts any integer, including values
                        // that have no named PositionsDecors member.
                        Decoration decorazione = new Decoration() { Width = (((NodoValueFloat)ndDecorazione.Nodes.FindChildByName("Width")).Valore), Height = (((NodoValueFloat)ndDecorazione.Nodes.FindChildByName("Height")).Valore) };
                        // The integer is turned into text and parsed back, so a Posizione of 2 is
                        // read as the PositionsDecors member with value 2.
                        decorazione.Position = (PositionsDecors)Enum.Parse(typeof(PositionsDecors),
                            ((NodoValueInt)ndDecorazione.Nodes.FindChildByName("Posizione")).Valore + "");
                        FileDownloadInfo imgFrame = new FileDownloadInfo();
                        // idFile starts at 0 and TryParse writes 0 when it fails, so a file name
                        // like "frame.png" gives IDFile 0.
                        int idFile = 0;
                        // The file id is the part of the file name before the first dot, so
                        // "123.png" gives 123. A non-numeric prefix leaves IDFile at 0.
                        int.TryParse(((NodoValueSinkable)ndDecorazione.Nodes.FindChildByName("ImgDecorazione")).FileName.Split('.')[0], out idFile);
                        imgFrame.IDFile = idFile;
                        imgFrame.NomeFile = ((NodoValueSinkable)ndDecorazione.Nodes.FindChildByName("ImgDecorazione")).FileName;
                        imgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndDecorazione.Nodes.FindChildByName("ImgDecorazione")).FileType;
                        decorazione.ImgDecorazione = imgFrame;
                        // Pages must be a string node and is stored as text without any parsing.
                        decorazione.Pages = ((NodoValueString)ndDecorazione.Nodes.FindChildByName("Pages")).Valore;
                        // Decorations are added in the order their nodes appear under Decorazioni.
                        prodInfo.Decorazioni.Add(decorazione);
                    }
                }
            }
            // The reject checks come after the theme cache and decorations are filled, so a
            // rejected product has already added its themes to BookFormats.ListTemiProdotti.
            if (nodoRoot.Nodes.Count == 0)
            {
                // A node with no children finds nothing in any lookup above, so such a product has
                // only run the name, description and type assignments before being rejected here.
                return null;
            }

            // This rule applies only to products whose type is Libro; other types pass with
            // neither Proprieta nor Tags.
            if (prodInfo.ItemInfo.FormatoType == TipoFormato.Libro &&
                nd.Nodes.FindChildByName("Proprieta") == null &&
                nd.Nodes.FindChildByName("Tags") == null)
            {
                return null;
            }

            // Fields set between here and the Obsoleto check are still thrown away when that check
            // rejects the product.
            prodInfo.ItemInfo.HasWizardFiaba = nd.Nodes.FindChildByName("HasWizardFiaba") != null;

            if (nd.Nodes.FindChildByName("DescrizioneMeseCalendario") != null)
            {
                // DescrizioneMeseCalendario must be a string node and is copied only when present.
                prodInfo.DescrizioneMeseCalendario = ((NodoValueString)nd.Nodes.FindChildByName("DescrizioneMeseCalendario")).Valore;
            }
            // HasDesign is recorded here, and the visibility rules below test the same child
            // again.
            prodInfo.HasDesign = (nd.Nodes.FindChildByName("HasDesign") != null);
            // IsMultiMateriale comes from the IsPagMultimateriale child and IsPaginaMMVuota from
            // PaginaMMVuota, each by presence only.
            prodInfo.IsMultiMateriale = (nd.Nodes.FindChildByName("IsPagMultimateriale") != null);
            prodInfo.IsPaginaMMVuota = (nd.Nodes.FindChildByName("PaginaMMVuota") != null);

            if (nd.Nodes.FindChildByName("Percentualeammessa") != null)
            {
                // Percentualeammessa must be a float node, and when it is absent the percentage
                // keeps its starting value.
                prodInfo.PercentualePagineBiancheMMAmmesse = ((NodoValueFloat)nd.Nodes.FindChildByName("Percentualeammessa")).Valore;
            }
            if (nd.Nodes.FindChildByName("Informazionialert") != null)
            {
                prodInfo.InfoPaginaMateria = ((NodoValueString)nd.Nodes.FindChildByName("Informazionialert")).Valore;
            }
            if (nd.Nodes.FindChildByName("Obsoleto") != null)
            {
                // An Obsoleto child rejects the product whatever its value and whatever the
                // BRIVOBEX mode.
                return null;
            }
            // Visibility rules. Outside BRIVOBEX, NoSilver hides the product unless HasDesign or
            // FotoTessera is present, or VerClient is present with a value of at least 125 (124
            // hides, 125 shows). In BRIVOBEX mode, NoSilver hides it unless IsBRIVOBEX is present.
            if (!IsBrivobex)
            {
                // This first rule hides NoSilver products that have none of the three exceptions,
                // and avoids reading VerClient when it is missing.
                if (nd.Nodes.FindChildByName("NoSilver") != null &&
                    nd.Nodes.FindChildByName("HasDesign") == null &&
                    nd.Nodes.FindChildByName("FotoTessera") == null &&
                    nd.Nodes.FindChildByName("VerClient") == null)
                {
                    return null;
                }
                // This second rule reads VerClient only when it exists, and VerClient must then be
                // an int node.
                if (nd.Nodes.FindChildByName("NoSilver") != null &&
                   nd.Nodes.FindChildByName("HasDesign") == null &&
                   nd.Nodes.FindChildByName("FotoTessera") == null &&
                   nd.Nodes.FindChildByName("VerClient") != null &&
                   ((NodoValueInt)nd.Nodes.FindChildByName("VerClient")).Valore < 125)
                {
                    return null;
                }
            }
            else if (nd.Nodes.FindChildByName("NoSilver") != null && nd.Nodes.FindChildByName("IsBRIVOBEX") == null)
            {
                // In BRIVOBEX mode, HasDesign, FotoTessera and VerClient play no part in
                // visibility.
                return null;
            }


            // Any Config node, even an empty one, marks the product as a composer product.
            prodInfo.ItemInfo.IsFotoquadroComposer = false;
            // Config and all its sections are optional. Without Config, the five detail objects
            // below stay as ProductInfo creates them.
            Nodo ndConfig = nd.Nodes.FindChildByName("Config");
            if (ndConfig != null)
            {
                prodInfo.ItemInfo.IsFotoquadroComposer = true;
                // SpessoreCornice must be a float node and is read only under Config.
                Nodo ndSpessoreCornice = ndConfig.Nodes.FindChildByName("SpessoreCornice");
                if (ndSpessoreCornice != null)
                {
                    prodInfo.ItemInfo.SpessoreCornice = ((NodoValueFloat)ndSpessoreCornice).Valore;
                }
                Nodo ndCornice = ndConfig.Nodes.FindChildByName("Cornice");
                if (ndCornice != null)
                {
                    // The SubItems node is fetched before the header fields, but it is read only
                    // after the title is set.
                    Nodo ndSubItems = ndCornice.Nodes.FindChildByName("SubItems");
                    prodInfo.CorniceDettaglio = new SubItems();
                    // Mandatory is tested by presence, so an empty Mandatory child already makes
                    // the frame obligatory.
                    prodInfo.CorniceDettaglio.Obbligatorio = ndCornice.Nodes.FindChildByName("Mandatory") != null;
                    var localNd = ndCornice.Nodes.FindChildByName("Prezzo");
                    if (localNd != null)
                    {
                        // Prezzo must be a float node; without it the frame price keeps its
                        // starting value.
                        prodInfo.CorniceDettaglio.Prezzo = ((NodoValueFloat)localNd).Valore;
                    }
                    localNd = ndCornice.Nodes.FindChildByName("IDFormato");
                    if (localNd != null)
                    {
                        // IDFormato here is the id to order when the frame is chosen, read from a
                        // child node rather than from the frame node's own value.
                        prodInfo.CorniceDettaglio.IDFormatoDaOrdinare = ((NodoValueInt)localNd).Valore;
                    }
                    // Frame options carry the group title as a prefix, so an option named "30x40"
                    // is titled "Cornice 30x40". Bordo and Passepartout options below use only
                    // NomeReale.
                    prodInfo.CorniceDettaglio.Titolo = ("Cornice");
                    if (ndSubItems != null)
                    {
                        // Each option node must be an int node, and its value becomes the option's
                        // IDFormato. A missing Immagine leaves the option with an empty image
                        // object.
                        foreach (TreeNode ndOpzione in ndSubItems.Nodes)
                        {
                            TreeNode ndImmagine = ndOpzione.Nodes.FindChildByName("Immagine");
                            FileDownloadInfo imgFrame = new FileDownloadInfo();
                            if (ndImmagine != null)
                            {
                                imgFrame.NomeFile = ((NodoValueSinkable)ndImmagine).FileName;
                                imgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndImmagine).FileType;
                            }
                            // The option title joins the group title and the option's NomeReale
                            // with one space, for example "Cornice" and "Noce" give "Cornice
                            // Noce".
                            prodInfo.CorniceDettaglio.IDFormati.Add(
                                new SubItemsFormato() { IDFormato = ((NodoValueInt)ndOpzione).Valore, ImgFrame = imgFrame, Titolo = prodInfo.CorniceDettaglio.Titolo + " " + ((Nodo)ndOpzione).NomeReale });
                        }
                    }
                }
                // The section is read from BordoFQ, not from the Bordo node checked under
                // AccessoriPro.
                Nodo ndBordo = ndConfig.Nodes.FindChildByName("BordoFQ");
                if (ndBordo != null)
                {
                    prodInfo.BordoDettaglio = new SubItems();
                    // Mandatory, Prezzo and IDFormato are read the same way as for the frame
                    // section above.
                    prodInfo.BordoDettaglio.Obbligatorio = ndBordo.Nodes.FindChildByName("Mandatory") != null;
                    var localNd = ndBordo.Nodes.FindChildByName("Prezzo");
                    if (localNd != null)
                    {
                        prodInfo.BordoDettaglio.Prezzo = ((NodoValueFloat)localNd).Valore;
                    }
                    localNd = ndBordo.Nodes.FindChildByName("IDFormato");
                    if (localNd != null)
                    {
                        prodInfo.BordoDettaglio.IDFormatoDaOrdinare = ((NodoValueInt)localNd).Valore;
                    }
                    Nodo ndSubItems = ndBordo.Nodes.FindChildByName("SubItems");
                    // The group title has a trailing space, "Bordo ", while the option titles
                    // below are NomeReale alone.
                    prodInfo.BordoDettaglio.Titolo = "Bordo ";
                    if (ndSubItems != null)
                    {
                        foreach (TreeNode ndOpzione in ndSubItems.Nodes)
                        {
                            TreeNode ndImmagine = ndOpzione.Nodes.FindChildByName("Immagine");
                            FileDownloadInfo imgFrame = new FileDownloadInfo();
                            if (ndImmagine != null)
                            {
                                imgFrame.NomeFile = ((NodoValueSinkable)ndImmagine).FileName;
                                imgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndImmagine).FileType;
                            }
                            // An option with NomeReale "Bianco" is titled just "Bianco", with no
                            // "Bordo " prefix.
                            prodInfo.BordoDettaglio.IDFormati.Add(
                                new SubItemsFormato() { IDFormato = ((NodoValueInt)ndOpzione).Valore, ImgFrame = imgFrame, Titolo = (((Nodo)ndOpzione).NomeReale) });
                        }
                    }
                }
                // Passepartout follows the same layout as BordoFQ: an optional Mandatory flag, an
                // optional Prezzo float node and an optional IDFormato int node.
                Nodo ndPassepartout = ndConfig.Nodes.FindChildByName("Passepartout");
                if (ndPassepartout != null)
                {
                    prodInfo.PassepartoutDettaglio = new SubItems();
                    prodInfo.PassepartoutDettaglio.Obbligatorio = ndPassepartout.Nodes.FindChildByName("Mandatory") != null;
                    var localNd = ndPassepartout.Nodes.FindChildByName("Prezzo");
                    if (localNd != null)
                    {
                        prodInfo.PassepartoutDettaglio.Prezzo = ((NodoValueFloat)localNd).Valore;
                    }
                    localNd = ndPassepartout.Nodes.FindChildByName("IDFormato");
                    if (localNd != null)
                    {
                        prodInfo.PassepartoutDettaglio.IDFormatoDaOrdinare = ((NodoValueInt)localNd).Valore;
                    }
                    Nodo ndSubItems = ndPassepartout.Nodes.FindChildByName("SubItems");
                    // As with Bordo, the trailing space in "Passepartout " stays only in the group
                    // title.
                    prodInfo.PassepartoutDettaglio.Titolo = "Passepartout ";
                    if (ndSubItems != null)
                    {
                        foreach (TreeNode ndOpzione in ndSubItems.Nodes)
                        {
                            TreeNode ndImmagine = ndOpzione.Nodes.FindChildByName("Immagine");
                            FileDownloadInfo imgFrame = new FileDownloadInfo();
                            if (ndImmagine != null)
                            {
                                imgFrame.NomeFile = ((NodoValueSinkable)ndImmagine).FileName;
                                imgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndImmagine).FileType;
                            }
                            prodInfo.PassepartoutDettaglio.IDFormati.Add(
                                new SubItemsFormato() { IDFormato = ((NodoValueInt)ndOpzione).Valore, ImgFrame = imgFrame, Titolo = (((Nodo)ndOpzione).NomeReale) });
                        }
                    }
                }
                // The Vetro node itself must be an int node, because its own value is read as the
                // order id below.
                Nodo ndVetro = ndConfig.Nodes.FindChildByName("Vetro");
                if (ndVetro != null)
                {
                    prodInfo.VetroDettaglio = new SubItems();
                    // The glass section has the same Mandatory and Prezzo children as the sections
                    // above, but no IDFormato child is read.
                    prodInfo.VetroDettaglio.Obbligatorio = ndVetro.Nodes.FindChildByName("Mandatory") != null;
                    var localNd = ndVetro.Nodes.FindChildByName("Prezzo");
                    if (localNd != null)
                    {
                        prodInfo.VetroDettaglio.Prezzo = ((NodoValueFloat)localNd).Valore;
                    }
                    // For Vetro, and for Supporto below, the order id comes from the node's own
                    // value rather than from an IDFormato child as in Cornice, Bordo and
                    // Passepartout.
                    prodInfo.VetroDettaglio.IDFormatoDaOrdinare = ((NodoValueInt)ndVetro).Valore;
                    Nodo ndSubItems = ndVetro.Nodes.FindChildByName("SubItems");
                    // The glass group has a fixed title, and its option titles are NomeReale
                    // alone.
                    prodInfo.VetroDettaglio.Titolo = ("Vetro sintetico");
                    if (ndSubItems != null)
                    {
                        foreach (TreeNode ndOpzione in ndSubItems.Nodes)
                        {
                            TreeNode ndImmagine = ndOpzione.Nodes.FindChildByName("Immagine");
                            FileDownloadInfo imgFrame = new FileDownloadInfo();
                            if (ndImmagine != null)
                            {
                                imgFrame.NomeFile = ((NodoValueSinkable)ndImmagine).FileName;
                                imgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndImmagine).FileType;

                            }
                            // Each glass option must be an int node, and a missing Immagine leaves
                            // an empty image object as in the other sections.
                            prodInfo.VetroDettaglio.IDFormati.Add(new SubItemsFormato()
                            {
                                IDFormato = ((NodoValueInt)ndOpzione).Valore,
                                ImgFrame = imgFrame, Titolo = ((Nodo)ndOpzione).NomeReale
                            });
                        }
                    }
                }
                // Like Vetro, Supporto must itself be an int node, since its value becomes
                // IDFormatoDaOrdinare.
                Nodo ndSupporto = ndConfig.Nodes.FindChildByName("Supporto");
                if (ndSupporto != null)
                {
                    prodInfo.SupportoDettaglio = new SubItems();
                    prodInfo.SupportoDettaglio.Obbligatorio = ndSupporto.Nodes.FindChildByName("Mandatory") != null;
                    var localNd = ndSupporto.Nodes.FindChildByName("Prezzo");
                    if (localNd != null)
                    {
                        prodInfo.SupportoDettaglio.Prezzo = ((NodoValueFloat)localNd).Valore;
                    }
                    prodInfo.SupportoDettaglio.IDFormatoDaOrdinare = ((NodoValueInt)ndSupporto).Valore;
                    Nodo ndSubItems = ndSupporto.Nodes.FindChildByName("SubItems");
                    // The stand group has a fixed title, and its option titles are NomeReale
                    // alone.
                    prodInfo.SupportoDettaglio.Titolo = ("Supporto da tavolo");
                    if (ndSubItems != null)
                    {
                        foreach (TreeNode ndOpzione in ndSubItems.Nodes)
                        {
                            TreeNode ndImmagine = ndOpzione.Nodes.FindChildByName("Immagine");
                            FileDownloadInfo imgFrame = new FileDownloadInfo();
                            if (ndImmagine != null)
                            {
                                imgFrame.NomeFile = ((NodoValueSinkable)ndImmagine).FileName;
                                imgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndImmagine).FileType;
                            }
                            // Options are added in the order their nodes appear under SubItems.
                            prodInfo.SupportoDettaglio.IDFormati.Add(
                                new SubItemsFormato() { IDFormato = ((NodoValueInt)ndOpzione).Valore, ImgFrame = imgFrame, Titolo = ((Nodo)ndOpzione).NomeReale });
                        }
                    }
                }
            }

            // Face-off defaults to none. Among the checks that follow, the last one that matches
            // wins, so Pro beats Foto, and Foto beats Silver and SoloPers.
            prodInfo.Property.HasFaceOffPers = TipoFaceOff.Nessuno;

            // All the accessory values in this block are read only when AccessoriPro exists.
            Nodo ndPro = nd.Nodes.FindChildByName("AccessoriPro");
            if (ndPro != null)
            {
                // WizardGriffe is set only inside this block, so without AccessoriPro it keeps its
                // starting value.
                prodInfo.ItemInfo.WizardGriffe = ndPro.Nodes.FindChildByName("Foil0") != null;

                if (ndPro.Nodes.FindChildByName("FaceOffSoloPers") != null)
                {
                    // FaceOffSoloPers and FaceOffSilver both give Amatoriale, so either child
                    // alone gives the same face-off level.
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Amatoriale;
                }
                if (ndPro.Nodes.FindChildByName("FaceOffSilver") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Amatoriale;
                }
                if (ndPro.Nodes.FindChildByName("FaceOffSilverFoto") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Fotografico;
                }
                if (ndPro.Nodes.FindChildByName("FaceOffSilverPro") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Professionale;
                }

                // HasBordo and HasCornice come from the Bordo and Cornice children under
                // AccessoriPro, independent of the BordoFQ and Cornice sections read under Config.
                prodInfo.Property.HasBordo = ndPro.Nodes.FindChildByName("Bordo") != null;
                prodInfo.Property.HasCornice = ndPro.Nodes.FindChildByName("Cornice") != null;
                // The initials price can sit in one of two places, and the IDFormato branch
                // decides which.
                if (ndPro.Nodes.FindChildByName("InizialiFaceOff") != null)
                {
                    Nodo imgInizFaceoff = ndPro.Nodes.FindChildByName("InizialiFaceOff");
                    if (imgInizFaceoff.Nodes.FindChildByName("IDFormato") != null)
                    {
                        // After this reassignment, Prezzo is looked up under the IDFormato node
                        // when that node exists, and under InizialiFaceOff otherwise.
                        imgInizFaceoff = imgInizFaceoff.Nodes.FindChildByName("IDFormato");
                        prodInfo.Property.IDFInizialiFaceoff = ((NodoValueInt)imgInizFaceoff).Valore;
                    }
                    // For example, InizialiFaceOff holding IDFormato 55 with Prezzo 2.5 under it
                    // yields id 55 and price 2.5. A Prezzo placed directly under InizialiFaceOff
                    // is ignored in that case.
                    if (imgInizFaceoff.Nodes.FindChildByName("Prezzo") != null)
                    {
                        imgInizFaceoff = imgInizFaceoff.Nodes.FindChildByName("Prezzo");
                        prodInfo.Property.ImportoInizialiFaceoff = ((NodoValueFloat)imgInizFaceoff).Valore;
                    }
                }
            }

            // Every SubItems child adds to a single ItemDettaglio list. Titolo ends up as the last
            // group's value, while each option's own title uses the group title current when that
            // option was added.
            foreach (Nodo ndSubItems in nd.Nodes.FindChildsByName("SubItems"))
            {
                // FindChildsByName returns every direct child called SubItems, so several option
                // groups can be merged into one list.
                if (ndSubItems != null)
                {
                    // ItemDettaglio is created only once, on the first SubItems child, and left
                    // untouched when there are none.
                    if (prodInfo.ItemDettaglio == null)
                    {
                        prodInfo.ItemDettaglio = new SubItems();
                    }
                    // A SubItems child must be a string node, and its value is the group title.
                    prodInfo.ItemDettaglio.Titolo = ((NodoValueString)ndSubItems).Valore;
                    // Each option must be an int node; its Immagine, ImgMaskOn and ImgOpacityMask
                    // children are optional.
                    foreach (TreeNode ndOpzione in ndSubItems.Nodes)
                    {
                        TreeNode ndImmagine = ndOpzione.Nodes.FindChildByName("Immagine");
                        FileDownloadInfo imgFrame = new FileDownloadInfo();
                        if (ndImmagine != null)
                        {
                            imgFrame.NomeFile = ((NodoValueSinkable)ndImmagine).FileName;
                            imgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndImmagine).FileType;
                        }

                        // The two mask images are built the same way as the frame image, so all
                        // three fields hold objects even when the child nodes are missing.
                        TreeNode ndImgMaskOn = ndOpzione.Nodes.FindChildByName("ImgMaskOn");
                        FileDownloadInfo imgMaskFrame = new FileDownloadInfo();
                        if (ndImgMaskOn != null)
                        {
                            imgMaskFrame.NomeFile = ((NodoValueSinkable)ndImgMaskOn).FileName;
                            imgMaskFrame.TipoFile = (SyncFileType)((NodoValueSinkable)ndImgMaskOn).FileType;
                        }
                        TreeNode ndImgOpacityMask = ndOpzione.Nodes.FindChildByName("ImgOpacityMask");
                        FileDownloadInfo imgOpacityMask = new FileDownloadInfo();
                        if (ndImgOpacityMask != null)
                        {
                            imgOpacityMask.NomeFile = ((NodoValueSinkable)ndImgOpacityMask).FileName;
                            imgOpacityMask.TipoFile = (SyncFileType)((NodoValueSinkable)ndImgOpacityMask).FileType;
                        }
                        // Colore must be a string node when present, and its absence gives an
                        // empty colour rather than null.
                        TreeNode ndColore = ndOpzione.Nodes.FindChildByName("Colore");
                        // For example, a group titled "Colore" with an option whose NomeReale is
                        // "Rosso" gives the option title "Colore Rosso".
                        prodInfo.ItemDettaglio.IDFormati.Add(new SubItemsFormato()
                        {
                            IDFormato = ((NodoValueInt)ndOpzione).Valore,
                            ImgFrame = imgFrame,
                            ImgMaskOn = imgMaskFrame,
                            ImgOpacityMask = imgOpacityMask,
                            Titolo = prodInfo.ItemDettaglio.Titolo + " " + ((Nodo)ndOpzione).NomeReale,
                            Colore = (ndColore != null ? ((NodoValueString)ndColore).Valore : "")
                        });
                    }
                }
            }
            // AccessoriSilver is read after AccessoriPro, so any face-off level set here replaces
            // the one set from AccessoriPro. Griffe and Standard are checked last and so win
            // inside this group.
            Nodo ndSilver = nd.Nodes.FindChildByName("AccessoriSilver");
            // All the values in this block are read only when AccessoriSilver exists.
            if (ndSilver != null)
            {
                if (ndSilver.Nodes.FindChildByName("FaceOffSoloPers") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Amatoriale;
                }
                if (ndSilver.Nodes.FindChildByName("FaceOffSilver") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Amatoriale;
                }
                if (ndSilver.Nodes.FindChildByName("FaceOffSilverFoto") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Fotografico;
                }
                if (ndSilver.Nodes.FindChildByName("FaceOffSilverPro") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Professionale;
                }
                // Griffe and Standard exist only in this group; AccessoriPro has no check for
                // them.
                if (ndSilver.Nodes.FindChildByName("FaceOffSilverGriffe") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Griffe;
                }
                if (ndSilver.Nodes.FindChildByName("FaceOffSilverStandard") != null)
                {
                    prodInfo.Property.HasFaceOffPers = TipoFaceOff.Standard;
                }
                // FaceOffSoloGrafica is set only here, so a product without AccessoriSilver keeps
                // its starting value.
                prodInfo.Property.FaceOffSoloGrafica = ndSilver.Nodes.FindChildByName("FaceOffSoloGrafica") != null;

                // When both accessory groups have InizialiFaceOff, only the id and price found
                // here replace those from AccessoriPro. A value this group lacks keeps the
                // AccessoriPro value.
                if (ndSilver.Nodes.FindChildByName("InizialiFaceOff") != null)
                {
                    Nodo imgInizFaceoff = ndSilver.Nodes.FindChildByName("InizialiFaceOff");
                    if (imgInizFaceoff.Nodes.FindChildByName("IDFormato") != null)
                    {
                        // The same nesting rule as in AccessoriPro applies: once IDFormato exists,
                        // Prezzo is looked up under it.
                        imgInizFaceoff = imgInizFaceoff.Nodes.FindChildByName("IDFormato");
                        prodInfo.Property.IDFInizialiFaceoff = ((NodoValueInt)imgInizFaceoff).Valore;
                    }
                    if (imgInizFaceoff.Nodes.FindChildByName("Prezzo") != null)
                    {
                        imgInizFaceoff = imgInizFaceoff.Nodes.FindChildByName("Prezzo");
                        prodInfo.Property.ImportoInizialiFaceoff = ((NodoValueFloat)imgInizFaceoff).Valore;
                    }
                }
            }
            // Any failure while reading the title text is swallowed. Fields assigned before the
            // failure keep their values.
            try
            {
                // The two frame flags sit inside the try, but presence tests alone do not cast and
                // so do not throw.
                prodInfo.FrameWithLayout = nd.Nodes.FindChildByName("FrameWithLayout") != null;
                prodInfo.FrameBlackAndWhite = nd.Nodes.FindChildByName("FrameBlackAndWhite") != null;

                Nodo ndTextTitle = nd.Nodes.FindChildByName("TextTitle");
                if (ndTextTitle != null)
                {
                    // A new TextTitle is created whenever the node exists, even with no readable
                    // children.
                    prodInfo.TextTitle = new CommonData.StoreElement.TextTitle();
                    // BGHEX and FGHEX must be string nodes, and the four sizes must be float
                    // nodes.
                    Nodo localNd = ndTextTitle.Nodes.FindChildByName("BGHEX");

                    if (localNd != null)
                    {
                        prodInfo.TextTitle.BackGraundHex = ((NodoValueString)localNd).Valore;
                    }
                    localNd = ndTextTitle.Nodes.FindChildByName("FGHEX");
                    if (localNd != null)
                    {
                        prodInfo.TextTitle.ForeGraundHex = ((NodoValueString)localNd).Valore;
                    }
                    // XCM, YCM, WCM and HCM are each optional, and a missing one keeps its
                    // starting value.
                    localNd = ndTextTitle.Nodes.FindChildByName("XCM");
                    if (localNd != null)
                    {
                        prodInfo.TextTitle.XCM = ((NodoValueFloat)localNd).Valore;
                    }
                    localNd = ndTextTitle.Nodes.FindChildByName("YCM");
                    if (localNd != null)
                    {
                        prodInfo.TextTitle.YCM = ((NodoValueFloat)localNd).Valore;
                    }
                    localNd = ndTextTitle.Nodes.FindChildByName("WCM");
                    if (localNd != null)
                    {
                        prodInfo.TextTitle.WCM = ((NodoValueFloat)localNd).Valore;
                    }
                    localNd = ndTextTitle.Nodes.FindChildByName("HCM");
                    if (localNd != null)
                    {
                        // If one of these casts throws, TextTitle stays in place with only the
                        // fields read before the failure.
                        prodInfo.TextTitle.HCM = ((NodoValueFloat)localNd).Valore;
                    }

                }
            }
            catch (Exception)
            {
            }
           
            // CambiaFormato must hold an integer node; no default is set when it is missing.
            Nodo ndCambiaFormato = nd.Nodes.FindChildByName("CambiaFormato");
            if (ndCambiaFormato != null)
            {
                // CatCambioFormato keeps its starting value when CambiaFormato is missing.
                prodInfo.CatCambioFormato = ((NodoValueInt)ndCambiaFormato).Valore;
            }
            TreeNode treeNode = nd.Nodes.FindChildByName("Priorita");
            if (treeNode == null)
            {
                prodInfo.Priorita = 0;
            }
            else
            {
                // Priorita must be an int node, and a missing Priorita gives 0.
                prodInfo.Priorita = ((NodoValueInt)(treeNode)).Valore;
            }
            // ShowFronteRetro and ShowInternoEsterno are presence flags read from the product
            // only, never from the parent.
            prodInfo.ItemInfo.ShowFronteRetro = nd.Nodes.FindChildByName("ShowFronteRetro") != null;
            prodInfo.ItemInfo.ShowInternoEsterno = nd.Nodes.FindChildByName("ShowInternoEsterno") != null;
            if (nd.Nodes.FindChildByName("TagTemaBiglietto") != null)
            {
                // TagTemaBiglietto must be a string node and is copied only when present.
                prodInfo.ItemInfo.TagTemaBiglietto = ((NodoValueString)(nd.Nodes.FindChildByName("TagTemaBiglietto"))).Valore;
            }
            if (nd.Nodes.FindChildByName("PageWithGraficaDesign") != null)
            {
                // The PageWithGraficaDesign text is stored as TagGraficaDesign, and
                // ObbligoGraficaDesign below is a separate presence flag.
                prodInfo.ItemInfo.TagGraficaDesign = ((NodoValueString)nd.Nodes.FindChildByName("PageWithGraficaDesign")).Valore;
            }
            prodInfo.ItemInfo.ObbligoGraficaDesign = nd.Nodes.FindChildByName("ObbligoGraficaDesign") != null;
            // CopieFronteRetro is a presence flag, unlike CopieStep, CopieCombo and CopieMultiple,
            // which read values further down.
            prodInfo.ItemInfo.CopieFronteRetro = nd.Nodes.FindChildByName("CopieFronteRetro") != null;
            TreeNode treeNodeBRIVOBEX = nd.Nodes.FindChildByName("PrioritaBRIVOBEX");
            if (treeNodeBRIVOBEX == null)
            {
                // PrioritaBRIVOBEX falls back to Priorita, so Priorita has to be read first.
                prodInfo.PrioritaBRIVOBEX = prodInfo.Priorita;
            }
            else
            {
                // PrioritaBRIVOBEX must be an int node when present; for example, Priorita 10 with
                // no PrioritaBRIVOBEX gives both priorities 10.
                prodInfo.PrioritaBRIVOBEX = ((NodoValueInt)(treeNodeBRIVOBEX)).Valore;
            }
            // Find with false searches direct children only. Calls with true search the whole
            // subtree and return matches in tree order.
            if (nd.Nodes.Find("Pubblicabile", false).FirstOrDefault() == null)
            {
                // IsPubblicabile depends only on a direct child named Pubblicabile, whatever that
                // child's value.
                prodInfo.ItemInfo.IsPubblicabile = false;
            }
            else
            {
                prodInfo.ItemInfo.IsPubblicabile = true;
            }
            // FormatoTypeInfo is the enum's text, so Libro gives "Libro". A number with no named
            // member, such as one cast from an unknown Fotografico value, gives its digits
            // instead.
            prodInfo.ItemInfo.FormatoTypeInfo = prodInfo.ItemInfo.FormatoType.ToString();

            // MiraiConfig is created only when this node exists; its parts default to 0, 0 and an
            // empty string.
            TreeNode mirai = nd.Nodes.Find("MiraiConfig", false).FirstOrDefault();
            if (mirai != null)
            {
                Nodo mCorner = mirai.Nodes.FindChildByName("Corners");
                Nodo mMargin = mirai.Nodes.FindChildByName("Margins");
                Nodo mTipo = mirai.Nodes.FindChildByName("Tipo");
                // Corners and Margins must be int nodes and Tipo a string node when present.
                prodInfo.MiraiConfig = new MiraiConfig()
                {
                    Corner = mCorner != null ? ((NodoValueInt)mCorner).Valore : 0,
                    Margin = mMargin != null ? ((NodoValueInt)mMargin).Valore : 0,
                    Tipo = mTipo != null ? ((NodoValueString)mTipo).Valore : "",

                };

            }
            // TagsCorrelati is set only when this child exists, and its value must be a string
            // node.
            TreeNode ndTagCorrelati = nd.Nodes.Find("TagCorrelati", false).FirstOrDefault();
            if (ndTagCorrelati != null)
            {
                // Split keeps empty entries, so "a||b" yields three tags, one of them empty.
                prodInfo.TagsCorrelati = ((NodoValueString)(ndTagCorrelati)).Valore.Split('|').ToList<string>();

            }

            // The cast and test sit outside the try, so a FormatiScatolaPro child that is not a
            // string node throws here and stops the method.
            if ((NodoValueString)nd.Nodes.FindChildByName("FormatiScatolaPro") != null)
            {
                try
                {
                    // Entries have the form "id-price" separated by ';'. For example, "12-3.5;40"
                    // gives (12, 3.5) and (40, -1), where -1 means no price. A price that fails to
                    // parse becomes 0, since TryParse writes 0 on failure, and parsing follows the
                    // current culture's decimal separator. Entries whose id is not a positive
                    // integer are skipped.
                    foreach (string stFSCL in ((NodoValueString)nd.Nodes.FindChildByName("FormatiScatolaPro")).Valore.Split(';'))
                    {
                        int IDFormato = 0;
                        double Prezzo = -1;
                        // An entry with more than one dash, such as "12-3-4", splits into three
                        // parts, so its price stays -1 while its id 12 is still added.
                        string[] arFSCL = stFSCL.Split('-');

                        if (arFSCL.Length == 2)
                        {
                            double.TryParse(arFSCL[1], out Prezzo);
                        }
                        // An empty entry, such as the one after a trailing ';', fails TryParse and
                        // adds nothing.
                        if (int.TryParse(arFSCL[0], out IDFormato) && IDFormato > 0)
                        {
                            prodInfo.FormatoScatola.Add(new FormatoScatola() { IDFormato = IDFormato, Prezzo = Prezzo });
                        }
                    }
                }
                catch
                {

                }
            }



            // Each child of Correlazioni must be a string node, and its value becomes the
            // correlation's Tag.
            TreeNode ndCorrelazioni = nd.Nodes.Find("Correlazioni", false).FirstOrDefault();
            if (ndCorrelazioni != null)
            {
                foreach (Nodo ndCorrelazione in ndCorrelazioni.Nodes)
                {
                    TreeNode ndImgBanner = ndCorrelazione.Nodes.FindChildByName("imgBanner");
                    // A missing imgBanner leaves the banner as an empty image object.
                    FileDownloadInfo imgframe = new FileDownloadInfo();
                    if (ndImgBanner != null)
                    {
                        imgframe.NomeFile = ((NodoValueSinkable)ndImgBanner).FileName;
                        imgframe.TipoFile = (SyncFileType)((NodoValueSinkable)ndImgBanner).FileType;
                    }
                    // Descrizione, PrezzoListino and PrezzoPromo must all exist as direct children
                    // of the correlation node, or reading Valore fails. IDFormato is this
                    // product's own id, not an id from the correlation.
                    Correlazione c = new Correlazione()
                    {
                        IDFormato = prodInfo.ItemInfo.IDFormato,
                        Descrizione = ((NodoValueString)(ndCorrelazione.Nodes.Find("Descrizione", false).FirstOrDefault())).Valore,
                        PrezzoListino = ((NodoValueFloat)(ndCorrelazione.Nodes.Find("PrezzoListino", false).FirstOrDefault())).Valore,
                        PrezzoPromo = ((NodoValueFloat)(ndCorrelazione.Nodes.Find("PrezzoPromo", false).FirstOrDefault())).Valore,
                        Tag = ((NodoValueString)ndCorrelazione).Valore,
                        ImgBanner = imgframe
                    };
                    // Equal list and promo prices set the list price to -1, marking that there is
                    // no discount to show.
                    if (c.PrezzoListino == c.PrezzoPromo)
                    {
                        // For example, list 20 and promo 20 give list -1 and promo 20, while list
                        // 25 and promo 20 are kept as they are.
                        c.PrezzoListino = -1;
                    }
                    prodInfo.InfoCorrelazioni.Add(c);
                }
            }
            TreeNode ndTags = nd.Nodes.Find("Tags", false).FirstOrDefault();
            if (ndTags != null)
            {
                // A value "A|B|A" gives three tags, with "A" appearing twice, because duplicates
                // are kept.
                prodInfo.Tags = ((NodoValueString)(ndTags)).Valore.Split('|').ToList<string>();
                // The "Varie" tag is dropped when a huawei tag exists, and the huawei tag is then
                // recapitalised in place, keeping its position.
                if (prodInfo.Tags.Contains("GadgetCover Varie") && prodInfo.Tags.Contains("GadgetCover huawei"))
                {
                    // Remove drops only the first "GadgetCover Varie", so a second copy stays.
                    prodInfo.Tags.Remove("GadgetCover Varie");
                }
                if (prodInfo.Tags.Contains("GadgetCover huawei"))
                {
                    // IndexOf finds only the first copy, so only that one is recapitalised.
                    prodInfo.Tags[prodInfo.Tags.IndexOf("GadgetCover huawei")] = "GadgetCover Huawei";
                }
                // This uses LoCreamoNoi as assigned last.
                if (prodInfo.LoCreamoNoi)
                {
                    // The added tag is not tested against the list, so a Tags value already
                    // holding "CreatoPerTe" ends up with it twice.
                    prodInfo.Tags.Add("CreatoPerTe");
                }
                // Contains needs a whole, exact tag, so "nonrecuperabile" inside a longer tag does
                // not count.
                if (prodInfo.Tags.Contains("nonrecuperabile"))
                {
                    prodInfo.ItemInfo.NonOrdinabileSolo = true;
                }
                else
                {
                    prodInfo.ItemInfo.NonOrdinabileSolo = false;
                }
            }
            else
            {
                // Without a Tags node, NonOrdinabileSolo is always false.
                prodInfo.ItemInfo.NonOrdinabileSolo = false;
            }

            // nd.Parent must be non-null here. The null checks on Parent further down come after
            // this line.
            if (nd.Parent.Text == "FormatiEliminati")
            {
                // Creates the tag list when no Tags node exists, so that "Eliminato" can be added.
                if (prodInfo.Tags == null)
                {
                    prodInfo.Tags = new List<string>();
                }
                // The test reads the parent's Text, its display label, not its Name.
                prodInfo.Tags.Add("Eliminato");
            }

            // Each listed number is removed wherever it occurs inside a tag, not only as a whole
            // word. For example, "Stampe4000" becomes "Stampe", and "14000" becomes "1".
            for (int i = 0; i < prodInfo.Tags.Count; i++)
            {
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("3261", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4000", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4006", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4100", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4110", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4113", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4117", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4121", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("4130", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5004", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5008", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5111", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5118", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5122", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5123", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5130", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5150", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5173", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5179", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5186", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5189", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5190", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5202", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5203", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5204", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5208", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5210", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5211", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("5212", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6000", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6002", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6003", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6004", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6005", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6100", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6133", "");
                prodInfo.Tags[i] = prodInfo.Tags[i].Replace("6134", "");
            }

            // These tags are added after the number stripping, so they are never stripped.
            if (nd.Nodes.FindChildByName("10x13_15x22") != null)
            {
                // Adds are not tested for duplicates, so a product with both 10x13_15x22 and
                // 17x22_24x36 gets "serie1" twice.
                prodInfo.Tags.Add("10x13_15x22");
                prodInfo.Tags.Add("serie1");
            }

            if (nd.Nodes.FindChildByName("MRI8x8_10x10") != null)
            {
                prodInfo.Tags.Add("MRI8x8_10x10");
            }
            if (nd.Nodes.FindChildByName("stampe_incartha") != null)
            {
                // This tag can come from here or from the Tags text, and either source triggers
                // the stampe_incartha collapse below.
                prodInfo.Tags.Add("stampe_incartha");
            }
            if (nd.Nodes.FindChildByName("stampe_fineart_amatoriali") != null)
            {
                prodInfo.Tags.Add("stampe_fineart_amatoriali");
            }
            if (nd.Nodes.FindChildByName("stampe_fineart_ingrandimenti") != null)
            {
                prodInfo.Tags.Add("stampe_fineart_ingrandimenti");
            }
            if (nd.Nodes.FindChildByName("ConBordo") != null)
            {
                prodInfo.Tags.Add("ConBordo");
            }

            if (nd.Nodes.FindChildByName("17x22_24x36") != null)
            {
                prodInfo.Tags.Add("17x22_24x36");
                prodInfo.Tags.Add("serie1");
            }
            if (nd.Nodes.FindChildByName("30x30_50x75") != null)
            {
                prodInfo.Tags.Add("30x30_50x75");
                prodInfo.Tags.Add("serie2");
            }

            if (nd.Nodes.FindChildByName("Sampe_inCartha") != null)
            {
                // The tag copies the node name exactly, so "Sampe_inCartha" differs from the
                // lowercase "stampe_incartha" and does not trigger the collapse below.
                prodInfo.Tags.Add("Sampe_inCartha");
            }
            if (nd.Nodes.FindChildByName("stampe_vintage") != null)
            {
                // The tag differs from the node name: stampe_vintage adds "vintage_incartha".
                prodInfo.Tags.Add("vintage_incartha");
            }
            if (nd.Nodes.FindChildByName("stampe_vintagenew") != null)
            {
                // stampe_vintagenew adds the same tag, so a product with both nodes gets
                // "vintage_incartha" twice.
                prodInfo.Tags.Add("vintage_incartha");
            }
            if (nd.Nodes.FindChildByName("Agen") != null)
            {
                prodInfo.Tags.Add("Agen");
            }
            if (nd.Nodes.FindChildByName("Panoramiche") != null)
            {
                prodInfo.Tags.Add("Panoramiche");
            }

            // StampeAgenda replaces the whole tag list, including the series tags just added, with
            // a fixed set. NumMax is read only in this case.
            if (prodInfo.Tags.Contains("StampeAgenda"))
            {
                // The StampeAgenda test looks for a whole tag, which can only have come from the
                // Tags text.
                prodInfo.Tags.Clear();
                prodInfo.Tags.Add("Calendari");
                prodInfo.Tags.Add("DiarioAgenda");
                prodInfo.Tags.Add("StampeAgenda");
                prodInfo.Tags.Add("des_multipla");
                if (nd.Nodes.FindChildByName("NumMax") != null)
                {
                    // NumMax must be an int node. A CopieMultiple node read later replaces this
                    // value.
                    prodInfo.ItemInfo.CopieMultiple = ((NodoValueInt)nd.Nodes.FindChildByName("NumMax")).Valore;
                }
            }
            // A stampe_incartha tag likewise collapses the list to one tag. The first matching
            // sub-kind in this order wins.
            if (prodInfo.Tags.Contains("stampe_incartha"))
            {
                // After the StampeAgenda rewrite the list cannot hold stampe_incartha, so at most
                // one of the two collapses changes the list.
                if (prodInfo.Tags.Contains("Photocard"))
                {
                    prodInfo.Tags.Clear();
                    prodInfo.Tags.Add("Photocard_incartha");
                }
                else if (prodInfo.Tags.Contains("StampeLibro"))
                {
                    prodInfo.Tags.Clear();
                    prodInfo.Tags.Add("StampeLibro_incartha");
                }
                else if (prodInfo.Tags.Contains("BoxVintage"))
                {
                    prodInfo.Tags.Clear();
                    prodInfo.Tags.Add("vintage_incartha");
                }
                else if (prodInfo.Tags.Contains("BoxVintageFineart"))
                {
                    prodInfo.Tags.Clear();
                    prodInfo.Tags.Add("vintage_fineart");
                }
                else
                {
                    // Without a listed sub-kind the list becomes just "stampe_incartha", even if
                    // other tags were present.
                    prodInfo.Tags.Clear();
                    prodInfo.Tags.Add("stampe_incartha");
                }
            }

            if (nd.Nodes.FindChildByName("StampaFineArt") != null)
            {
                // Every tag except des_multipla gets "_FineArt"; for example, "stampe_incartha"
                // becomes "stampe_incartha_FineArt". CAT and FotoTessera tags are added afterwards
                // and so get no suffix.
                for (int i = 0; i < prodInfo.Tags.Count; i++)
                {
                    if (prodInfo.Tags[i] != "des_multipla") prodInfo.Tags[i] += "_FineArt";

                }
            }

            // The CAT and FotoTessera tags are added after the collapse rules above, so they
            // survive alongside a collapsed single tag.
            if (nd.Nodes.FindChildByName("CAT1") != null)
            {
                prodInfo.Tags.Add("CAT1");
            }
            if (nd.Nodes.FindChildByName("FotoTessera") != null)
            {
                prodInfo.Tags.Add("FotoTessera");
            }
            if (nd.Nodes.FindChildByName("CAT2") != null)
            {
                prodInfo.Tags.Add("CAT2");
            }
            if (nd.Nodes.FindChildByName("CAT3") != null)
            {
                prodInfo.Tags.Add("CAT3");
            }
            if (nd.Nodes.FindChildByName("CAT4") != null)
            {
                prodInfo.Tags.Add("CAT4");
            }

            // PosPrimaPagina has to be read before the page block below, which halves the width
            // depending on it.
            TreeNode ndPosPrimaPagina = nd.Nodes.Find("PosPrimaPagina", false).FirstOrDefault();
            if (ndPosPrimaPagina != null)
            {
                // PosPrimaPagina must be an int node, and its value is cast to the enum without a
                // range check.
                prodInfo.ItemInfo.PosPrimaPagina = (PosPrimaPagina)((NodoValueInt)ndPosPrimaPagina).Valore;
            }

            // A deleted product ends with exactly two tags, whatever was collected above.
            if (prodInfo.Tags.Contains("Eliminato"))
            {
                // Tags added after this point, if any, would not be cleared, but here only the two
                // pair rules follow.
                prodInfo.Tags.Clear();
                prodInfo.Tags.Add("Eliminato");
                prodInfo.Tags.Add("nocambioformato");
            }
            // When both tags of a pair are present, only the second tag of the pair is kept.
            if (prodInfo.Tags.Contains("GadgetTazze") && prodInfo.Tags.Contains("GadgetBorraccia"))
            {
                // Each removal drops only the first copy of the tag.
                prodInfo.Tags.Remove("GadgetTazze");
            }
            if (prodInfo.Tags.Contains("GadgetNatale") && prodInfo.Tags.Contains("GadgetHalloween"))
            {
                prodInfo.Tags.Remove("GadgetNatale");
            }
            // Page data is read only from a direct Pagine child, so the page width, height and
            // counts keep their starting values when there is none.
            TreeNode ndPagine = nd.Nodes.Find("Pagine", false).FirstOrDefault();
            if (ndPagine != null)
            {
                // The three counters and the sizes are filled in by PagineLibro.
                int tmpCoverPages = 0;//paginePagate copertina
                int tmpOptionalPages = 0;// numero pagine opzionali
                int tmpTotalPages = 0;// pagine totali incluse copertine (4 copertine) e pagine bianche

                double w = 0;
                double h = 0;// dimensioni foglio 
                Rect r = Rect.Empty;// dimensione rettangolo  foglio - utile per recuperare le dimensioni della copertina
                // The counters, sizes and rectangle start at 0, 0 and Rect.Empty and come back
                // through the ref arguments. Whatever PagineLibro leaves in them is stored below.
                PagineLibro(ndPagine.Nodes, ref tmpOptionalPages, ref tmpCoverPages, ref tmpTotalPages, ref w, ref h, ref r);
                prodInfo.PaginaWidth = w;
                prodInfo.PagineHeight = h;
                if (prodInfo.ItemInfo.PosPrimaPagina == PosPrimaPagina.PrimaPaginaCentrale)
                {
                    // A centred first page halves the sheet width; for example, 60 becomes 30.
                    prodInfo.PaginaWidth = prodInfo.PaginaWidth / 2;
                }
                // The sheet rectangle is stored as returned, and only PaginaWidth is halved for a
                // centred first page.
                prodInfo.RectFoglio = r;
                prodInfo.NumeroPagineOpzionali = tmpOptionalPages;
                // The optional page count read here is the multiplier for the book price below.
                prodInfo.NumeroPagineTotali = tmpTotalPages;
            }
            // A FixedPrice node overrides the base price and may add a price per page.
            prodInfo.ItemInfo.Prezzo = nodoRoot.Prezzo;
            if (nd.Nodes.Find("FixedPrice", false).FirstOrDefault() != null)
            {
                NodoValueFloat ndFixedPrice = (NodoValueFloat)nd.Nodes.Find("FixedPrice", false).FirstOrDefault();
                // FixedPrice must be a float node, and its value replaces the node price for every
                // product type.
                prodInfo.ItemInfo.Prezzo = ndFixedPrice.Valore;
                if (ndFixedPrice.Nodes.Find("PerPagina", false).FirstOrDefault() != null)
                {
                    NodoValueFloat ndPerPagina = (NodoValueFloat)ndFixedPrice.Nodes.Find("PerPagina", false).FirstOrDefault();
                    // PerPagina must be a float node directly under FixedPrice; without it
                    // PrezzoPerPagina keeps its starting value.
                    prodInfo.ItemInfo.PrezzoPerPagina = ndPerPagina.Valore;
                }
            }
            else if (prodInfo.ItemInfo.FormatoType == TipoFormato.Libro)
            {
                // A book without FixedPrice is priced per optional page; for example, 0.5 × 20
                // pages gives 10. With no Pagine node the page count stays at its default.
                prodInfo.ItemInfo.Prezzo = nodoRoot.Prezzo * prodInfo.NumeroPagineOpzionali;
            }
            else
            {
                // Non-book products without FixedPrice keep the node price assigned just before
                // the if.
                prodInfo.ItemInfo.Prezzo = nodoRoot.Prezzo;
            }

            // Promotions are ignored in BRIVOBEX mode. Prezzo must already be final here, because it is
            // the fallback for an unreadable full price.
            if (!IsBrivobex && nd.Nodes.Find("PrezzoPromo", false).FirstOrDefault() != null)
            {
                NodoValueFloat ndPrezzoPromo = (NodoValueFloat)nd.Nodes.Find("PrezzoPromo", false).FirstOrDefault();
                // PrezzoPromo must be a float node, and its value is stored even when the dates
                // below are missing.
                prodInfo.ItemInfo.PromozioneEvento.PrezzoPromo = ndPrezzoPromo.Valore;
                if (ndPrezzoPromo.Nodes.Find("PrezzoPieno", false).FirstOrDefault() != null)
                {
                    try
                    {
                        prodInfo.ItemInfo.PromozioneEvento.PrezzoPieno = ((NodoValueFloat)ndPrezzoPromo.Nodes.Find("PrezzoPieno", false).FirstOrDefault()).Valore;
                    }
                    catch
                    {
                        // For example, a book at 0.5 per page with 20 optional pages and an
                        // unreadable PrezzoPieno gets a full price of 10.
                        prodInfo.ItemInfo.PromozioneEvento.PrezzoPieno = prodInfo.ItemInfo.Prezzo;
                    }
                }
                if (ndPrezzoPromo.Nodes.Find("DataInizio", false).FirstOrDefault() != null)
                {
                    try
                    {
                        // Convert.ToDateTime parses the text with the current culture, so the same
                        // date string can be read differently on machines with other regional
                        // settings.
                        prodInfo.ItemInfo.PromozioneEvento.DataInizio = Convert.ToDateTime(((NodoValueString)ndPrezzoPromo.Nodes.Find("DataInizio", false).FirstOrDefault()).Valore);
                    }
                    catch
                    {
                        // An unreadable start date becomes MaxValue and an unreadable end date
                        // becomes MinValue, which puts the start after the end.
                        prodInfo.ItemInfo.PromozioneEvento.DataInizio = DateTime.MaxValue;
                    }
                }
                if (ndPrezzoPromo.Nodes.Find("DataFine", false).FirstOrDefault() != null)
                {
                    try
                    {
                        // A missing DataFine leaves the end date at its starting value, and only a
                        // present but unreadable one becomes MinValue.
                        prodInfo.ItemInfo.PromozioneEvento.DataFine = Convert.ToDateTime(((NodoValueString)ndPrezzoPromo.Nodes.Find("DataFine", false).FirstOrDefault()).Valore);
                    }
                    catch
                    {
                        prodInfo.ItemInfo.PromozioneEvento.DataFine = DateTime.MinValue;
                    }
                }
            }
            if (nd.Nodes.FindChildByName("CopieStep") != null)
            {
                NodoValueInt Nv = (NodoValueInt)nd.Nodes.FindChildByName("CopieStep");
                // CopieStep must be an int node and is copied only when present.
                prodInfo.ItemInfo.CopieStep = Nv.Valore;
            }
            if (nd.Nodes.FindChildByName("CopieCombo") != null)
            {
                // CopieCombo is kept as the raw string value, with no splitting.
                prodInfo.ItemInfo.CopieCombo = ((NodoValueString)nd.Nodes.FindChildByName("CopieCombo")).Valore;
            }
            if (nd.Nodes.FindChildByName("CopieMultiple") != null)
            {
                NodoValueInt Nv = (NodoValueInt)nd.Nodes.FindChildByName("CopieMultiple");
                // CopieMultiple replaces any NumMax value set by the StampeAgenda rule above,
                // because it is read later.
                prodInfo.ItemInfo.CopieMultiple = Nv.Valore;
            }

           
            // The RuotaTaglia child sets ForzaCropERuota, and BordoVintage is a plain presence
            // flag.
            prodInfo.ItemInfo.BordoVintage = nd.Nodes.FindChildByName("BordoVintage") != null;
            prodInfo.ItemInfo.ForzaCropERuota = nd.Nodes.FindChildByName("RuotaTaglia") != null;

            if (nd.Nodes.Find("Wizard", false).FirstOrDefault() != null)
            {
                NodoValueString wizard = (NodoValueString)nd.Nodes.Find("Wizard", false).FirstOrDefault();
                // Wizard must be a string node, found only among direct children.
                prodInfo.ItemInfo.Wizard = wizard.Valore;
            }
            TreeNode tnTitoloRiepilogo = nd.Nodes.Find("TitoloRiepilogo", false).FirstOrDefault();
            if (tnTitoloRiepilogo != null)
            {
                // TitoloRiepilogo must be a string node and is copied only when present.
                prodInfo.TitoloRiepilogo = ((NodoValueString)tnTitoloRiepilogo).Valore;
            }
            TreeNode ndScheda = nd.Nodes.Find("Scheda", false).FirstOrDefault();
            if (ndScheda != null)
            {
                NodoValueString ndDescrizione = (NodoValueString)(ndScheda.Nodes.Find("Descrizione", false).FirstOrDefault());
                if (ndDescrizione != null)
                {
                    // The same text fills both Descrizione and DescrizioneScheda; without a
                    // Descrizione child under Scheda, neither is set here.
                    prodInfo.Descrizione = ndDescrizione.Valore;
                    prodInfo.DescrizioneScheda = ndDescrizione.Valore;
                }

                // Takes the first Immagine found anywhere under Scheda, including nested nodes.
                var imageInfo = ndScheda.Nodes.Find("Immagine", true);
                // Without any Immagine under Scheda, ImgScheda is not assigned and the fixed
                // fallback image below is not used either.
                if (imageInfo.Length > 0)
                {
                    prodInfo.ImgScheda.NomeFile = ((NodoValueSinkable)imageInfo[0]).FileName;
                    prodInfo.ImgScheda.TipoFile = (SyncFileType)((NodoValueSinkable)imageInfo[0]).FileType;
                }
                TreeNode ndImmaginiDettaglio = ndScheda.Nodes.Find("ImmaginiDettaglio", false).FirstOrDefault();
                if (ndImmaginiDettaglio != null)
                {
                    // Every child of ImmaginiDettaglio is treated as a file node and added in tree
                    // order, so a child of another node type throws.
                    foreach (TreeNode ndImmagine in ndImmaginiDettaglio.Nodes)
                    {
                        FileDownloadInfo imgDettaglio = new FileDownloadInfo(); ;
                        imgDettaglio.NomeFile = ((NodoValueSinkable)ndImmagine).FileName;
                        imgDettaglio.TipoFile = (SyncFileType)((NodoValueSinkable)ndImmagine).FileType;
                        prodInfo.ImgDettaglio.Add(imgDettaglio);
                    }
                }
            }
            else
            {
                // A product without a Scheda node gets a fixed card image chosen by Fotografico.
                if (nodoRoot.Fotografico == 1)
                {
                    // The image depends only on whether Fotografico equals 1; every other value
                    // takes the second file.
                    prodInfo.ImgScheda.NomeFile = "35395.png";
                    prodInfo.ImgScheda.TipoFile = SyncFileType.ftImage;
                }
                else
                {
                    prodInfo.ImgScheda.NomeFile = "50149.png";
                    prodInfo.ImgScheda.TipoFile = SyncFileType.ftImage;
                }
            }
            // The insert, magazine and friend fields are reset so that only the nodes below set
            // them. Values other than 1 or 2 leave them at Nessuno.
            prodInfo.ItemInfo.HasMagazineHQ = TipoInserto.Nessuno;
            prodInfo.ItemInfo.HasInserto = TipoInserto.Nessuno;
            prodInfo.ItemInfo.HasFriend = TipoInserto.Nessuno;
            prodInfo.ItemInfo.TipoFriend = TipoFriends.Nessuno;

            Nodo iI = nd.Nodes.FindChildByName("HasInserto");
            if (iI != null)
            {
                // The same mapping is used for every insert node: 1 gives Tasto and 2 gives
                // TastoPromo.
                if (((NodoValueInt)iI).Valore == 1)
                {
                    prodInfo.ItemInfo.HasInserto = TipoInserto.Tasto;
                }
                if (((NodoValueInt)iI).Valore == 2)
                {
                    prodInfo.ItemInfo.HasInserto = TipoInserto.TastoPromo;
                }
            }
            iI = nd.Nodes.FindChildByName("HasMagazineHQ");
            if (iI != null)
            {
                if (((NodoValueInt)iI).Valore == 1)
                {
                    prodInfo.ItemInfo.HasMagazineHQ = TipoInserto.Tasto;
                }
                if (((NodoValueInt)iI).Valore == 2)
                {
                    prodInfo.ItemInfo.HasMagazineHQ = TipoInserto.TastoPromo;
                }
                // HasMagazineHQ always clears HasInserto, whatever order the two nodes appear in.
                prodInfo.ItemInfo.HasInserto = TipoInserto.Nessuno;

            }
            iI = nd.Nodes.FindChildByName("HasFriend");
            if (iI != null)
            {
                if (((NodoValueInt)iI).Valore == 1)
                {
                    prodInfo.ItemInfo.HasFriend = TipoInserto.Tasto;
                }
                if (((NodoValueInt)iI).Valore == 2)
                {
                    prodInfo.ItemInfo.HasFriend = TipoInserto.TastoPromo;
                }
                // TipoFriend is set whatever the value, so a HasFriend value of 3 gives HasFriend
                // Nessuno but TipoFriend Amatoriale.
                prodInfo.ItemInfo.TipoFriend = TipoFriends.Amatoriale;
            }
            // The friend nodes are read in this order, so the last one present sets both HasFriend
            // and TipoFriend.
            iI = nd.Nodes.FindChildByName("HasFriend30x30");
            if (iI != null)
            {
                if (((NodoValueInt)iI).Valore == 1)
                {
                    prodInfo.ItemInfo.HasFriend = TipoInserto.Tasto;
                }
                if (((NodoValueInt)iI).Valore == 2)
                {
                    prodInfo.ItemInfo.HasFriend = TipoInserto.TastoPromo;
                }
                // For example, HasFriend 1 and HasFriend30x30 2 together give HasFriend TastoPromo
                // and TipoFriend Prof30x30.
                prodInfo.ItemInfo.TipoFriend = TipoFriends.Prof30x30;
            }
            iI = nd.Nodes.FindChildByName("HasFriend30x40");
            if (iI != null)
            {
                if (((NodoValueInt)iI).Valore == 1)
                {
                    prodInfo.ItemInfo.HasFriend = TipoInserto.Tasto;
                }
                if (((NodoValueInt)iI).Valore == 2)
                {
                    prodInfo.ItemInfo.HasFriend = TipoInserto.TastoPromo;
                }
                prodInfo.ItemInfo.TipoFriend = TipoFriends.Prof30x40;
            }
            iI = nd.Nodes.FindChildByName("HasThankYou");
            if (iI != null)
            {
                // HasThankYou needs both QTA and Multipli children; a missing one throws.
                prodInfo.ItemInfo.HasThankyou = ((NodoValueInt)iI.Nodes.FindChildByName("QTA")).Valore;
                // QTA and Multipli must both be int nodes under HasThankYou.
                prodInfo.ItemInfo.HasThankyouMultipli = ((NodoValueInt)iI.Nodes.FindChildByName("Multipli")).Valore;
            }

            // HasPocket is first set from the product alone, and the parent check below can only
            // raise it to true.
            prodInfo.ItemInfo.HasPocket = nd.Nodes.FindChildByName("HasPocket") != null;
            prodInfo.ItemInfo.MultiMateriale =  nd.Nodes.FindChildByName("MultiMateriale") != null;
            if (nd.Nodes.FindChildByName("IDFormatosuggerito") != null)
            {
                // IDFormatosuggerito must be an int node; note the lowercase "s" in the child
                // name.
                prodInfo.ItemInfo.IDFormatoSuggerito = ((NodoValueInt)nd.Nodes.FindChildByName("IDFormatosuggerito")).Valore;
            }
            // CodePromo keeps its starting value when absent, unlike the two cart texts below,
            // which fall back to empty.
            if (nd.Nodes.FindChildByName("CodePromo") != null) prodInfo.ItemInfo.CodePromo = ((NodoValueString)nd.Nodes.FindChildByName("CodePromo")).Valore;
            // TestoPromoCarrello takes precedence over TestoPromoCarrello2. Both text fields
            // default to empty rather than null.
            if (nd.Nodes.FindChildByName("TestoPromoCarrello") != null)
            {
                prodInfo.ItemInfo.TestoPromoCarrello = ((NodoValueString)nd.Nodes.FindChildByName("TestoPromoCarrello")).Valore;
            }
            else if (nd.Nodes.FindChildByName("TestoPromoCarrello2") != null)
            {
                prodInfo.ItemInfo.TestoPromoCarrello = ((NodoValueString)nd.Nodes.FindChildByName("TestoPromoCarrello2")).Valore;
            }
            else prodInfo.ItemInfo.TestoPromoCarrello = "";

            if (nd.Nodes.FindChildByName("LinkPromoCarrello") != null)
            {
                // LinkPromoCarrello must be a string node when present.
                prodInfo.ItemInfo.LinkPromoCarrello = ((NodoValueString)nd.Nodes.FindChildByName("LinkPromoCarrello")).Valore;
            }
            else prodInfo.ItemInfo.LinkPromoCarrello = "";

            // Parent flags can only turn a flag on; they never clear one set by the product.
            if (nd.Parent != null && nd.Parent.Nodes.FindChildByName("HasPocket") != null)
            {
                // For example, a parent with a HasPocket child marks every product under it, even
                // one with no HasPocket of its own.
                prodInfo.ItemInfo.HasPocket = true;
            }

            // Box formats from the parent are added after any already read from the product's own
            // FormatiScatolaPro, using the same "id-price" format. An exception here is swallowed,
            // keeping entries added before it.
            if (nd.Parent != null && nd.Parent.Nodes.FindChildByName("FormatiScatola") != null)
            {
                try
                {
                    // The gate tests the parent's FormatiScatola, yet the parent's
                    // FormatiScatolaPro is read first when it exists. FormatiScatola is used only
                    // when FormatiScatolaPro is absent, since Split always returns at least one
                    // entry.
                    string[] arFScatKit = nd.Parent.Nodes.FindChildByName("FormatiScatolaPro") != null ? ((NodoValueString)nd.Parent.Nodes.FindChildByName("FormatiScatolaPro")).Valore.Split(';') : new string[0];
                    if (arFScatKit.Length == 0)
                    {
                        // An empty FormatiScatolaPro value splits into one empty entry, so
                        // FormatiScatola is not consulted and nothing is added from the parent.
                        arFScatKit = ((NodoValueString)nd.Parent.Nodes.FindChildByName("FormatiScatola")).Valore.Split(';');
                    }
                    foreach (string stFSCL in arFScatKit)
                    {
                        int IDFormato = 0;
                        double Prezzo = -1;
                        string[] arFSCL = stFSCL.Split('-');

                        if (arFSCL.Length == 2)
                        {
                            double.TryParse(arFSCL[1], out Prezzo);
                        }
                        if (int.TryParse(arFSCL[0], out IDFormato) && IDFormato > 0)
                        {
                            // Duplicate ids from the product and the parent are not merged, so the
                            // same IDFormato can appear twice with different prices.
                            prodInfo.FormatoScatola.Add(new FormatoScatola() { IDFormato = IDFormato, Prezzo = Prezzo });
                        }
                    }
                }
                catch
                {

                }
            }

            prodInfo.ItemInfo.HasPocketPro = nd.Nodes.FindChildByName("HasPocketPro") != null;
            if (nd.Parent != null && nd.Parent.Nodes.FindChildByName("HasPocketPro") != null)
            {
                // HasPocketPro and HasGenitori follow the same rule as HasPocket: the parent can
                // only turn them on.
                prodInfo.ItemInfo.HasPocketPro = true;
            }

            prodInfo.ItemInfo.HasGenitori = nd.Nodes.FindChildByName("HasGenitori") != null;
            if (nd.Parent != null && nd.Parent.Nodes.FindChildByName("HasGenitori") != null)
            {
                prodInfo.ItemInfo.HasGenitori = true;
            }
            // The tag test uses the final list, so a StampaFineArt product whose tag became
            // "StampeAgenda_FineArt" no longer matches it. The node tests still can.
            prodInfo.ItemInfo.IsStampeComeLibro = prodInfo.Tags.Contains("StampeAgenda") ||
                nd.Nodes.FindChildByName("Stampelibro") != null ||
                nd.Nodes.FindChildByName("BoxVintageFineArt") != null ||
                nd.Nodes.FindChildByName("BoxVintage") != null;
            // These three tests also use the final list, so a "GadgetWeb" tag renamed to
            // "GadgetWeb_FineArt" does not set IsGadgetWeb.
            prodInfo.ItemInfo.IsGadgetWeb = prodInfo.Tags.Contains("GadgetWeb");

            prodInfo.ItemInfo.IsComposerGadget = prodInfo.Tags.Contains("ComposerGadget");
            prodInfo.ItemInfo.IsComposerTessile = prodInfo.Tags.Contains("ComposerTessile");
            // PrezzoTessile must be a float node and is read whether or not the product is a
            // textile composer.
            if (nd.Nodes.FindChildByName("PrezzoTessile") != null)
                prodInfo.ItemInfo.PrezzoTessile = ((NodoValueFloat)nd.Nodes.FindChildByName("PrezzoTessile")).Valore;

            // IsThankYou depends on a ThankYou child and is separate from the HasThankYou
            // quantities read above.
            prodInfo.ItemInfo.IsThankYou = nd.Nodes.FindChildByName("ThankYou") != null;


            // The frame image is chosen as the first imgFrame3, then imgFrame2, then imgFrame,
            // searching the whole subtree. In BRIVOBEX mode with a PrioritaBRIVOBEX node, plain imgFrame is
            // used instead.
            TreeNode[] tnSearch = nd.Nodes.Find("imgFrame3", true);
            // Each step searches the whole subtree, so an imgFrame3 nested under any child beats a
            // direct imgFrame.
            if (tnSearch.Length == 0)
            {
                tnSearch = nd.Nodes.Find("imgFrame2", true);
                if (tnSearch.Length == 0)
                {
                    tnSearch = nd.Nodes.Find("imgFrame", true);
                }
            }
            if (tnSearch.Length != 0)
            {
                //priorità normale è per scatola pro
                if (IsBrivobex && nd.Nodes.FindChildByName("PrioritaBRIVOBEX") != null)
                {
                    // For example, a product with only imgFrame3 in BRIVOBEX mode with
                    // PrioritaBRIVOBEX gets an empty result here, so no frame image is set.
                    tnSearch = nd.Nodes.Find("imgFrame", true);
                }
            }

            // WinForms Find compares node names without regard to case, so this also matches
            // "Proprieta". Only the first match is used.
            TreeNode[] tnProp = nd.Nodes.Find("proprieta", true);

            if (tnSearch.Length != 0)
            {
                // The first match supplies the frame file name and type, and ImgFrame is filled in
                // place rather than replaced.
                prodInfo.ItemInfo.ImgFrame.NomeFile = ((NodoValueSinkable)tnSearch[0]).FileName;
                prodInfo.ItemInfo.ImgFrame.TipoFile = (SyncFileType)((NodoValueSinkable)tnSearch[0]).FileType;
            }
            // Every setting from here to the end of the block comes from the first proprieta
            // match, which can be a nested node rather than a direct child.
            if (tnProp.Length != 0)
            {
                #region Divisore Pagine

                // DivisorePagine2 takes precedence over DivisorePagine. A value that matches none
                // of the listed words, ignoring case, leaves DivisorePagine at its previous value.
                if (tnProp[0].Nodes.FindChildByName("DivisorePagine2") != null)
                {
                    string DivisorePagine = ((NodoValueString)tnProp[0].Nodes.FindChildByName("DivisorePagine2")).Valore;
                    // Both branches compare the upper-cased text, so "linea", "Linea" and "LINEA"
                    // all give Linea, and an empty string gives Normale.
                    if (DivisorePagine.ToUpper() == "NO")
                    {
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.No;
                    }
                    else if (DivisorePagine.ToUpper() == "LINEA")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Linea;
                    else if (DivisorePagine.ToUpper() == "LINEAORIZZONTALE")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.LineaOrizzontale;
                    else if (DivisorePagine.ToUpper() == "SPIRALE")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Spirale;
                    else if (DivisorePagine.ToUpper() == "DORSO")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Dorso;
                    else if (DivisorePagine.ToUpper() == "")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Normale;
                }
                else if (tnProp[0].Nodes.FindChildByName("DivisorePagine") != null)
                {
                    string DivisorePagine = ((NodoValueString)tnProp[0].Nodes.FindChildByName("DivisorePagine")).Valore;
                    if (DivisorePagine.ToUpper() == "NO")
                    {
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.No;
                    }
                    else if (DivisorePagine.ToUpper() == "LINEA")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Linea;
                    else if (DivisorePagine.ToUpper() == "LINEAORIZZONTALE")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.LineaOrizzontale;
                    else if (DivisorePagine.ToUpper() == "SPIRALE")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Spirale;
                    else if (DivisorePagine.ToUpper() == "DORSO")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Dorso;
                    else if (DivisorePagine.ToUpper() == "")
                        prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Normale;
                }
                else
                {
                    // Only a proprieta with neither divider node is reset to Normale.
                    prodInfo.ItemInfo.DivisorePagine = IDivisorePagine.Normale;
                }
                #endregion
                #region ritaglio uci
                if (tnProp[0].Nodes.FindChildByName("TestoRitaglio") != null)
                {
                    // TestoRitaglio must be a string node and is copied only when present.
                    prodInfo.ItemInfo.TestoRitaglio = ((NodoValueString)tnProp[0].Nodes.FindChildByName("TestoRitaglio")).Valore;
                } 
                #endregion
                if (tnProp[0].Nodes.FindChildByName("CornerRadius") != null)
                {
                    // CornerRadius must be a float node and is read from proprieta, not from the
                    // product node.
                    prodInfo.ItemInfo.CornerRadius = ((NodoValueFloat)tnProp[0].Nodes.FindChildByName("CornerRadius")).Valore;
                }
                if (tnProp[0].Nodes.FindChildByName("InfoGraficaTop") != null)
                {
                    // A direct InfoGraficaTop child exists here, so the subtree search cannot come
                    // back empty and element zero is always a match.
                    TreeNode[] tnINFO = tnProp[0].Nodes.Find("InfoGraficaTop", true);
                    if (tnINFO[0].Nodes.FindChildByName("IDGraficaTop") != null)
                    {
                        // IDGraficaTop must be an int node and NomeGraficaTop a string node, and
                        // each is optional.
                        prodInfo.ItemInfo.IDGraficaTop = ((NodoValueInt)tnINFO[0].Nodes.FindChildByName("IDGraficaTop")).Valore;
                    }
                    if (tnINFO[0].Nodes.FindChildByName("NomeGraficaTop") != null)
                    {
                        prodInfo.ItemInfo.NomeGraficaTop = ((NodoValueString)tnINFO[0].Nodes.FindChildByName("NomeGraficaTop")).Valore;
                    }
                }
                if (tnProp[0].Nodes.FindChildByName("TipoComposerGadget") != null)
                {
                    prodInfo.ItemInfo.TipoComposerGadget = ((NodoValueString)tnProp[0].Nodes.FindChildByName("TipoComposerGadget")).Valore;
                }
                if (tnProp[0].Nodes.FindChildByName("ListaInfoGraficaTop") != null)
                {
                    TreeNode[] tnINFO = tnProp[0].Nodes.Find("ListaInfoGraficaTop", true);
                    if (tnINFO[0].Nodes.FindChildByName("LIDGraficaTop") != null)
                    {
                        // The ids and names are split on '|' into two separate lists, for example
                        // "3|7" gives "3" and "7". Nothing checks that the two lists have the same
                        // length.
                        prodInfo.ItemInfo.LIDGraficaTop = new List<string>(((NodoValueString)tnINFO[0].Nodes.FindChildByName("LIDGraficaTop")).Valore.Split('|'));
                    }
                    if (tnINFO[0].Nodes.FindChildByName("LNomeGraficaTop") != null)
                    {
                        prodInfo.ItemInfo.LNomeGraficaTop =new List<string>( ((NodoValueString)tnINFO[0].Nodes.FindChildByName("LNomeGraficaTop")).Valore.Split('|'));
                    }
                }
                // InfoLogoBarcode depends only on the child's presence, not on its value.
                prodInfo.InfoLogoBarcode = tnProp[0].Nodes.FindChildByName("InfoLogoBarcode") != null;


                // Only "0" to "3" are mapped; any other value leaves InfoMargini unchanged.
                if (tnProp[0].Nodes.FindChildByName("InfoMargini") != null)
                {
                    // The comparisons are exact, so " 1" or "01" matches nothing and InfoMargini
                    // keeps its previous value.
                    if (((NodoValueString)tnProp[0].Nodes.FindChildByName("InfoMargini")).Valore == "0")
                        prodInfo.Property.InfoMargini = CalroBex.LibriElement.IInfoMargini.Applica;
                    if (((NodoValueString)tnProp[0].Nodes.FindChildByName("InfoMargini")).Valore == "1")
                        prodInfo.Property.InfoMargini = CalroBex.LibriElement.IInfoMargini.NoCopertina;
                    if (((NodoValueString)tnProp[0].Nodes.FindChildByName("InfoMargini")).Valore == "2")
                        prodInfo.Property.InfoMargini = CalroBex.LibriElement.IInfoMargini.NoPagina;
                    if (((NodoValueString)tnProp[0].Nodes.FindChildByName("InfoMargini")).Valore == "3")
                        prodInfo.Property.InfoMargini = CalroBex.LibriElement.IInfoMargini.Senza;


                }

                // The default "SenzaSpessore" is also the key for the paper description lookup
                // further down, so that lookup needs a matching entry.
                if (tnProp[0].Nodes["Carta"] != null)
                {
                    // The string indexer returns a direct child with that name, or null when there
                    // is none. Carta must be a string node.
                    prodInfo.Property.Carta = ((NodoValueString)tnProp[0].Nodes["Carta"]).Valore;
                }
                else
                {
                    prodInfo.Property.Carta = "SenzaSpessore";
                }
                if (tnProp[0].Nodes["Formato"] != null)
                {
                    // FormatoCarta is the key used to find the format node, and that node's
                    // Descrizione child supplies the description.
                    prodInfo.Property.FormatoCarta = ((NodoValueString)tnProp[0].Nodes["Formato"]).Valore;
                    // The paper format must exist under TipografiaæFormati with a Descrizione
                    // child.
                    prodInfo.Property.DescrizioneFormato = ((NodoValueString)
                        VerificaIdNodo(GetListaNodi("TipografiaæFormati"), prodInfo.Property.FormatoCarta).Nodes["Descrizione"]).Valore;

                }
                // IsBlackWhite is a presence flag read from proprieta.
                prodInfo.Property.IsBlackWhite = tnProp[0].Nodes.FindChildByName("IsBlackWhite") != null;
                if (tnProp[0].Nodes.FindChildByName("EffectPage") != null)
                {
                    TreeNode[] tnEffectPage = tnProp[0].Nodes.Find("EffectPage", true);
                    // All six children must exist. Alpha, Red, Green and Blue are int values cast
                    // to byte, so in the default unchecked context 300 wraps to 44.
                    prodInfo.Property.TonalityEffectPage = new CalroBex.LibriElement.TonalityEffectItem()
                    {
                        Alpha = (byte)((NodoValueInt)tnEffectPage[0].Nodes.FindChildByName("Alpha")).Valore,
                        Red = (byte)((NodoValueInt)tnEffectPage[0].Nodes.FindChildByName("Red")).Valore,
                        Green = (byte)((NodoValueInt)tnEffectPage[0].Nodes.FindChildByName("Green")).Valore,
                        Blue = (byte)((NodoValueInt)tnEffectPage[0].Nodes.FindChildByName("Blue")).Valore,
                        Toned = ((NodoValueFloat)tnEffectPage[0].Nodes.FindChildByName("Toned")).Valore,
                        Desaturation = ((NodoValueFloat)tnEffectPage[0].Nodes.FindChildByName("Desaturation")).Valore
                    };
                }
                // Only the first BackgroundImage found anywhere under proprieta is used, and
                // BackgroundImage is left unset when none exists.
                TreeNode[] tnBackgroundImage = tnProp[0].Nodes.Find("BackgroundImage", true);
                if (tnBackgroundImage.Length != 0)
                {
                    prodInfo.Property.BackgroundImage = new FileDownloadInfo();
                    prodInfo.Property.BackgroundImage.NomeFile = ((NodoValueSinkable)tnBackgroundImage[0]).FileName;
                    prodInfo.Property.BackgroundImage.TipoFile = (SyncFileType)((NodoValueSinkable)tnBackgroundImage[0]).FileType;
                }

                if (tnProp[0].Nodes.FindChildByName("LockElement") != null)
                {

                    TreeNode[] tnLockElement = tnProp[0].Nodes.Find("LockElement", true);
                    // A fresh LockElement is created, so every flag not found below stays at that
                    // object's starting value.
                    prodInfo.Property.ElementoBloccato = new CalroBex.LibriElement.LockElement();
                    if (tnLockElement[0].Nodes.FindChildByName("MaxFoto") != null)
                    {
                        prodInfo.Property.ElementoBloccato.MaxFoto = ((NodoValueInt)tnLockElement[0].Nodes.FindChildByName("MaxFoto")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("RepeatFoto") != null)
                    {
                        prodInfo.Property.ElementoBloccato.RepeatFoto = ((NodoValueInt)tnLockElement[0].Nodes.FindChildByName("RepeatFoto")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("GraficheCategory") != null)
                    {
                        prodInfo.Property.ElementoBloccato.GraficheCategory = ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("GraficheCategory")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("SfondiCategory") != null)
                    {
                        prodInfo.Property.ElementoBloccato.SfondiCategory = ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("SfondiCategory")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("CodeFiaba") != null)
                    {
                        prodInfo.Property.ElementoBloccato.CodeFiaba = ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("CodeFiaba")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("SfondiCategoryDettaglio") != null)
                    {
                        // Background categories are split on ';', unlike the '|' used for the
                        // graphics lists above, so "a;b" gives two entries.
                        prodInfo.Property.ElementoBloccato.SfondiCategoryDettaglio = new List<string>(
                            ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("SfondiCategoryDettaglio")).Valore.Split(';')
                            );
                    }
                    prodInfo.Property.ElementoBloccato.LockAll = tnLockElement[0].Nodes.FindChildByName("LockAll") != null;
                    prodInfo.Property.ElementoBloccato.AddTextBox = tnLockElement[0].Nodes.FindChildByName("AddTextBox") != null;
                    prodInfo.Property.ElementoBloccato.UsePageIndex = tnLockElement[0].Nodes.FindChildByName("UsePageIndex") != null;
                    prodInfo.Property.ElementoBloccato.UseSfondiPageIndex = tnLockElement[0].Nodes.FindChildByName("UseSfondiPageIndex") != null;
                    // The flag is read from a child named SoloCopertina, not OnlyCopertina.
                    prodInfo.Property.ElementoBloccato.OnlyCopertina = tnLockElement[0].Nodes.FindChildByName("SoloCopertina") != null;
                    prodInfo.Property.ElementoBloccato.NoCarrello = tnLockElement[0].Nodes.FindChildByName("NoCarrello") != null;
                    prodInfo.Property.ElementoBloccato.NoEffect = tnLockElement[0].Nodes.FindChildByName("NoEffect") != null;
                    if (tnLockElement[0].Nodes.FindChildByName("Rapporto") != null)
                    {
                        // Rapporto must be a float node and is optional.
                        prodInfo.Property.ElementoBloccato.Rapporto = ((NodoValueFloat)tnLockElement[0].Nodes.FindChildByName("Rapporto")).Valore;
                    }
                }
                if (tnProp[0].Nodes.FindChildByName("QuadroCopertina") != null)
                {
                    TreeNode[] tnQuadroCopertina = tnProp[0].Nodes.Find("QuadroCopertina", true);
                    // A cover lock always locks everything and applies to the cover only. Only the
                    // categories and Rapporto are read from the node.
                    prodInfo.Property.QuadroCopertina = new CalroBex.LibriElement.LockElement();
                    // GraficheCategory, SfondiCategory and SfondiCategoryDettaglio are read from
                    // the cover node in the same way as from LockElement, with ';' as the
                    // separator for the detail list.
                    if (tnQuadroCopertina[0].Nodes.FindChildByName("GraficheCategory") != null)
                    {
                        prodInfo.Property.QuadroCopertina.GraficheCategory = ((NodoValueString)tnQuadroCopertina[0].Nodes.FindChildByName("GraficheCategory")).Valore;
                    }
                    if (tnQuadroCopertina[0].Nodes.FindChildByName("SfondiCategory") != null)
                    {
                        prodInfo.Property.QuadroCopertina.SfondiCategory = ((NodoValueString)tnQuadroCopertina[0].Nodes.FindChildByName("SfondiCategory")).Valore;
                    }
                    if (tnQuadroCopertina[0].Nodes.FindChildByName("SfondiCategoryDettaglio") != null)
                    {
                        prodInfo.Property.QuadroCopertina.SfondiCategoryDettaglio = new List<string>(
                            ((NodoValueString)tnQuadroCopertina[0].Nodes.FindChildByName("SfondiCategoryDettaglio")).Valore.Split(';')
                            );
                    }

                    prodInfo.Property.QuadroCopertina.LockAll = true;
                    prodInfo.Property.QuadroCopertina.OnlyCopertina = true;
                    if (tnQuadroCopertina[0].Nodes.FindChildByName("Rapporto") != null)
                    {
                        // Without Rapporto, the cover ratio keeps the LockElement's starting
                        // value.
                        prodInfo.Property.QuadroCopertina.Rapporto = ((NodoValueFloat)tnQuadroCopertina[0].Nodes.FindChildByName("Rapporto")).Valore;
                    }
                }


                // LockElement is read a second time into CollageBloccato, and ElementoBloccato is
                // then pointed at that same instance. After this block the two properties always
                // share one object.
                if (tnProp[0].Nodes.FindChildByName("LockElement") != null)
                {

                    TreeNode[] tnLockElement = tnProp[0].Nodes.Find("LockElement", true);
                    // CollageBloccato is read with the same child names and casts as the first
                    // LockElement read above.
                    prodInfo.Property.CollageBloccato = new CalroBex.LibriElement.LockElement();
                    if (tnLockElement[0].Nodes.FindChildByName("MaxFoto") != null)
                    {
                        prodInfo.Property.CollageBloccato.MaxFoto = ((NodoValueInt)tnLockElement[0].Nodes.FindChildByName("MaxFoto")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("RepeatFoto") != null)
                    {
                        prodInfo.Property.CollageBloccato.RepeatFoto = ((NodoValueInt)tnLockElement[0].Nodes.FindChildByName("RepeatFoto")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("GraficheCategory") != null)
                    {
                        prodInfo.Property.CollageBloccato.GraficheCategory = ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("GraficheCategory")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("SfondiCategory") != null)
                    {
                        prodInfo.Property.CollageBloccato.SfondiCategory = ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("SfondiCategory")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("CodeFiaba") != null)
                    {
                        prodInfo.Property.CollageBloccato.CodeFiaba = ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("CodeFiaba")).Valore;
                    }
                    if (tnLockElement[0].Nodes.FindChildByName("SfondiCategoryDettaglio") != null)
                    {
                        prodInfo.Property.CollageBloccato.SfondiCategoryDettaglio = new List<string>(
                            ((NodoValueString)tnLockElement[0].Nodes.FindChildByName("SfondiCategoryDettaglio")).Valore.Split(';')
                            );
                    }
                    prodInfo.Property.CollageBloccato.LockAll = tnLockElement[0].Nodes.FindChildByName("LockAll") != null;
                    prodInfo.Property.CollageBloccato.AddTextBox = tnLockElement[0].Nodes.FindChildByName("AddTextBox") != null;
                    prodInfo.Property.CollageBloccato.UsePageIndex = tnLockElement[0].Nodes.FindChildByName("UsePageIndex") != null;
                    prodInfo.Property.CollageBloccato.UseSfondiPageIndex = tnLockElement[0].Nodes.FindChildByName("UseSfondiPageIndex") != null;
                    prodInfo.Property.CollageBloccato.OnlyCopertina = tnLockElement[0].Nodes.FindChildByName("SoloCopertina") != null;
                    prodInfo.Property.CollageBloccato.NoCarrello = tnLockElement[0].Nodes.FindChildByName("NoCarrello") != null;
                    prodInfo.Property.CollageBloccato.NoEffect = tnLockElement[0].Nodes.FindChildByName("NoEffect") != null;
                    if (tnLockElement[0].Nodes.FindChildByName("Rapporto") != null)
                    {
                        prodInfo.Property.CollageBloccato.Rapporto = ((NodoValueFloat)tnLockElement[0].Nodes.FindChildByName("Rapporto")).Valore;
                    }
                    prodInfo.Property.ElementoBloccato = prodInfo.Property.CollageBloccato;
                }
                // Carta is always set by this point, so the lookup key is either the stored paper
                // or "SenzaSpessore". Its node must have a Descrizione child.
                prodInfo.Property.DescrizioneCarta = ((NodoValueString)VerificaIdNodo(GetListaNodi("TipografiaæCarte"),
                    prodInfo.Property.Carta).Nodes["Descrizione"]).Valore;
                // When a proprieta node exists it must have a Copertina child, or the next line
                // throws.
                NodoValueString ndCopertina = (NodoValueString)tnProp[0].Nodes["Copertina"];
                // Copertina must be a string node, and its value is the starting cover type.
                prodInfo.Property.TipoCopertina = ndCopertina.Valore;
                if (ndCopertina.Nodes.FindChildByName("Aletta") != null)
                {
                    prodInfo.Property.HasAlette = true;
                    // Aletta must be a float node; its value is the flap position, and its
                    // presence sets HasAlette.
                    NodoValueFloat ndAletta = (NodoValueFloat)ndCopertina.Nodes.FindChildByName("Aletta");
                    prodInfo.Property.AlettePosition = ndAletta.Valore;

                }
                // A FIXED cover with "plane" or "foil", ignoring case, becomes "NO".
                // TipoCopertinaNew takes precedence over TipoCopertina.
                if (prodInfo.Property.TipoCopertina == "FIXED")
                {
                    // These cover children are read from the product node, not from proprieta. The
                    // "FIXED" test is case-sensitive, while the plane and foil tests are not.
                    if (nd.Nodes.FindChildByName("TipoCopertinaNew") != null)
                    {
                        if (((NodoValueString)nd.Nodes.FindChildByName("TipoCopertinaNew")).Valore.ToLower() == "plane")
                        {
                            prodInfo.Property.TipoCopertina = "NO";
                        }
                        else if (((NodoValueString)nd.Nodes.FindChildByName("TipoCopertinaNew")).Valore.ToLower() == "foil")
                        {
                            prodInfo.Property.TipoCopertina = "NO";
                        }
                    }
                    else if (nd.Nodes.FindChildByName("TipoCopertina") != null)
                    {
                        if (((NodoValueString)nd.Nodes.FindChildByName("TipoCopertina")).Valore.ToLower() == "plane")
                        {
                            prodInfo.Property.TipoCopertina = "NO";
                        }
                        else if (((NodoValueString)nd.Nodes.FindChildByName("TipoCopertina")).Valore.ToLower() == "foil")
                        {
                            prodInfo.Property.TipoCopertina = "NO";
                        }
                    }

                }
                // Colore is looked up with the string indexer as a direct child of proprieta.
                if (tnProp[0].Nodes["Colore"] != null)
                {
                    // Matching ignores case. A colour name that is not an ITipoStampa member
                    // throws.
                    prodInfo.Property.TipoStampa = (CalroBex.LibriElement.ITipoStampa)Enum.Parse(typeof(CalroBex.LibriElement.ITipoStampa), ((NodoValueString)tnProp[0].Nodes["Colore"]).Valore, true);
                }
                else
                {
                    // A proprieta without Colore always gets RGB.
                    prodInfo.Property.TipoStampa = CalroBex.LibriElement.ITipoStampa.RGB;
                }

            }
            // If reading FullPath fails, the user is shown a message and the product is still
            // returned without a path.
            try
            {
                // The same cast already succeeded at the top of the method, so the catch here only
                // handles a failure inside FullPath itself.
                prodInfo.FullPath = ((NodoValueFormatoInfo)nd).FullPath;
            }
            catch
            {
                // The message box is modal and blocks until the user closes it, and FullPath then
                // keeps its starting value.
                System.Windows.Forms.MessageBox.Show("Aggiornamento listino eseguito.\nPer completare questa operazione, ti consiglio di riavviare l'applicazione");
            }

            // Every path that reaches this return gives a non-null product; null can only come
            // from the reject checks earlier.
            return prodInfo;
        }
    }
}
