/*
 * Tree node that names a file and its type code and exposes both through ISyncFile, with a plain
 * class copying both values to and from XML.
 */
namespace CalroBex
{
    using CommonData;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing.Design;

    public class NodoValueSinkable : CalroBex.Nodo, ISyncFile
    {
        public NodoValueSinkable()
            : base()
        {
            this.TipoNodo = tagNodeType.Synkable;
        }

        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il FileType del NodoValueSinkable")]
        public int FileType { get; set; }

        /// <summary>
        /// In a property grid, this value is edited with FileNameImageEditor.
        /// </summary>
        [CategoryAttribute("JalreTix.it"), DescriptionAttribute("Indica il FileName del NodoValueSinkable")]
        [Editor(typeof(FileNameImageEditor), typeof(UITypeEditor))]
        public string FileName { get; set; }

        /// <summary>
        /// Explicit interface view: the int is cast to SyncFileType with no range check, so an
        /// unlisted code passes through as an undefined enum value.
        /// </summary>
        SyncFileType ISyncFile.FileType { get { return (SyncFileType)FileType; } }
    }

    public class NodoValueSinkableXml : NodoXml
    {
        public int FileType { get; set; }

        public string FileName { get; set; }

        public void ConvertForXML(NodoValueSinkable nd)
        {
            base.ConvertForXML(nd);
            this.FileType = nd.FileType;
            this.FileName = nd.FileName;
        }

        public void ConvertToNodo(NodoValueSinkable nd)
        {
            base.ConvertToNodo(nd);
            nd.FileType = this.FileType;
            nd.FileName = this.FileName;
        }
    }
}
