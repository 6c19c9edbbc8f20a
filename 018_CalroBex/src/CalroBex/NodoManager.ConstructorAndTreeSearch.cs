/*
 * Extends a TreeView of Nodo items with a shared separator, a last-error record and private
 * depth-first searches over the tree. The constructor calls BindingProperties and then sets
 * IsListinoCaricato to false; by then the field initializers have already created the name map and
 * the error record. Each single-result search walks a TreeNodeCollection in order and recurses
 * into Folder nodes. NodoByIDGrafica also recurses into graphic-info nodes that do not match. Each
 * search stops at the first hit and returns null when nothing matches or the collection is empty.
 * Every node visited must be a Nodo, because each foreach casts its elements.
 */
namespace CalroBex
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CommonData;
    using CommonData.NodoElements;

    public partial class NodoManager : TreeView, INodoManager<NodoManager>
    {
        /// <summary>
        /// Static, so one value is shared by every NodoManager, and changing it affects all
        /// instances.
        /// </summary>
        public static string Separatore = "æ";

        private System.Collections.Generic.Dictionary<string, string> nomiProperties = new System.Collections.Generic.Dictionary<string,string>();

        public Errore UltimoErrore = new Errore() { IdErrore = 0, Descrizione = "Tutto OK" };

        /// <summary>
        /// Initializes constructor.
        /// </summary>
        public NodoManager()
        {
            this.BindingProperties();
            this.IsListinoCaricato = false;
        }

        /// <summary>
        /// Finds the first format-info node whose Formato equals id. Only ValueFormatoInfo nodes
        /// are tested, and their own children are not searched.
        /// </summary>
        private Nodo NodoByID(TreeNodeCollection nodes, int id)
        {
            Nodo nodoRis = null;
            foreach (Nodo nodo in nodes)
            {
                // Once a hit is stored, the next pass leaves the loop, so an earlier sibling wins
                // over a later one.
                if (nodoRis != null)
                {
                    break;
                }

                if (nodo.TipoNodo == tagNodeType.Folder)
                {
                    nodoRis = NodoByID(nodo.Nodes, id);
                }

                if (nodo.TipoNodo == tagNodeType.ValueFormatoInfo)
                {
                    if (((CalroBex.NodoValueFormatoInfo)nodo).Formato == id)
                    {
                        nodoRis = nodo;
                    }
                }
            }

            return nodoRis;
        }

        private Nodo NodoByIDGrafica(TreeNodeCollection nodes, int id)
        {
            Nodo nodoRis = null;
            foreach (Nodo nodo in nodes)
            {
                if (nodoRis != null)
                {
                    break;
                }

                if (nodo.TipoNodo == tagNodeType.Folder)
                {
                    nodoRis = NodoByIDGrafica(nodo.Nodes, id);
                }

                if (nodo.TipoNodo == tagNodeType.ValueGraficaInfo)
                {
                    if (((NodoValueGraficaInfo)nodo).IDGraficaDontCare == id)
                    {
                        nodoRis = nodo;
                    }
                    else
                    {
                        // A graphic-info node that does not match is searched through its children
                        // too, so graphic nodes nested under one another are still found.
                        nodoRis = NodoByIDGrafica(nodo.Nodes, id);
                    }
                }
            }

            return nodoRis;
        }

        private Nodo NodoByTag(TreeNodeCollection nodes, string tag)
        {
            Nodo nodoRis = null;
            foreach (Nodo nodo in nodes)
            {
                if (nodoRis != null)
                {
                    break;
                }

                if (nodo.TipoNodo == tagNodeType.Folder)
                {
                    nodoRis = NodoByTag(nodo.Nodes, tag);
                }

                if (nodo.TipoNodo == tagNodeType.ValueGraficaInfo)
                {
                    // Matches when the node has a child named Tag whose trimmed value equals tag
                    // exactly. tag itself is not trimmed, so a tag with a leading space never
                    // matches.
                    if ((NodoValueString)((NodoValueGraficaInfo)nodo).Nodes.FindChildByName("Tag") != null && ((NodoValueString)((NodoValueGraficaInfo)nodo).Nodes.FindChildByName("Tag")).Valore.Trim() == tag)
                    {
                        nodoRis = nodo;
                    }
                }
            }

            return nodoRis;
        }

        private static Nodo NodoByTipo(TreeNodeCollection nodes, tagNodeType type)
        {
            Nodo nodoRis = null;
            foreach (Nodo nodo in nodes)
            {
                if (nodoRis != null)
                {
                    break;
                }

                if (nodo.TipoNodo == tagNodeType.Folder)
                {
                    nodoRis = NodoByTipo(nodo.Nodes, type);
                }

                // When type is Folder, the folder itself replaces any folder found inside it, so
                // the outermost one is returned.
                if (nodo.TipoNodo == type)
                {
                    nodoRis = nodo;
                }
            }

            return nodoRis;
        }

        /// <summary>
        /// Collects every node of the given type into nodi, creating the list when it is null. A
        /// folder's matching descendants are added before the folder itself.
        /// </summary>
        private static void NodoByTipo(TreeNodeCollection nodes, tagNodeType type, ref List<Nodo> nodi)
        {
            if (nodi == null)
            {
                nodi = new List<Nodo>();
            }
            foreach (Nodo nodo in nodes)
            {
                if (nodo.TipoNodo == tagNodeType.Folder)
                {
                    NodoByTipo(nodo.Nodes, type, ref nodi);
                }

                if (nodo.TipoNodo == type)
                {
                    nodi.Add(nodo);
                }
            }
        }
    }
}
