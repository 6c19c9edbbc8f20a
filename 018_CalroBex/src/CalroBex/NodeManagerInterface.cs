/*
 * Contracts for a loader that reads nodes from an XML file path, and for a node with a kind, a
 * visibility flag and a read-only ID.
 */
namespace CalroBex
{
    public interface INodoManager<T>
    {
        bool LoadFromXML(string filePath, string[] escludiNodo);
    }

    public interface INodo<T>
    {
        tagNodeType TipoNodo { get; set; }
        bool Visible { get; set; }
        int IDNodo { get; }
        
    }
}
