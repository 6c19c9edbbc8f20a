/*
 * Lists the kinds of tree node, and HeaderToImageConverter switches on each value to pick that
 * node's icon.
 */
namespace EsploraFoto
{
    public enum DirectoryInfoTreeTypes
    {
        Computer,
        Images,
        Desktop,
        CDRom,
        DiscoEsterno,
        Documenti,
        UserFolder,
        Folder,
        Raccolta,
        OneDrive,
        Video,
        Musica,
        Disco
    }
}
