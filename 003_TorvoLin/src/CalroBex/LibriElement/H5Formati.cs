/*
 * Builds a static in-memory list of book formats from the price list held by App.Listino. The
 * static constructor fills the list on first use of the class. The public parameterless loader
 * clears the list and reads the format nodes. The path overload first reloads the price list from
 * an XML file and then runs the same clear-and-read step. The private overload turns each child
 * node into a Formato with a description, an ID, rounded margins and rounded page dimensions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TorvoLin;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Ink;
using static CommonData.BookFormats;
using System.Windows.Forms;


using CommonData;


namespace CalroBex.LibriElement
{
    public class H5Formati
    {
        public static List<Formato> TorvoLinFormati;
        static H5Formati()
        {
            TorvoLinFormati = new List<Formato>();
            LoadTorvoLinFormati();
        }

        public static void LoadTorvoLinFormati()
        {
            TorvoLinFormati.Clear();
            LoadTorvoLinFormati(App.Listino.GetListaNodi("TipografiaæFormati"));
        }

        public static void LoadTorvoLinFormati(string pathListino)
        {
            App.Listino.LoadFromXML(pathListino, new string[] { "listino" });
            LoadTorvoLinFormati();
        }

        /// <summary>
        /// Only the first node in the list is read. Each of its child nodes adds one Formato, and
        /// that entry is then filled from the leaf nodes below it. An empty list leaves
        /// TorvoLinFormati unchanged.
        /// </summary>
        private static void LoadTorvoLinFormati(List<Nodo> nodiFormato)
        {
            if (nodiFormato.Count == 0)
                return;

            foreach (Nodo nodoFormato in nodiFormato[0].Nodes)
            {
                TorvoLinFormati.Add(new Formato());

                foreach (Nodo nodoFormatoFoglia in nodoFormato.Nodes)
                {
                    // Leaf names are lower-cased before they are compared. The sub-keys such as
                    // "Left" and "Width" are looked up exactly as written. A leaf of another node
                    // type makes the cast throw InvalidCastException.
                    if (nodoFormatoFoglia.Text.ToLower() == "descrizione")
                        TorvoLinFormati[TorvoLinFormati.Count - 1].Descrizione = ((NodoValueString)nodoFormatoFoglia).Valore;
                    else if (nodoFormatoFoglia.Text.ToLower() == "id")
                        TorvoLinFormati[TorvoLinFormati.Count - 1].ID = ((NodoValueString)nodoFormatoFoglia).Valore;
                    else if (nodoFormatoFoglia.Text.ToLower() == "marginibuonaimpaginazione")
                    {
                        // Margins are rounded to two decimals, so 12.345 becomes 12.35 (Math.Round
                        // rounds half to even by default).
                        TorvoLinFormati[TorvoLinFormati.Count - 1].ML = Math.Round(((NodoValueFloat)nodoFormatoFoglia.Nodes["Left"]).Valore, 2);
                        TorvoLinFormati[TorvoLinFormati.Count - 1].MR = Math.Round(((NodoValueFloat)nodoFormatoFoglia.Nodes["Right"]).Valore, 2);
                        TorvoLinFormati[TorvoLinFormati.Count - 1].MT = Math.Round(((NodoValueFloat)nodoFormatoFoglia.Nodes["Top"]).Valore, 2);
                        TorvoLinFormati[TorvoLinFormati.Count - 1].MB = Math.Round(((NodoValueFloat)nodoFormatoFoglia.Nodes["Bottom"]).Valore, 2);
                    }
                    else if (nodoFormatoFoglia.Text.ToLower() == "dimensioni")
                    {
                        // Dimensions are rounded to one decimal. WD is twice the rounded width, so
                        // a width of 148.04 gives WT 148.0 and WD 296.0.
                        TorvoLinFormati[TorvoLinFormati.Count - 1].WT = Math.Round(((NodoValueFloat)nodoFormatoFoglia.Nodes["Width"]).Valore, 1);
                        TorvoLinFormati[TorvoLinFormati.Count - 1].HT = Math.Round(((NodoValueFloat)nodoFormatoFoglia.Nodes["Height"]).Valore, 1);
                        TorvoLinFormati[TorvoLinFormati.Count - 1].WD = TorvoLinFormati[TorvoLinFormati.Count - 1].WT * 2;
                    }
                }
            }
        }
    }
}
