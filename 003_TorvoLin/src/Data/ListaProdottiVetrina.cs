/*
 * Fills the product showcase list from ProductInfo items, keeping only those whose format node's
 * MinClVers does not exceed the IDVersione setting. Each kept product gets a resolved book format
 * and extra tags before it is appended, so bound views only see finished items. A null source adds
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroBex;
using IxtaVo.Properties;
using CommonData;
using CommonData.NodoElements;

namespace TorvoLin.Data
{
    public class ListaProdottiVetrina : ObservableCollection<ProductInfo>
    {
        public void CaricaDaNodi(IEnumerable<ProductInfo> dati, string tagDefault = "") {
            if (dati == null) {
                return;
            }

            foreach (var p in dati) {
                // Products that need a newer version than Settings.Default.IDVersione are skipped
                // without being added.
                if (p.NodoFormato.MinClVers <= Settings.Default.IDVersione) {
                    if (p.Property.FormatoCarta != null) {
                        p.Property.Formato = CommonData.BookFormats.GetFormato(CalroBex.LibriElement.H5Formati.TorvoLinFormati, p.Property.FormatoCarta);
                    }

                    // Runs when FormatoCarta was null or the lookup gave no format, and builds a
                    // format from the page width and height instead.
                    if (p.Property.Formato == null) {
                        p.Property.Formato = CommonData.BookFormats.GetFormatoSconosciuto(p.PaginaWidth, p.PagineHeight);
                    }

                    // tagDefault is split on '|', so "A|B" appends "A" and "B". The new List
                    // replaces p.Tags, and the Add calls below go to that list.
                    if (!string.IsNullOrEmpty(tagDefault)) {
                        p.Tags = p.Tags.Concat(tagDefault.Split(new[] { '|' })).ToList();
                    }

                    // When each of these named child nodes is present, it adds a tag spelled
                    // exactly like the node.
                    if (p.NodoFormato.Nodes.FindChildByName("CopMorbida") != null) {
                        p.Tags.Add("CopMorbida");
                    }

                    if (p.NodoFormato.Nodes.FindChildByName("PiuVenduti_Gold") != null) {
                        p.Tags.Add("PiuVenduti_Gold");
                    }

                    if (p.NodoFormato.Nodes.FindChildByName("PiuVenduti_Plus") != null) {
                        p.Tags.Add("PiuVenduti_Plus");
                    }

                    if (p.NodoFormato.Nodes.FindChildByName("IncarthaAutore") != null) {
                        p.Tags.Add("IncarthaAutore");
                    }

                    if (p.NodoFormato.Nodes.FindChildByName("IncarthaGrandiFormati") != null) {
                        p.Tags.Add("IncarthaGrandiFormati");
                    }

                    if (p.NodoFormato.Nodes.FindChildByName("StyleIncartha") != null) {
                        p.Tags.Add("StyleIncartha");
                    }

                    if (p.NodoFormato.Nodes.FindChildByName("IncarthaQuadrati") != null) {
                        p.Tags.Add("IncarthaQuadrati");
                    }

                    if (p.NodoFormato.Nodes.FindChildByName("Incartha24x35") != null) {
                        p.Tags.Add("Incartha24x35");
                    }

                    base.Add(p);
                }
            }
        }
    }
}
