/*
 * Builds and loads this manager's list of page layouts. SmartLayoutGenerator composes layouts in
 * memory from SmartLayoutList templates, sized from the page model's sheet and surface in
 * centimetres converted to pixels at a given DPI. LoadData and LoadLayouts scan layout folders
 * recursively and parse each XML file with a streaming reader into an LY and its LYElements. Both
 * paths skip layouts whose names are already listed. GetFromPath maps a thumbnail or relocated
 * path back to a loaded LY. LoadFromWeb downloads the listed layout files one at a time and then
 * raises DownloadLayoutCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Xml;
using System.Globalization;
using CalroBex.LibriElement;

using TorvoLin.LibriElement;
using TorvoLin.Manager;

using FileTransfer.Download;
using CommonData;
using System.Windows.Media.Effects;


using PyXmlTranslator;


namespace CalroBex.LayoutElement
{
    public partial class LayOutManager : List<LY>
    {
        /// <summary>
        /// Raised by LoadFromWeb with the names of the downloaded files, once the last one
        /// finishes, or at once with an empty list when there is nothing to download.
        /// </summary>
        public event EventHandler<CommonData.EventArgsStringList> DownloadLayoutCompleted;

        /// <summary>
        /// Compares the full stored path exactly and case-sensitively, so the same file reached
        /// through a path with different casing or form counts as absent.
        /// </summary>
        bool SmartLayoutExist(string FileName)
        {
            return (from x in this where x.FileName == FileName select x).ToList().Count > 0;
        }

        /// <summary>
        /// Joins the digits of the format id with underscores and appends a fixed separator
        /// character, e.g. 205 gives "2_0_5" followed by that character; a negative id keeps the
        /// minus as its own part ("-_3"). The result is the file name prefix for generated smart
        /// layouts.
        /// </summary>
        string formattaidformato(int idformato)
        {
            string CategoriaNomeAppoggio = "";
            string numformato = idformato.ToString();
            for (int i = 0; i < numformato.Length; i++)
            {
                char ch = numformato[i];
                if (CategoriaNomeAppoggio != "")
                {
                    CategoriaNomeAppoggio += "_";
                }
                CategoriaNomeAppoggio += ch.ToString();
            }

            return CategoriaNomeAppoggio + "│";
        }

        /// <summary>
        /// Generates up to fifteen smart layouts, v1 to v15, for one page and adds to this list
        /// those not already present. A layout is built only when SmartLayoutList holds a template
        /// under the key "category_code". It is also skipped when the template's Rapporto is
        /// non-zero and far from the safe area's ratio. Nothing is written to disk here, only the
        /// target folder is created, and tema is not read.
        /// </summary>
        public void SmartLayoutGenerator(int idformato, PageBase PageBook, string tema, int categoria, double DPIBase, double marginw = 0, double marginh = 0)
        {
            double Risvolto = 0;
            double Dorso = 0;

            // Surface aspect ratio rounded to one decimal, e.g. 21 x 29.7 cm gives 0.7; it is
            // stored on each generated LY and on its element.
            double ratio = Math.Round(PageBook.Modello.SuperficieCM.Width / PageBook.Modello.SuperficieCM.Height, 1);

            ITypeLy TipoPagina = ITypeLy.Pagina;

            List<string> layouts = new List<string> { "v1", "v2", "v3", "v4", "v5", "v6", "v7", "v8", "v9", "v10", "v11", "v12", "v13", "v14", "v15" };


            // Products are treated as covers: Risvolto becomes surface width over sheet width
            // rounded to one decimal, and the spine width comes from the model.
            if (PageBook.Tipo == BaseType.Prodotto)//COPERTINA
            {
                Risvolto = Math.Round(PageBook.Modello.SuperficieCM.Width / PageBook.Modello.FoglioCM.Width, 1);
                Dorso = PageBook.Modello.DorsoWidth;
                TipoPagina = ITypeLy.Copertina;
            }
            

            List<string> nomefile = new List<string>();
            List<string> codType = new List<string>();

            if (!Directory.Exists(CommonData.ZentazoPath.LayoutPathSmart))
            {
                Directory.CreateDirectory(CommonData.ZentazoPath.LayoutPathSmart);
            }

            foreach (string s in layouts)
            {
                // Type suffix: P for page, C for cover, with D appended whenever the spine width
                // is non-zero, so a cover with a spine yields codes such as v3CD.
                string TyPag = "P";

                if (TipoPagina == ITypeLy.Copertina)
                {
                    TyPag = "C";
                }

                if (Dorso != 0)
                {
                    TyPag = TyPag + "D";
                }

                // E.g. format 12, category 4 and layout v3 on a plain page give the prefix "1_2"
                // plus the separator, then "4_v3P.xml", inside the smart layout folder.
                string FileName = Path.Combine(CommonData.ZentazoPath.LayoutPathSmart, formattaidformato(idformato) + categoria.ToString() + "_" + s + TyPag + ".xml");

                // nomefile and codType are filled in step, so the same index addresses a missing
                // layout's path and its code.
                if (!SmartLayoutExist(FileName))
                {
                    nomefile.Add(FileName);
                    codType.Add(s + TyPag);
                }
            }

            // Every layout for this format, category and page type is already loaded, so no canvas
            // work is needed.
            if (nomefile.Count == 0)
            {
                return;
            }

            // A single element manager is shared by all layouts generated in this call; its areas
            // are set once below and its canvas is replaced per layout.
            GarbeRel.ElementManager mngElement = new GarbeRel.ElementManager(GarbeRel.TipiComposizione.None);

            // Centimetres become pixels as cm * DPI / 2.54, e.g. 10 cm at 300 DPI is about 1181
            // px. The horizontal offset includes marginw, and each width or height loses twice its
            // margin.
            double x = (PageBook.Modello.FoglioCM.Left + marginw) * DPIBase / 2.54;
            double y = (PageBook.Modello.FoglioCM.Top) * DPIBase / 2.54;
            double w = (PageBook.Modello.FoglioCM.Width - 2 * marginw) * DPIBase / 2.54;
            double h = (PageBook.Modello.FoglioCM.Height - 2 * marginh) * DPIBase / 2.54;

            double wForm = (PageBook.Modello.SuperficieCM.Width - 2 * marginw) * DPIBase / 2.54;
            double hForm = (PageBook.Modello.SuperficieCM.Height - 2 * marginh) * DPIBase / 2.54;

            // Safe margin of 0.35 cm in pixels, about 41 px at 300 DPI.
            double AreaSicurezza = 0.35 * DPIBase / 2.54;

            mngElement.AreaInner = new Rect(x, y, w, h);
            // The red area is the whole surface placed at the origin, and the green area is the
            // sheet area shrunk by the safe margin on every side.
            mngElement.AreaInnerRossa = new Rect(0, 0, wForm, hForm);
            mngElement.AreaInnerVerde = new Rect(x + AreaSicurezza, y + AreaSicurezza, w - 2 * AreaSicurezza, h - 2 * AreaSicurezza);


            int i = 0;

            foreach (string item in nomefile)
            {
                Rect myRect = Rect.Empty;
                // The paths in nomefile are distinct because each one contains its layout code, so
                // IndexOf returns this item's own position in codType.
                i = nomefile.IndexOf(item);
                // Called before the template lookup because it replaces the shared manager's
                // canvas with a fresh empty one. Each layout therefore starts blank, and the LY is
                // simply dropped when no template applies.
                LY ly = newLY(PageBook, categoria, Risvolto, Dorso, ratio, TipoPagina, mngElement, item);
                if (SmartLayoutList.ContainsKey(categoria + "_" + codType[i]))
                {
                    if (SmartLayoutList[categoria + "_" + codType[i]].Rapporto != 0)//CONTROLLO SE I RAPPORTI SONO PER FORZA COERENTI
                    {
                        // E.g. a safe area of 1000 x 1400 px has a ratio of 0.714; a template with
                        // Rapporto 1.0 differs by 0.286, which is more than 0.25, so this layout
                        // is skipped.
                        if (Math.Abs(SmartLayoutList[categoria + "_" + codType[i]].Rapporto - (mngElement.AreaInnerVerde.Width / mngElement.AreaInnerVerde.Height)) > 0.25)
                        {
                            continue;
                        }
                    }

                    // Elements are created in template order. Each receives the rectangle produced
                    // by the one before it, or Rect.Empty for the first, so placement can depend
                    // on that order.
                    foreach (SmartLayoutElement elementoSmart in SmartLayoutList[categoria + "_" + codType[i]])
                    {
                        elementoSmart.PreviusElementRect = myRect;
                        myRect = elementoSmart.CreaElemento(mngElement, DPIBase, Dorso);
                    }

                    // The whole composed canvas is stored as one Xaml element at 0,0, with the
                    // surface width in centimetres and the rounded page ratio.
                    ly.LYElements.Add(new LYElement() { X = 0, Y = 0, Rapporto = ratio, Width = PageBook.Modello.SuperficieCM.Width, Type = ILYType.Xaml, Xaml = XamlWriter.Save(mngElement.CVSParent) });
                    this.Add(ly);
                }
            }
        }

        /// <summary>
        /// Parses the page's XAML into a canvas, clears its children so only the canvas itself
        /// remains, and sets it on the shared manager. Returns a smart LY that stores the category
        /// in NumBoxImmagine.
        /// </summary>
        private static LY newLY(PageBase PageBook, int categoria, double risvolto, double dorso, double rapporto, ITypeLy TipoPagina, GarbeRel.ElementManager mngElement, string item)
        {
            mngElement.CVSParent = (Canvas)PageBaseManager.UIFrormXamlString(PageBook.XAML, false);
            mngElement.CVSParent.Children.Clear();
            return new LY() { NumBoxImmagine = categoria, IsSmart = true, Tipo = TipoPagina, Rapporto = rapporto, Risvolto = risvolto, DorsoCop = dorso, FileName = item };
        }

        #region DOWNLOAD


        /// <summary>
        /// Downloads the layout files listed under a fixed node of the graphics price list,
        /// strictly one after another. pathListino is not read.
        /// </summary>
        public void LoadFromWeb(
            string pathListino)
        {
            List<Nodo> nodiLayout = TorvoLin.App.ListinoGrafiche.GetChildNodes("Layout2.5æLayoutInterneæFacebook");
            List<string> LayoutScaricati = new List<string>();
            if (nodiLayout.Count > 0)
            {
                NodoValueSinkable toDownload;
                DownloadManager dwn = new DownloadManager();

                // The handler records the finished file, drops the head of the node list, and
                // requests the next node. After the last file it detaches itself and raises the
                // completion event. It is attached before the first request is sent.
                dwn.AgganciaEvento(new EventHandler<DownloadFileCompleteEventArgs>((sender, e) =>
                {
                    LayoutScaricati.Add(e.DownloadedFile.NomeFile);
                    nodiLayout.RemoveAt(0);
                    if (nodiLayout.Count > 0)
                    {
                        toDownload = (NodoValueSinkable)nodiLayout[0];
                        dwn.RequestAsync(toDownload.FileName, (SyncFileType)toDownload.FileType);
                    }

                    else
                    {
                        dwn.DistaccaEvento();
                        if (DownloadLayoutCompleted != null)
                        {
                            DownloadLayoutCompleted(sender, new EventArgsStringList(LayoutScaricati));
                        }
                    }
                }));

                // Starts the chain with the first node; every later request is made from the
                // handler.
                toDownload = (NodoValueSinkable)nodiLayout[0];
                dwn.RequestAsync(toDownload.FileName, (SyncFileType)toDownload.FileType);
            }
            else
            {
                // With no listed nodes the event still fires, synchronously and with an empty
                // list.
                if (DownloadLayoutCompleted != null)
                {
                    DownloadLayoutCompleted(this, new EventArgsStringList(LayoutScaricati));
                }
            }
        }

        #endregion
        /// <summary>
        /// Resolves a path to a loaded LY. A thumbnail name ending in "._5.png" is mapped to its
        /// .xml and lowercased. If that file is missing, the name is looked up in LayoutPath, then
        /// under LayoutAppPath, then in the Smart subfolder of LayoutPathGen, and that last path is
        /// used without checking it exists.
        /// </summary>
        public LY GetFromPath(string path)
        {
            path = path.Replace("._5.png", ".xml").ToLower();
            FileInfo fi = new FileInfo(path);
            if (!fi.Exists)
            {
                path = Path.Combine(CommonData.ZentazoPath.LayoutPath, fi.Name).ToLower();

                if (!File.Exists(path))
                {
                    // Swaps the LayoutPath prefix for LayoutAppPath; both sides are lowercased
                    // because path already is.
                    path = path.ToLower().Replace(CommonData.ZentazoPath.LayoutPath.ToLower(), CommonData.ZentazoPath.LayoutAppPath.ToLower());
                }

                if (!File.Exists(path))
                {
                    path = Path.Combine(CommonData.ZentazoPath.LayoutPathGen, "Smart", fi.Name).ToLower();
                }
            }

            // Compares, case-insensitively, the parts of both paths from "sync\layout" on, so the
            // stored FileName and the resolved path both need to contain that segment. Returns the
            // first match, or null when there is none.
            return (from x in this where x.FileName.ToLower().Substring(x.FileName.ToLower().IndexOf("sync\\layout")) == path.ToLower().Substring(path.ToLower().IndexOf("sync\\layout")) select x).FirstOrDefault();

        }

        /// <summary>
        /// Loads both folders once; later calls do nothing until ReloadData clears isDataLoaded.
        /// LayoutPath is scanned first, so when the same file name exists in both folders, the
        /// LayoutPath copy is kept.
        /// </summary>
        public void LoadData()
        {
            if (!isDataLoaded)
            {
                LoadLayouts(CommonData.ZentazoPath.LayoutPath);
                LoadLayouts(CommonData.ZentazoPath.LayoutAppPath);
                isDataLoaded = true;
            }
        }

        /// <summary>
        /// Replaces the list with the layouts under one folder only, without changing isDataLoaded.
        /// </summary>
        public void LoadDataFromPath(string path)
        {
            Clear();
            LoadLayouts(path);
        }

        public void ReloadData()
        {
            // The flag must be cleared first, or LoadData would return without reloading.
            isDataLoaded = false;
            Clear();
            LoadData();
        }

        /// <summary>
        /// Recursively adds every .xml layout under Path. A missing folder is created, and if that
        /// fails the method returns without loading anything. A file that throws while being read
        /// is left out, and the scan goes on with the next one.
        /// </summary>
        private void LoadLayouts(string Path)
        {
            if (!Directory.Exists(Path))
            {
                try
                {
                    Directory.CreateDirectory(Path);
                }
                catch
                {
                    return;
                }
            }
            foreach (string item in lsLyElimina)
            {
                string[] layNoImg = Directory.GetFiles(Path, item);
            }
            string[] layNoImg1 = Directory.GetFiles(Path);
            foreach (string item in layNoImg1)
            {
                try
                {
                    if (new FileInfo(item).Extension.ToLower() != ".xml")
                    {
                        continue;
                    }

                    // The comparison uses the bare file name and is case-sensitive, so a file with
                    // the same name in a later folder or subfolder is ignored.
                    if (this.FirstOrDefault(x => System.IO.Path.GetFileName(x.FileName) == System.IO.Path.GetFileName(item)) != null)
                    {
                        continue;
                    }

                    LY ly = null;

                    // FileShare.ReadWrite lets the file be read even while another handle has it
                    // open for writing.
                    using (FileStream fileStream = new FileStream(item, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        ly = new LY();
                        ly.FileName = item; ly.Tipo = ITypeLy.Pagina;

                        XmlTextReader textReader = new XmlTextReader(fileStream);
                        // With no resolver, external references such as DTDs are not fetched.
                        textReader.XmlResolver = null;
                        bool IsProprieta = false;
                        bool IsStruttura = false;

                        // Single flat pass over the nodes. A proprieta or struttura name switches
                        // which group of fields is read, and end tags carry the same names. Nodes
                        // with empty names, such as text or whitespace, and the xml and usrlayout
                        // nodes are passed over.
                        while (!textReader.EOF)
                        {
                            textReader.Read();
                            if (textReader.Name == "")
                            {
                                continue;
                            }

                            if (textReader.Name.ToLower() == "xml")
                            {
                                continue;
                            }

                            if (textReader.Name.ToLower() == "usrlayout")
                            {
                                continue;
                            }

                            if (textReader.Name.ToLower() == "proprieta")
                            {
                                IsProprieta = true;
                                IsStruttura = false;

                                continue;
                            }

                            if (textReader.Name.ToLower() == "struttura")
                            {
                                IsProprieta = false;
                                IsStruttura = true;

                                continue;
                            }

                            if (IsProprieta)
                            {
                                if (textReader.Name.ToLower() == "rapportoly")
                                {
                                    double appoggio = 0;
                                    // Commas become the current culture's decimal separator before
                                    // parsing, so "1,5" reads as one and a half in any culture; a
                                    // value that fails to parse leaves 0.
                                    double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                    ly.Rapporto = appoggio;
                                    continue;
                                }
                                else
                                {
                                    if (textReader.Name.ToLower() == "tipoly")
                                    {
                                        // Only the exact text "Copertina" changes the type;
                                        // anything else keeps Pagina.
                                        if (textReader.ReadElementContentAsString() == "Copertina")
                                        {
                                            ly.Tipo = ITypeLy.Copertina;
                                        }
                                        continue;
                                    }

                                    if (textReader.Name.ToLower() == "preferito")
                                    {
                                        // The presence of the element alone marks the layout as a
                                        // favourite; its content is not read.
                                        ly.Preferito = true;
                                        continue;
                                    }

                                    if (textReader.Name.ToLower() == "dorsocop")
                                    {
                                        double appoggio = 0;
                                        double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                        ly.DorsoCop = appoggio;

                                        continue;
                                    }

                                    if (textReader.Name.ToLower() == "risvolto")
                                    {
                                        double appoggio = 0;
                                        double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                        ly.Risvolto = appoggio;
                                        continue;
                                    }
                                }
                            }

                            if (IsStruttura)
                            {
                                if (textReader.Name.ToLower() == "tema")
                                {
                                    string appoggio = textReader.ReadElementContentAsString();

                                    ly.Tema = appoggio;

                                    continue;
                                }

                                if (textReader.Name.ToLower() == "tipoly")
                                {
                                    // Here the text must be an exact enum name; an unknown value
                                    // throws, and the whole file is left out by the catch below.
                                    ly.Tipo = (ITypeLy)Enum.Parse(typeof(ITypeLy), textReader.ReadElementContentAsString());
                                    continue;
                                }

                                if (textReader.Name.ToLower() == "elemento")
                                {
                                    if (textReader.AttributeCount > 0)
                                    {
                                        // The type comes from the element's first attribute. The
                                        // rapporto, x, y, width, rotate, isunderback and xaml
                                        // values that follow are written to this last-added
                                        // element, so they need an elemento before them.
                                        ly.LYElements.Add(new LYElement() { Type = (ILYType)Enum.Parse(typeof(ILYType), textReader.GetAttribute(0)) });
                                        switch (ly.LYElements[ly.LYElements.Count - 1].Type)
                                        {
                                            case ILYType.Immagine:
                                                {
                                                    ly.NumBoxImmagine++;
                                                    break;
                                                }

                                            case ILYType.Testo:
                                                {
                                                    ly.NumBoxTesto++;
                                                    break;
                                                }
                                        }

                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "rapporto")
                                {
                                    double appoggio = 0;
                                    double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                    ly.LYElements[ly.LYElements.Count - 1].Rapporto = appoggio;

                                    // ReadElementContentAsString leaves the reader on the node
                                    // after the end tag. The loop continues only if that node has
                                    // the same name again; otherwise control falls through, so the
                                    // checks below handle the node already under the reader
                                    // without another Read skipping it.
                                    if (textReader.Name.ToLower() == "rapporto")
                                    {
                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "x")
                                {
                                    double appoggio = 0;
                                    double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                    ly.LYElements[ly.LYElements.Count - 1].X = appoggio;

                                    if (textReader.Name.ToLower() == "x")
                                    {
                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "y")
                                {
                                    double appoggio = 0;
                                    double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                    ly.LYElements[ly.LYElements.Count - 1].Y = appoggio;

                                    if (textReader.Name.ToLower() == "y")
                                    {
                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "width")
                                {
                                    double appoggio = 0;
                                    double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                    ly.LYElements[ly.LYElements.Count - 1].Width = appoggio;

                                    if (textReader.Name.ToLower() == "width")
                                    {
                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "rotate")
                                {
                                    double appoggio = 0;
                                    double.TryParse(textReader.ReadElementContentAsString().Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out appoggio);
                                    ly.LYElements[ly.LYElements.Count - 1].Rotate = appoggio;

                                    if (textReader.Name.ToLower() == "rotate")
                                    {
                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "isunderback")
                                {
                                    bool appoggio = false;
                                    // bool.TryParse accepts true or false in any letter case; any
                                    // other text leaves false.
                                    bool.TryParse(textReader.ReadElementContentAsString(), out appoggio);
                                    ly.LYElements[ly.LYElements.Count - 1].IsUnderBack = appoggio;
                                    if (textReader.Name.ToLower() == "isunderback")
                                    {
                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "datario")
                                {
                                    string appoggio = textReader.ReadElementContentAsString();
                                    // The datario value is stored on the layout, not on the
                                    // current element.
                                    ly.Datario = appoggio;
                                    if (textReader.Name.ToLower() == "datario")
                                    {
                                        continue;
                                    }
                                }

                                if (textReader.Name.ToLower() == "xaml")
                                {
                                    string appoggio = textReader.ReadElementContentAsString();
                                    ly.LYElements[ly.LYElements.Count - 1].Xaml = appoggio;

                                    // Box counts are recomputed from the XAML, replacing the
                                    // per-element counts. Occurrences are counted by the length
                                    // lost when the marker is removed, e.g. three ":RectToImage "
                                    // markers of 13 characters remove 39 characters, giving 3.
                                    // With several xaml elements, the last one decides.
                                    ly.NumBoxImmagine = (appoggio.Length - appoggio.Replace(":RectToImage ", "").Length) / ":RectToImage ".Length;
                                    ly.NumBoxTesto = (appoggio.Length - appoggio.Replace(":ElementoTesto ", "").Length) / ":ElementoTesto ".Length;

                                    // When placeholder markers are present, the image box count is
                                    // the number of those markers instead.
                                    if (appoggio.Contains(":ZentazoSegnaPosto"))
                                    {
                                        ly.NumBoxImmagine = (appoggio.Length - appoggio.Replace(":ZentazoSegnaPosto ", "").Length) / ":ZentazoSegnaPosto ".Length;
                                    }

                                    if (appoggio.Contains("TypeElement=\"Datario\""))
                                    {
                                        ly.IsDatario = true;
                                    }
                                    continue;
                                }
                            }

                        }//while
                    }
                    if (ly != null)
                    {
                        this.Add(ly);
                    }
                }
                catch (Exception)
                {
                }
            }
            // Subfolders are read after this folder's files, so a name already loaded from the
            // parent folder is kept over the same name in a subfolder.
            string[] layNoImg2 = Directory.GetDirectories(Path);
            foreach (string item in layNoImg2)
            {
                LoadLayouts(item);
            }
        }
    }
}
