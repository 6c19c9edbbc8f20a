/*
 * Builds small price lists as XML strings for NodoManager.LoadFromXML. Each helper returns one
 * element's text, and Document wraps the pieces in a "Root" folder inside <listino>. Every node is
 * made by Named: an element carrying Type, Visible and Name attributes, then its property
 * elements, then its child nodes. The typed helpers (Str, Int, Flt, File, Formato, Copertina,
 * Pagine) each set a node type and fill in that type's property elements. Decimal numbers are
 * written with the invariant culture, so they always use a dot.
 */
using System.Globalization;
using System.Linq;

namespace CommonData.Tests
{
    /// <summary>
    /// Builds small price lists in the format NodoManager.LoadFromXML reads: an element with
    /// Type/Visible/Name attributes is a node, an element without attributes is a property of the
    /// node around it ("Value" is Valore, "Formato", "Prezzo"... the format's fields).
    /// </summary>
    internal static class PriceLists
    {
        public static string Document(params string[] rootChildren)
        {
            // Every test list therefore has one outer Folder node named Root.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<listino>\n" + Folder("Root", rootChildren) + "\n</listino>";
        }

        public static string Node(string name, string type, string properties, params string[] children)
        {
            // The element name doubles as the Name attribute.
            return Named(name, name, type, properties, children);
        }

        /// <summary>A node whose real name (Name attribute) differs from its element name.</summary>
        public static string Named(string name, string nomeReale, string type, string properties, params string[] children)
        {
            // Each element stands on its own line, as in the sample price list.
            return "<" + name + " Type=\"" + type + "\" Visible=\"true\" Name=\"" + nomeReale + "\">\n"
                + properties.Replace("><", ">\n<") + "\n" + string.Concat(children) + "</" + name + ">\n";
        }

        /// <summary>
        /// A folder has no properties, only child nodes.
        /// </summary>
        public static string Folder(string name, params string[] children) { return Node(name, "Folder", "", children); }

        /// <summary>
        /// Values are written into the XML as given, so they must not contain markup characters
        /// such as &lt; or &amp;.
        /// </summary>
        public static string Str(string name, string value, params string[] children) { return Node(name, "ValueString", "<Value>" + value + "</Value>", children); }

        public static string Int(string name, int value, params string[] children) { return Node(name, "ValueInt", "<Value>" + value + "</Value>", children); }

        public static string Flt(string name, double value, params string[] children)
        {
            // Invariant formatting keeps 0.5 as "0.5" rather than "0,5" under cultures that use a
            // comma.
            return Node(name, "ValueFloat", "<Value>" + value.ToString(CultureInfo.InvariantCulture) + "</Value>", children);
        }

        public static string File(string name, string fileName, int fileType)
        {
            // A Synkable node names a file and its file type; it has no children.
            return Node(name, "Synkable", "<FileType>" + fileType + "</FileType><FileName>" + fileName + "</FileName>");
        }

        /// <summary>A product: Fotografico 0 gadget, 1 photo, 2 book.</summary>
        public static string Formato(string name, int id, int fotografico, double prezzo, params string[] children)
        {
            // Formato("Semplice", 101, 2, 0.5) yields Nome Semplice, Formato 101, DescBreve "Breve
            // Semplice", DescEstesa "Estesa Semplice", Fotografico 2 and Prezzo 0.5.
            string props = "<Nome>" + name + "</Nome><Formato>" + id + "</Formato><DescBreve>Breve " + name + "</DescBreve>"
                + "<DescEstesa>Estesa " + name + "</DescEstesa><Fotografico>" + fotografico + "</Fotografico>"
                + "<Prezzo>" + prezzo.ToString(CultureInfo.InvariantCulture) + "</Prezzo>";
            // Child nodes, such as the Tags and Has... values, are nested inside the product after
            // its properties.
            return Node(name, "ValueFormatoInfo", props, children);
        }

        public static string Copertina(double supW, double supH, double setPageW, double setPageH, double x, double y, int dpi)
        {
            // The properties are joined with nothing between them; Named then splits them onto
            // separate lines at each "><".
            string props = string.Join("", new[] {
                "<CopSupW>" + Num(supW) + "</CopSupW>", "<CopSupH>" + Num(supH) + "</CopSupH>",
                "<CopSetPageW>" + Num(setPageW) + "</CopSetPageW>", "<CopSetPageH>" + Num(setPageH) + "</CopSetPageH>",
                "<CopX>" + Num(x) + "</CopX>", "<CopY>" + Num(y) + "</CopY>", "<DPI>" + dpi + "</DPI>" });
            return Node("Copertina", "ValueCopertinaInfo", props);
        }

        public static string Pagine(string name, int from, int to, bool optional, double foglioSupW, double foglioSupH)
        {
            // The optional flag is written as 1 or 0.
            string props = "<Opz>" + (optional ? 1 : 0) + "</Opz><PagIniz>" + from + "</PagIniz><PagFin>" + to + "</PagFin>"
                + "<FoglioSupW>" + Num(foglioSupW) + "</FoglioSupW><FoglioSupH>" + Num(foglioSupH) + "</FoglioSupH>";
            return Node(name, "ValuePaginaInfo", props);
        }

        /// <summary>
        /// This is shared by every decimal field, so all sizes and positions are written with a
        /// dot.
        /// </summary>
        private static string Num(double d) { return d.ToString(CultureInfo.InvariantCulture); }
    }
}
