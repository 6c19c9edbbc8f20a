/*
 * Plain data holder for one tree node: its display name, image count, path and kind.
 */
namespace EsploraFoto
{
    class DirectoryInfoTree
    {
        public string Name { set; get; }
        public int ImagesCount { set; get; }
        public string Path { set; get; }
        public DirectoryInfoTreeTypes Tipo { set; get; }
    }
}
