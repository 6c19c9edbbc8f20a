namespace TorvoLin.Properties {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder.
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Res {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Res() {
        }
        
        /// <summary>
        ///   Restituisce la cache dell'istanza ResourceManager utilizzata da questa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorvoLin.Properties.Res", typeof(Res).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Esegue l'override della proprietà CurrentUICulture del thread corrente per tutte le
        ///   ricerche di risorse eseguite mediante questa classe di risorse fortemente tipizzata.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Cerca una risorsa di tipo System.Drawing.Bitmap che rappresenta un’immagine.
        /// </summary>
        internal static System.Drawing.Bitmap imgNotFound {
            get {
                object obj = ResourceManager.GetObject("imgNotFound", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Cerca una risorsa di tipo System.Drawing.Bitmap che rappresenta un’immagine.
        /// </summary>
        internal static System.Drawing.Bitmap ListBullets {
            get {
                object obj = ResourceManager.GetObject("ListBullets", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a column.
        /// </summary>
        internal static string strColumn {
            get {
                return ResourceManager.GetString("strColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a line.
        /// </summary>
        internal static string strLine {
            get {
                return ResourceManager.GetString("strLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edition.
        /// </summary>
        internal static string txtEditation {
            get {
                return ResourceManager.GetString("txtEditation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Editor.
        /// </summary>
        internal static string txtEditorName {
            get {
                return ResourceManager.GetString("txtEditorName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Enter a file name.
        /// </summary>
        internal static string txtEnterFileName {
            get {
                return ResourceManager.GetString("txtEnterFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Enter the address of a picture.
        /// </summary>
        internal static string txtEnterPicturePath {
            get {
                return ResourceManager.GetString("txtEnterPicturePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Failed to load file: &apos;{0}&apos;.
        /// </summary>
        internal static string txtLoadFailed {
            get {
                return ResourceManager.GetString("txtLoadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Failed to load hyperlink.
        /// </summary>
        internal static string txtLoadHyperlinkFailed {
            get {
                return ResourceManager.GetString("txtLoadHyperlinkFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Failed to load picture.
        /// </summary>
        internal static string txtLoadPictureFailed {
            get {
                return ResourceManager.GetString("txtLoadPictureFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The address is not a valid picture address.
        /// </summary>
        internal static string txtNotValidPictureAddress {
            get {
                return ResourceManager.GetString("txtNotValidPictureAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The address does not point to a valid picture type. Choose .jpg, .bmp,.gif,.ico,.tif or png.
        /// </summary>
        internal static string txtNotValidPictureType {
            get {
                return ResourceManager.GetString("txtNotValidPictureType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a The address is not a valid url.
        /// </summary>
        internal static string txtNotValidUrlAddress {
            get {
                return ResourceManager.GetString("txtNotValidUrlAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Failed to open file.
        /// </summary>
        internal static string txtOpenFileFailed {
            get {
                return ResourceManager.GetString("txtOpenFileFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Picture.
        /// </summary>
        internal static string txtPicture {
            get {
                return ResourceManager.GetString("txtPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Pictures.
        /// </summary>
        internal static string txtPictures {
            get {
                return ResourceManager.GetString("txtPictures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Failed to print.
        /// </summary>
        internal static string txtPrintFailed {
            get {
                return ResourceManager.GetString("txtPrintFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Properties.
        /// </summary>
        internal static string txtProperties {
            get {
                return ResourceManager.GetString("txtProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Supported Documents.
        /// </summary>
        internal static string txtSupportedDocuments {
            get {
                return ResourceManager.GetString("txtSupportedDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Table.
        /// </summary>
        internal static string txtTable {
            get {
                return ResourceManager.GetString("txtTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a This form allows you creating templates that will be used to quickly format new documents.&lt;LineBreak /&gt;&lt;LineBreak /&gt;
        ///
        ///Select the properties you want to include in the template by marking the checkboxes (at least one of them).
        ///Give it a name and the description (optional). All the parts of documents that are absent in your document will automatically be removed.&lt;LineBreak /&gt;&lt;LineBreak /&gt;
        ///Once the name of the template has been entered, the creation can begin.
        /// </summary>
        internal static string txtTemplatePrintDesc {
            get {
                return ResourceManager.GetString("txtTemplatePrintDesc", resourceCulture);
            }
        }
    }
}
