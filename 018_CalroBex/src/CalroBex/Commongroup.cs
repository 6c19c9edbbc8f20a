using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Globalization;        
using System.Drawing.Design;
using System.Reflection;

namespace CalroBex  
{
    public  class Errore
    {
        public string Descrizione { get; set; }
        public int IdErrore { get; set; }
    }

    #region UITypeEditor

    public class FileNameImageEvent : EventArgs
    {
        public FileNameImageEvent(string FileName)
        {
            this.FileName = FileName;
        }
        public string FileName { get; set; }
        public string IDFile { get; set; }
    }

    public delegate void FileNameImageEditorDelegate(FileNameImageEvent e);

    public class FileNameImageEditor : UITypeEditor
    {
        static public event FileNameImageEditorDelegate FileNameImageEditorEvent;  

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
            {
                // The filter lists images and layout files as separate entries, and only the first
                // entry is active when the dialog opens.
                dlg.Filter = "File Immagine|*.jpg;*.jpeg;*.png;*.gif;*.tif;*.tiff|File Layout|*.xml";

                if (dlg.ShowDialog() == DialogResult.OK)
                {      
                    FileNameImageEvent FileCreation = new FileNameImageEvent(dlg.FileName);

                    // A null check is needed because no handler may be subscribed. The event is
                    // static, so every grid that uses this editor shares the same subscribers.
                    if (FileNameImageEditor.FileNameImageEditorEvent != null)
                        FileNameImageEditor.FileNameImageEditorEvent.Invoke(FileCreation);

                    // The selected file path is not returned; only the IDFile set by a handler is.
                    // With no handler, or one that leaves IDFile unset, the property becomes null
                    // even though OK was pressed.
                    return FileCreation.IDFile;
                }
                else
                    return base.EditValue(context, provider, value);
            }
        }
    }
    #endregion

    #region NODI DELL'ALBUM
    
    #region INodi Classes
    public class NodoValueGraficaInfo : CalroBex.Nodo
    {
        /// <summary>
        /// TipoNodo is set in the constructor so that a node built here matches the kind CreateNode
        /// returns for ValueGraficaInfo.
        /// </summary>
        public NodoValueGraficaInfo() { TipoNodo = tagNodeType.ValueGraficaInfo; }

        [Category("JalreTix.it")]
        [Description("Indica l'id 43 di tipo intero della classe")]
        public int IDGrafica43 { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica l'id 32 di tipo intero della classe")]
        public int IDGrafica32 { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica l'id unico di tipo intero della classe")]
        public int IDGraficaDontCare { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica il rapportp di tipo double della classe")]
        public double Rapporto { get; set; }
    }
    #endregion


    #region NODI Classes XML
    public class NodoValueGraficaInfoXml : CalroBex.NodoXml
    {
        #region PROPRIETA

        /// <summary>Indica l'id 43 di tipo intero della classe</summary>
        public int IDGrafica43 { get; set; }

        /// <summary>Indica l'id 32 di tipo intero della classe</summary>
        public int IDGrafica32 { get; set; }

        /// <summary>Indica l'id unico di tipo intero della classe</summary>
        public int IDGraficaDontCare { get; set; }

        /// <summary>Indica il rapportp di tipo double della classe</summary>
        public double Rapporto { get; set; }
        #endregion

        #region METODO
        /// <summary>Copia le proprieta da classe nodo a classe Xmlnodo</summary>
        /// <param name="nd">nodo da cui si va a convertire</param>
        public void ConvertForXML(NodoValueGraficaInfo nd)
        {
            // The base part is copied first, then the four graphics fields. Any new field must be
            // added here and in ConvertToNodo, or it will not survive the round trip.
            base.ConvertForXML(nd);
            IDGrafica43 = nd.IDGrafica43;
            IDGrafica32 = nd.IDGrafica32;
            IDGraficaDontCare = nd.IDGraficaDontCare;
            Rapporto = nd.Rapporto;
        }

        /// <summary>
        /// Copia le proprieta da classe Xmlnodo a classe nodo
        /// </summary>
        public void ConvertToNodo(NodoValueGraficaInfo nd)
        {
            base.ConvertToNodo(nd);
            nd.IDGrafica43 = IDGrafica43;
            nd.IDGrafica32 = IDGrafica32;
            nd.IDGraficaDontCare = IDGraficaDontCare;
            nd.Rapporto = Rapporto;
        }
        #endregion
    }
    #endregion

    public class Nodo : System.Windows.Forms.TreeNode, INodo<Nodo>
    {
        [Category("JalreTix.it")]
        [Description("Indica il nome del nodo")]
        public string NomeReale { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica il tipo del nodo")]
        public tagNodeType TipoNodo { get; set; }

        [Category("JalreTix.it")]
        [Description("Indica se il nodo sarà visibile")]
        public bool Visible { get; set; }

        [Category("Altro")]
        [Description("Indica l'id univoco del nodo")]
        public int IDNodo { get;private set; }

        /// <summary>
        /// Serve a settare le proprieta del nodo
        /// </summary>
        /// <param name="nome">nome della proprietà da pescare</param>
        /// <param name="value">valore da settare alla proprieta</param>
        public void setProprieta(String nome, object value)
        {
            //sto cercando il property info classe
            PropertyInfo myPropInfo = this.GetType().GetProperty(nome);

            //se l'ho trovata
            if (myPropInfo != null)
            {
                //setto il valore convertito, diversamente mi da problemi con i float, con le stringhe e bool
                myPropInfo.SetValue(this, typeConverter(value, myPropInfo.PropertyType), null);
            }

        }

        /// <summary>
        /// A null value makes ToString throw inside the try, so it is caught and also ends up
        /// returning null.
        /// </summary>
        private object typeConverter(object value, Type t)
        {
            try
            {
                if (t == typeof(bool))
                {
                    // Comparisons are made on the text, so "0" and "1" also cover the integers 0
                    // and 1. Any other value goes to Convert.ToBoolean, which accepts only "True"
                    // or "False" in any letter case.
                    if (value.ToString() == "0") return false;
                    else if (value.ToString() == "1") return true;
                    else return Convert.ToBoolean(value.ToString());
                }
                else if (t == typeof(float) || t == typeof(Double))
                {
                    //perchè ciùù ... per risolvere il fatto che pyinfo converte o il punto o il digit : che non ci interessa
                    return (float)Convert.ToDouble(value.ToString().Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator).Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                }
                else return Convert.ChangeType(value, t);
                //ma se non sono bool ne float rompono i ciufoli devono per forza seguire la procedura defaul: ChangeType!
            }
            catch (Exception e)
            {
                // The failure is only traced and not rethrown, so the caller of setProprieta gets
                // no error from the conversion itself.
                Trace.TraceWarning(String.Concat("sto convertendo: ", value, ". Type: ", t.ToString()));
                Trace.Write(e);
                Trace.Write(t);
            }
            // Reached only when conversion fails. SetValue then gets null, which clears a
            // reference property and throws for a value-type property such as int or bool.
            return (null);
        }

        /// <summary>Fabbrica i nodi in base al tipo nodo</summary>
        /// <param name="TypeNode">tipo</param>
        /// <returns>Restituisce il nodo fabbricato</returns>
        public static CalroBex.Nodo CreateNode(tagNodeType TypeNode)
        {
            switch (TypeNode)
            {
                case tagNodeType.Base:
                    return new CalroBex.Nodo();

                case tagNodeType.ValueInt:
                    return new CalroBex.NodoValueInt();

                case tagNodeType.ValueFloat:
                    return new CalroBex.NodoValueFloat();

                case tagNodeType.ValueString:
                    return new CalroBex.NodoValueString();

                case tagNodeType.ValueFormatoInfo:
                    return new CalroBex.NodoValueFormatoInfo();

                case tagNodeType.ValueCopertinaInfo:
                    return new CalroBex.NodoValueCopertinaInfo();

                case tagNodeType.ValuePaginaInfo:
                    return new CalroBex.NodoValuePaginaInfo();

                case tagNodeType.Synkable:
                    return new CalroBex.NodoValueSinkable();

                case tagNodeType.ValueGraficaInfo:
                    return new CalroBex.NodoValueGraficaInfo();

                // Unknown types fall back to a plain Nodo, so an unrecognised kind loads as a base
                // node and loses its type-specific properties.
                default:
                    return new CalroBex.Nodo();
            }
        }

        /// <summary>
        /// Setto l'id del nodo. 
        /// </summary>
        /// <param name="id">unico id del nodo</param>
        public void SetIDNodo(int id)
        {
            IDNodo = id;
        }

        /// <summary>Ritorna stringa di nome reale</summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // This returns NomeReale, so a node whose name was never set returns null.
            return NomeReale;
        }
    }
    #endregion

    /// <summary>
    /// Questa classe serve a binding usata nella conversione da XML a Classi 
    /// </summary>
    public class PuntatoreNodo
    {
        /// <summary>
        /// This links a rebuilt node to the IDNodo of its parent, so the tree can be reattached
        /// after all nodes have been read.
        /// </summary>
        public TreeNode _Nodo { get; set; }
        public int IDNodoPadre { get; set; }
    }
}
