/*
 * Reads a tree of catalogue nodes under a node named Root and turns one branch of it into
 * view-model lists. Each public method takes a path string, splits it on the first character of
 * Separatore, walks from Root down one child per segment, then scans the direct children of the
 * node it reaches. From each child it reads named sub-nodes (string, int, float and file-reference
 * values) and fills objects for covers, colours, insert styles or clip-art. The methods share only
 * the tree held in this.Nodes and the Separatore member, so they can be called in any order and
 * each call rebuilds its result from scratch.
 */
namespace CalroBex
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;

    using CommonData;
    using CommonData.NodoElements;

    using Window = System.Windows.Window;

    public partial class NodoManager
    {
        #region MetodiPubblici

        /// <summary>
        /// Builds one DorsoIEN per child of the folder named by NodoName that has a FormatoDorso
        /// section and is not marked unavailable for formato. Each entry gets its text fields, the
        /// price for formato, optional insert prices, images, material colours and insert styles
        /// with their colours. The result is sorted by descending Priorita, and null is returned
        /// when no Root node exists.
        /// </summary>
        public IEnumerable GetDorsoCopertineIEN(string NodoName, string formato)
        {
            List<string> splits = new List<string>();
            // Contains checks for the whole Separatore string, but Split uses only its first
            // character. With a one-character separator, a name made of segments A, B and C gives
            // the list A, B, C, and a name with no separator becomes a one-element list.
            if (NodoName.Contains(Separatore))
            {
                foreach (string value in NodoName.Split(Separatore[0]))
                {
                    splits.Add(value);
                }
            }
            else
            {
                splits.Add(NodoName);
            }
            // Root is looked up with the flag set to true, while every path segment below passes
            // false. If no Root is found, the method returns null rather than an empty sequence.
            var foldersFound = this.Nodes.Find("Root", true);
            if (foldersFound.Length == 0)
            {
                return null;
            }
            // Walks the path one level at a time and always continues from the first match. For A,
            // B, C it finds A among Root's children, then B under the first A, then C under the
            // first B, so foldersFound[0] ends up as the target folder.
            foldersFound = foldersFound[0].Nodes.Find(splits.First(), false);
            // GetRange(1, Count - 1) skips the segment already resolved. For a single-segment path
            // this is GetRange(1, 0), an empty list, so the loop does not run.
            foreach (string value in splits.GetRange(1, splits.Count - 1))
            {
                foldersFound = foldersFound[0].Nodes.Find(value, false);
            }
            var result = new List<DorsoIEN>();
            // Only direct children of the resolved folder are candidates. Deeper descendants are
            // read through the named sub-nodes below.
            foreach (Nodo node in foldersFound[0].Nodes)
            {
                Nodo nodoFormatoDorso = node.Nodes.FindChildByName("FormatoDorso");
                // A child qualifies only if it has FormatoDorso and either has no NonDisponibile
                // entry or that entry does not contain formato followed by a semicolon. For
                // example, if NonDisponibile holds "A;B;", formato B is excluded and C is kept.
                // The "a`" to "à" replacement happens before the check.
                if (nodoFormatoDorso != null && (nodoFormatoDorso.Nodes.FindChildByName("NonDisponibile") == null || (!((NodoValueString)nodoFormatoDorso.Nodes.FindChildByName("NonDisponibile")).Valore.Replace("a`", "à").Contains(formato + ";"))))
                {
                    #region Cornice
                    // NomeCommerciale, Nome, Materia, CodiceListino and Marca are cast and
                    // dereferenced with no null check, so each must exist as a string node.
                    // Priorita is optional and becomes 0 when absent. Every text field except
                    // Marca has "a`" replaced by "à".
                    var dors = new DorsoIEN
                                   {
                                       NomeCommerciale = ((NodoValueString)node.Nodes.FindChildByName("NomeCommerciale")).Valore.Replace("a`", "à"),
                                       Nome = ((NodoValueString)node.Nodes.FindChildByName("Nome")).Valore.Replace("a`", "à"),
                                       Materia = ((NodoValueString)node.Nodes.FindChildByName("Materia")).Valore.Replace("a`", "à"),
                                       CodiceListino = ((NodoValueString)node.Nodes.FindChildByName("CodiceListino")).Valore.Replace("a`", "à"),
                                       Marca = ((NodoValueString)node.Nodes.FindChildByName("Marca")).Valore,
                                       Priorita = node.Nodes.FindChildByName("Priorita") != null ? ((NodoValueInt)node.Nodes.FindChildByName("Priorita")).Valore : 0,
                                   };
                    // FormatoDorso must contain a Prezzo float node. Its children hold prices per
                    // format, and the first child whose name matches formato sets dors.Prezzo. If
                    // none matches, Prezzo keeps the value DorsoIEN gives it.
                    foreach (Nodo nodopPrezzo in ((NodoValueFloat)nodoFormatoDorso.Nodes.FindChildByName("Prezzo")).Nodes)
                    {
                        // The match ignores case and expects an underscore before the format name.
                        // For example, formato "Xy" matches a child named "_xy" or "_XY".
                        if (nodopPrezzo.Name.ToLower() == "_" + formato.ToLower())
                        {
                            dors.Prezzo = ((NodoValueFloat)nodopPrezzo).Valore;
                            break;
                        }
                    }

                    // Each insert price is optional. When its node is missing, the property is
                    // left at its default rather than set to zero here.
                    if (nodoFormatoDorso.Nodes.FindChildByName("PrezzoInserto9x9") != null)
                    {
                        dors.PrezzoInserto9x9 = ((NodoValueFloat)nodoFormatoDorso.Nodes.FindChildByName("PrezzoInserto9x9")).Valore;
                    }

                    if (nodoFormatoDorso.Nodes.FindChildByName("PrezzoInserto7x17") != null)
                    {
                        dors.PrezzoInserto7x17 = ((NodoValueFloat)nodoFormatoDorso.Nodes.FindChildByName("PrezzoInserto7x17")).Valore;
                    }

                    if (nodoFormatoDorso.Nodes.FindChildByName("PrezzoInserto4x20") != null)
                    {
                        dors.PrezzoInserto4x20 = ((NodoValueFloat)nodoFormatoDorso.Nodes.FindChildByName("PrezzoInserto4x20")).Valore;
                    }

                    // InsertoNonDisponibileFormati is always assigned, falling back to an empty
                    // string when the node is absent.
                    if (nodoFormatoDorso.Nodes.FindChildByName("InsertoNonDisponibile") != null)
                    {
                        dors.InsertoNonDisponibileFormati = ((NodoValueString)nodoFormatoDorso.Nodes.FindChildByName("InsertoNonDisponibile")).Valore;
                    }else
                    {
                        dors.InsertoNonDisponibileFormati = "";
                    }

                    // The cover image is optional. When present, its file name and type are copied
                    // from the sinkable node, with FileType cast to SyncFileType.
                    var nodoImg = node.Nodes.FindChildByName("Image");
                    if (nodoImg != null)
                    {
                       dors.Image  = new FileDownloadInfo()
                        {
                            NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                            TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                        };
                    }
                    #endregion

                    #region Materiale
                    // Both the insert-style loop and result.Add sit inside this block. As a
                    // result, a qualifying child without a ColoriMateriale node is never added to
                    // the result.
                    Nodo nodoMateriale = node.Nodes.FindChildByName("ColoriMateriale");
                    if (nodoMateriale != null)
                    {
                        foreach (Nodo nodoColore in nodoMateriale.Nodes)
                        {
                            // Every child of ColoriMateriale becomes one colour. Its
                            // NomeCommerciale sub-node is required, and Nome comes from the node's
                            // own name. The lines below reach the new colour through Colori[Count
                            // - 1].
                            dors.Colori.Add(new OggettoIEN {
                                NomeCommerciale = ((NodoValueString)nodoColore.Nodes.FindChildByName("NomeCommerciale")).Valore.Replace("a`", "à"),
                                Nome = nodoColore.Name.Replace("a`", "à")
                   });
                            nodoImg = nodoColore.Nodes.FindChildByName("Image");
                            if (nodoImg != null)
                            {
                                dors.Colori[dors.Colori.Count - 1].Image = new FileDownloadInfo()
                                {
                                    NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                    TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                };
                            }
                            // A colour with no Preview reuses the same FileDownloadInfo object as
                            // its Image. If it has neither, both stay null.
                            nodoImg = nodoColore.Nodes.FindChildByName("Preview");
                            if (nodoImg != null)
                            {
                                dors.Colori[dors.Colori.Count - 1].Preview = new FileDownloadInfo()
                                {
                                    NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                    TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                };
                            }else
                            {
                                dors.Colori[dors.Colori.Count - 1].Preview = dors.Colori[dors.Colori.Count - 1].Image;
                            }
                        }

                        // Insert styles are read from FormatoDorso, not from the cover node. When
                        // no StileInserto exists, StiliInsertoIEN stays as DorsoIEN created it.
                        Nodo nodoStili = nodoFormatoDorso.Nodes.FindChildByName("StileInserto");
                        if (nodoStili != null)
                        {
                            foreach (Nodo nodoStile in nodoStili.Nodes)
                            {
                                // The style named "Incisioneacolori" is shown as "Incisione a
                                // colori", and other names keep only the "à" replacement. The
                                // Prezzo node is required and gives the base price. Iniziali,
                                // Completo and FormatiNonDisponibili become empty strings when
                                // missing.
                                dors.StiliInsertoIEN.Add(new StileInsertoIEN
                                {
                                    Nome = nodoStile.Name.Replace("a`", "à") == "Incisioneacolori" ? "Incisione a colori" : nodoStile.Name.Replace("a`", "à"),
                                    Prezzo = ((NodoValueFloat)nodoStile.Nodes.FindChildByName("Prezzo")).Valore,
                                    Iniziali = nodoStile.Nodes.FindChildByName("Iniziali") != null ?
                                        ((NodoValueString)nodoStile.Nodes.FindChildByName("Iniziali")).Valore : "",
                                    Completo = nodoStile.Nodes.FindChildByName("Completo") != null ?
                                        ((NodoValueString)nodoStile.Nodes.FindChildByName("Completo")).Valore : "",
                                    FormatiNonDisponibili =  nodoStile.Nodes.FindChildByName("FormatiNonDisponibili") != null ?
                                        ((NodoValueString)nodoStile.Nodes.FindChildByName("FormatiNonDisponibili")).Valore : ""
                                });

                                // This overrides the base style price with the child named "_"
                                // plus formato, using the same case-insensitive match as the cover
                                // price. For example, a base of 5 with a matching child of 7
                                // leaves the style at 7.
                                foreach (Nodo nodopPrezzo in ((NodoValueFloat)nodoStile.Nodes.FindChildByName("Prezzo")).Nodes)
                                {
                                    if (nodopPrezzo.Name.ToLower() == "_" + formato.ToLower())
                                    {
                                        dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].Prezzo = ((NodoValueFloat)nodopPrezzo).Valore;
                                        break;
                                    }
                                }

                                // Every child of the style's Colori node becomes one
                                // ColoreStileInsertoIEN. Nome comes from the node's name and
                                // Colore from its string value, so each colour node must itself be
                                // a NodoValueString.
                                Nodo nodoColoreStile = nodoStile.Nodes.FindChildByName("Colori");
                                if (nodoColoreStile != null)
                                {
                                    foreach (Nodo nodoColore in nodoColoreStile.Nodes)
                                    {
                                        dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN.Add(
                                            new ColoreStileInsertoIEN
                                                {
                                                    Nome = nodoColore.Name.Replace("a`", "à"),
                                                    Colore = ((NodoValueString)nodoColore).Valore
                                                });
                                        nodoImg = nodoColore.Nodes.FindChildByName("Preview");
                                        if (nodoImg != null)
                                        {
                                            // The nested index selects the last colour of the last
                                            // style, which are the two items just added. Preview
                                            // is set only when the node exists.
                                            dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN[dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN.Count - 1].Preview = new FileDownloadInfo()
                                            {
                                                NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                                TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                            };
                                        }

                                        // Preview2 has no fallback to Preview and stays unset when
                                        // its node is missing.
                                        nodoImg = nodoColore.Nodes.FindChildByName("Preview2");
                                        if (nodoImg != null)
                                        {
                                            dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN[dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN.Count - 1].Preview2 = new FileDownloadInfo()
                                            {
                                                NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                                TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                            };
                                        }
                                    }
                                }
                            }
                        }
                        // Reached only after the material colours and styles are filled, so each
                        // entry is complete when added.
                        result.Add(dors);
                    }
                    #endregion
                }

            }
            // OrderByDescending is stable, so covers with equal Priorita keep their tree order,
            // for example priorities 1, 3, 1 come out as 3, 1, 1. The sort runs lazily when the
            // caller enumerates.
            return result.OrderByDescending(x => x.Priorita);
        }

        /// <summary>
        /// Resolves the folder in the same way as GetDorsoCopertineIEN and applies the same
        /// NonDisponibile filter for formato. It builds a reduced DorsoIEN with text fields,
        /// priority, image and material colours, but no prices, inserts or styles. It returns null
        /// when Root is missing.
        /// </summary>
        public IEnumerable GetDorsoCopertineRicami(string NodoName, string formato)
        {
            List<string> splits = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (string value in NodoName.Split(Separatore[0]))
                {
                    splits.Add(value);
                }
            }
            else
            {
                splits.Add(NodoName);
            }
            var foldersFound = this.Nodes.Find("Root", true);
            if (foldersFound.Length == 0)
            {
                return null;
            }
            foldersFound = foldersFound[0].Nodes.Find(splits.First(), false);
            foreach (string value in splits.GetRange(1, splits.Count - 1))
            {
                foldersFound = foldersFound[0].Nodes.Find(value, false);
            }
            var result = new List<DorsoIEN>();
            foreach (Nodo node in foldersFound[0].Nodes)
            {
                Nodo nodoFormatoDorso = node.Nodes.FindChildByName("FormatoDorso");
                // Same availability rule as in GetDorsoCopertineIEN: a semicolon-terminated
                // formato inside NonDisponibile excludes the child.
                if (nodoFormatoDorso != null && (nodoFormatoDorso.Nodes.FindChildByName("NonDisponibile") == null || (!((NodoValueString)nodoFormatoDorso.Nodes.FindChildByName("NonDisponibile")).Valore.Replace("a`", "à").Contains(formato + ";"))))
                {
                    // The same five string nodes are required here. Priorita is read and defaults
                    // to 0, but this method does not sort by it.
                    var dors = new DorsoIEN
                    {
                        NomeCommerciale = ((NodoValueString)node.Nodes.FindChildByName("NomeCommerciale")).Valore.Replace("a`", "à"),
                        Nome = ((NodoValueString)node.Nodes.FindChildByName("Nome")).Valore.Replace("a`", "à"),
                        Materia = ((NodoValueString)node.Nodes.FindChildByName("Materia")).Valore.Replace("a`", "à"),
                        CodiceListino = ((NodoValueString)node.Nodes.FindChildByName("CodiceListino")).Valore.Replace("a`", "à"),
                        Priorita = node.Nodes.FindChildByName("Priorita") != null ? ((NodoValueInt)node.Nodes.FindChildByName("Priorita")).Valore : 0,
                        Marca = ((NodoValueString)node.Nodes.FindChildByName("Marca")).Valore
                    };

                    var nodoImg = node.Nodes.FindChildByName("Image");
                    if (nodoImg != null)
                    {
                        dors.Image = new FileDownloadInfo()
                        {
                            NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                            TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                        };
                    }

                    // As in GetDorsoCopertineIEN, result.Add is inside this block, so only
                    // children with ColoriMateriale are returned.
                    Nodo nodoMateriale = node.Nodes.FindChildByName("ColoriMateriale");
                    if (nodoMateriale != null)
                    {
                        foreach (Nodo nodoColore in nodoMateriale.Nodes)
                        {
                            dors.Colori.Add(new OggettoIEN
                            {
                                NomeCommerciale = ((NodoValueString)nodoColore.Nodes.FindChildByName("NomeCommerciale")).Valore.Replace("a`", "à"),
                                Nome = nodoColore.Name.Replace("a`", "à")
                            });
                            nodoImg = nodoColore.Nodes.FindChildByName("Image");
                            if (nodoImg != null)
                            {
                                dors.Colori[dors.Colori.Count - 1].Image = new FileDownloadInfo()
                                {
                                    NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                    TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                };
                            }
                            nodoImg = nodoColore.Nodes.FindChildByName("Preview");
                            if (nodoImg != null)
                            {
                                dors.Colori[dors.Colori.Count - 1].Preview = new FileDownloadInfo()
                                {
                                    NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                    TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                };
                            }
                            else
                            {
                                // Preview falls back to the colour's Image object, which stays
                                // null when neither node exists.
                                dors.Colori[dors.Colori.Count - 1].Preview = dors.Colori[dors.Colori.Count - 1].Image;
                            }
                        }
                        result.Add(dors);
                    }
                }
            }
            // Returned in tree order as a plain list, unlike the other methods, which sort by
            // Priorita.
            return result;
        }

        /// <summary>
        /// Finds the first child of the resolved folder whose Ricamo node has a Colori list. It
        /// returns a single DorsoIEN whose only insert style carries those colours with their
        /// previews. It returns null when Root is missing and an empty sequence when no child
        /// qualifies.
        /// </summary>
        public IEnumerable GetColoriRicami(string NodoName, string formato)
        {
            List<string> splits = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (string value in NodoName.Split(Separatore[0]))
                {
                    splits.Add(value);
                }
            }
            else
            {
                splits.Add(NodoName);
            }
            var foldersFound = this.Nodes.Find("Root", true);
            if (foldersFound.Length == 0)
            {
                return null;
            }
            foldersFound = foldersFound[0].Nodes.Find(splits.First(), false);
            foreach (string value in splits.GetRange(1, splits.Count - 1))
            {
                foldersFound = foldersFound[0].Nodes.Find(value, false);
            }
            var result = new List<DorsoIEN>();
            foreach (Nodo node in foldersFound[0].Nodes)
            {
                // Children without a Ricamo node are skipped without affecting the result.
                Nodo nodoRicamo = node.Nodes.FindChildByName("Ricamo");
                if (nodoRicamo != null)
                {
                    var dors = new DorsoIEN();
                    // An empty StileInsertoIEN is added only to hold the colour list, so callers
                    // read the colours at StiliInsertoIEN[0].
                    dors.StiliInsertoIEN.Add(new StileInsertoIEN());
                    Nodo nodoColoreStile = nodoRicamo.Nodes.FindChildByName("Colori");
                    // A Ricamo with no Colori child adds nothing and the scan moves on to the next
                    // sibling.
                    if (nodoColoreStile != null)
                    {
                        foreach (Nodo nodoColore in nodoColoreStile.Nodes)
                        {
                            // Each colour gets its name with "à" restored and its string value as
                            // Colore. The node must be a NodoValueString.
                            dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN.Add(
                                new ColoreStileInsertoIEN
                                {
                                    Nome = nodoColore.Name.Replace("a`", "à"),
                                    Colore = ((NodoValueString)nodoColore).Valore
                                });
                            var nodoImg = nodoColore.Nodes.FindChildByName("Preview");
                            if (nodoImg != null)
                            {
                                // Preview and Preview2 are set independently, and each one stays
                                // unset when its node is missing.
                                dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN[dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN.Count - 1].Preview = new FileDownloadInfo()
                                {
                                    NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                    TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                };
                            }

                            nodoImg = nodoColore.Nodes.FindChildByName("Preview2");
                            if (nodoImg != null)
                            {
                                dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN[dors.StiliInsertoIEN[dors.StiliInsertoIEN.Count - 1].ColoristiliInsertoIEN.Count - 1].Preview2 = new FileDownloadInfo()
                                {
                                    NomeFile = ((NodoValueSinkable)nodoImg).FileName,
                                    TipoFile = (SyncFileType)((NodoValueSinkable)nodoImg).FileType
                                };
                            }
                        }
                        result.Add(dors);
                        // The break stops at the first qualifying child, so the result holds at
                        // most one element.
                        break;
                    }
                }
            }
            // With at most one element the ordering does not change the content. It only wraps the
            // list in a lazily sorted sequence.
            return result.OrderByDescending(x => x.Priorita);
        }

        /// <summary>
        /// Collects clip-art entries from the children of the resolved folder that are not marked
        /// NoScatola and have a sub-node whose Formati text contains formato. Each entry gets
        /// general data (preview, font, length limit, priority, clip-art image) plus layout and
        /// text-line settings read from that matching sub-node. The entries are sorted by
        /// descending Priorita.
        /// </summary>
        public IEnumerable GetClipartScatoleDesign(string NodoName, string formato)
        {
            List<string> splits = new List<string>();
            if (NodoName.Contains(Separatore))
            {
                foreach (string value in NodoName.Split(Separatore[0]))
                {
                    splits.Add(value);
                }
            }
            else
            {
                splits.Add(NodoName);
            }
            var foldersFound = this.Nodes.Find("Root", true);
            if (foldersFound.Length == 0)
            {
                return null;
            }
            foldersFound = foldersFound[0].Nodes.Find(splits.First(), false);
            foreach (string value in splits.GetRange(1, splits.Count - 1))
            {
                foldersFound = foldersFound[0].Nodes.Find(value, false);
            }
            var result = new List<ClipArtRicordo>();
            // If the last path segment is not found, an empty list is returned. A missing Root
            // still gives null.
            if (foldersFound.Length == 0)
            {
                return result;
            }
            foreach (Nodo node in foldersFound[0].Nodes)
            {
                Nodo nodFormato = null;
                // A child that has a NoScatola node is excluded before its formats are examined.
                if (node.Nodes.FindChildByName("NoScatola") == null)
                {
                    foreach (Nodo nodFiglio in node.Nodes)
                    {
                        // Picks the first child whose Formati string contains formato anywhere.
                        // For example, Formati "A,B" matches formato B. Children without Formati
                        // are passed over.
                        if (nodFiglio.Nodes.FindChildByName("Formati") != null && ((NodoValueString)nodFiglio.Nodes.FindChildByName("Formati")).Valore.Contains(formato))
                        {
                            nodFormato = nodFiglio;
                            break;
                        }
                    }
                    if (nodFormato != null)
                    {
                        // Nome is the node's raw name, without the "a`" replacement used
                        // elsewhere.
                        var clpR = new ClipArtRicordo
                        {
                            Nome = node.Name,
                        };
                        var nodImg = node.Nodes.FindChildByName("ImgAnteprima");
                        if (nodImg != null)
                        {
                            clpR.Anteprima = new FileDownloadInfo()
                            {
                                NomeFile = ((NodoValueSinkable)nodImg).FileName,
                                TipoFile = (SyncFileType)((NodoValueSinkable)nodImg).FileType
                            }; ;
                        }
                        Nodo nod = node.Nodes.FindChildByName("Font");
                        if (nod != null)
                        {
                            clpR.FontFamily = ((NodoValueString)nod).Valore;
                        }
                        nod = node.Nodes.FindChildByName("MaxCaratteri");
                        if (nod != null)
                        {
                            clpR.MaxLength = ((NodoValueInt)nod).Valore;
                        }
                        nod = node.Nodes.FindChildByName("Priorita");
                        if (nod != null)
                        {
                            clpR.Priorita = ((NodoValueInt)nod).Valore;
                        }
                        // The clip-art image on the node itself is a default. An ImgClipArt inside
                        // the matching format's ClipArt section replaces it.
                        nodImg = node.Nodes.FindChildByName("ImgClipArt");
                        if (nodImg != null)
                        {
                            clpR.Clipart = new FileDownloadInfo()
                            {
                                NomeFile = ((NodoValueSinkable)nodImg).FileName,
                                TipoFile = (SyncFileType)((NodoValueSinkable)nodImg).FileType
                            };
                        }
                        nod = nodFormato.Nodes.FindChildByName("ClipArt");
                        if (nod != null)
                        {
                            nodImg = nod.Nodes.FindChildByName("ImgClipArt");
                            if (nodImg != null)
                            {
                                clpR.Clipart = new FileDownloadInfo()
                                {
                                    NomeFile = ((NodoValueSinkable)nodImg).FileName,
                                    TipoFile = (SyncFileType)((NodoValueSinkable)nodImg).FileType
                                };
                            }
                            // Each coordinate missing from the ClipArt section stays 0. For
                            // example, only X=10 and Width=50 give Rect(10, 0, 50, 0).
                            int x=0, y = 0, w=0, h=0;
                            Nodo nodDet = nod.Nodes.FindChildByName("X");
                            if (nodDet != null)
                            {
                                x = ((NodoValueInt)nodDet).Valore;
                            }
                            nodDet = nod.Nodes.FindChildByName("Y");
                            if (nodDet != null)
                            {
                                y = ((NodoValueInt)nodDet).Valore;
                            }
                            nodDet = nod.Nodes.FindChildByName("Width");
                            if (nodDet != null)
                            {
                                w = ((NodoValueInt)nodDet).Valore;
                            }
                            nodDet = nod.Nodes.FindChildByName("Height");
                            if (nodDet != null)
                            {
                                h = ((NodoValueInt)nodDet).Valore;
                            }
                            // System.Windows.Rect throws an ArgumentException for a negative width
                            // or height, so Width and Height values must not be negative.
                            clpR.LayoutClipart = new Rect(x, y, w, h);
                        }
                        // Riga1 sets its position and font size from Y and FontSize. When the
                        // whole Riga1 section is absent, PosRiga1 is set to -10000. When the
                        // section exists without Y, PosRiga1 keeps its default instead.
                        nod = nodFormato.Nodes.FindChildByName("Riga1");
                        Nodo nodDetRiga = null;
                        if (nod != null)
                        {
                            nodDetRiga = nod.Nodes.FindChildByName("Y");
                            if (nodDetRiga != null)
                            {
                                clpR.PosRiga1 = ((NodoValueInt)nodDetRiga).Valore;
                            }
                            nodDetRiga = nod.Nodes.FindChildByName("FontSize");
                            if (nodDetRiga != null)
                            {
                                clpR.FontSizeRiga1 = ((NodoValueInt)nodDetRiga).Valore;
                            }
                        }
                        else
                        {
                            clpR.PosRiga1 = -10000;
                        }
                        // Riga2 follows the same rule: a missing section gives PosRiga2 -10000,
                        // and a missing Y leaves it at its default.
                        nod = nodFormato.Nodes.FindChildByName("Riga2");
                        if (nod != null)
                        {
                            nodDetRiga = nod.Nodes.FindChildByName("Y");
                            if (nodDetRiga != null)
                            {
                                clpR.PosRiga2 = ((NodoValueInt)nodDetRiga).Valore;
                            }
                            nodDetRiga = nod.Nodes.FindChildByName("FontSize");
                            if (nodDetRiga != null)
                            {
                                clpR.FontSizeRiga2 = ((NodoValueInt)nodDetRiga).Valore;
                            }
                        }
                        else
                        {
                            clpR.PosRiga2 = -10000;
                        }
                        // Riga3 follows the same rule: a missing section gives PosRiga3 -10000.
                        nod = nodFormato.Nodes.FindChildByName("Riga3");
                        if (nod != null)
                        {
                            nodDetRiga = nod.Nodes.FindChildByName("Y");
                            if (nodDetRiga != null)
                            {
                                clpR.PosRiga3 = ((NodoValueInt)nodDetRiga).Valore;
                            }
                            nodDetRiga = nod.Nodes.FindChildByName("FontSize");
                            if (nodDetRiga != null)
                            {
                                clpR.FontSizeRiga3 = ((NodoValueInt)nodDetRiga).Valore;
                            }
                        }
                        else
                        {
                            clpR.PosRiga3 = -10000;
                        }
                        // The Data section follows the same rule. PosData becomes -10000 when the
                        // section is missing.
                        nod = nodFormato.Nodes.FindChildByName("Data");
                        if (nod != null)
                        {
                            nodDetRiga = nod.Nodes.FindChildByName("Y");
                            if (nodDetRiga != null)
                            {
                                clpR.PosData = ((NodoValueInt)nodDetRiga).Valore;
                            }
                            nodDetRiga = nod.Nodes.FindChildByName("FontSize");
                            if (nodDetRiga != null)
                            {
                                clpR.FontSizeData = ((NodoValueInt)nodDetRiga).Valore;
                            }
                        }
                        else
                        {
                            clpR.PosData = -10000;
                        }
                        // result.Add sits inside this block, so a clip-art entry whose node has no
                        // ColoriTesto is not returned.
                        Nodo nodColori = node.Nodes.FindChildByName("ColoriTesto");
                        if (nodColori != null)
                        {
                            foreach (Nodo nodColore in nodColori.Nodes)
                            {
                                // Text colours marked NoScatola are left out, and the rest keep
                                // their tree order.
                                if (nodColore.Nodes.FindChildByName("NoScatola") == null)
                                {
                                    // DesColore is the colour node's string value and Nome is its
                                    // name with "à" restored. Preview is optional.
                                    var clrTxt = new ColoreTestoRicordo
                                    {
                                        DesColore = ((NodoValueString)nodColore).Valore,
                                        Nome = nodColore.Name.Replace("a`", "à")
                                    };
                                    nodImg = nodColore.Nodes.FindChildByName("Preview");
                                    if (nodImg != null)
                                    {
                                        clrTxt.Preview = new FileDownloadInfo()
                                        {
                                            NomeFile = ((NodoValueSinkable)nodImg).FileName,
                                            TipoFile = (SyncFileType)((NodoValueSinkable)nodImg).FileType
                                        };
                                    }
                                    clpR.Colori.Add(clrTxt);
                                }
                            }
                            // Added once per clip-art node after all its text colours are
                            // collected, even when every colour was excluded.
                            result.Add(clpR);
                        }
                    }
                }
            }
            // A stable descending sort by Priorita. Entries without a Priorita node keep whatever
            // default ClipArtRicordo gives them.
            return result.OrderByDescending(x => x.Priorita);
        }

        #endregion
    }
}
