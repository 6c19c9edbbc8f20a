/*
 * Plain record for one file: name, full path, numeric id, and width and height as doubles.
 */
namespace CommonData
{
    public class InfoFile
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
        public int IDFile { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
