/*
 * Loads a theme list from one XML file, keeps it bindable and writes it back. On load, file names
 * stored in the XML become full paths under a folder named after each theme, next to the XML file.
 * On save they are cut back to bare file names for writing and restored afterwards, so callers
 * always see full paths. A missing file gives an empty list.
 */
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

namespace TorvoLin.Manager
{
    public class ThemesManager: ThemeViewModel
    {
        public string FilePath { get; set; }
        public Themes Temi { get { return temi; } }
        Themes temi = new Themes();
        /// <summary>
        /// Starts as an empty theme rather than null.
        /// </summary>
        private Theme _SelectedTema = new Theme();
        private string _SelectedImageTema;
        public Theme SelectedTema
        {
            get { return _SelectedTema; }
            set { _SelectedTema = value; RaisePropertyChangedEvent("SelectedTema"); }
        }
        public string SelectedImageTema
        {
            get { return _SelectedImageTema; }
            set { _SelectedImageTema = value; RaisePropertyChangedEvent("SelectedImageTema"); }
        }

        public ThemesManager(string FilePath)
        {
            this.FilePath = FilePath;
            temi = InitListaTemi(this.FilePath);
        }

        public void LoadTheme() {
            // This replaces the collection and raises a change notification for Temi, so
            // bindings pick up the new instance.
            temi = InitListaTemi(FilePath);
            RaisePropertyChangedEvent("Temi");
        }

        public void Save()
        {
            SerializeTemi(FilePath, Temi);
        }
            

        /// <summary>
        /// A missing file yields an empty collection; malformed XML still throws from the
        /// serializer.
        /// </summary>
        private static Themes InitListaTemi(string FilePath)
        {
            Themes themes = DeserializeTemi(FilePath);
            if (themes == null)
                themes = new Themes();
            return themes;
        }

        private static Themes DeserializeTemi(string FilePath)
        {
            Themes ts = null;

            if (!File.Exists(FilePath))
                return null;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Themes));
            using (StreamReader sr = new StreamReader(FilePath))
            {
                ts = (Themes)xmlSerializer.Deserialize(sr);
                sr.Close();
                sr.Dispose();
            }
			
            // Example: for "D:\T\temi.xml", theme "Mare" and background "b1.jpg", the background
            // becomes "D:\T\Mare\BackGround\b1.jpg". Example and Layout files use the Example and
            // Layout folders, and null names stay null.
            string path = Path.GetDirectoryName(FilePath);
            foreach (Theme t in ts)
            {
                string newPath=Path.Combine(path, t.Name);
                t.PathImage = Path.Combine(newPath, t.PathImage);
                foreach (PageTheme p in t.ListaPagine)
                {
                    string bkPath = Path.Combine(newPath, "BackGround");
                    string exPath = Path.Combine(newPath, "Example");
                    string layPath = Path.Combine(newPath, "Layout");
                    p.Background = p.Background == null ? null : Path.Combine(bkPath, p.Background);
                    p.Example = p.Example == null ? null : Path.Combine(exPath, p.Example);
                    // Keeps the bare layout name before Layout is turned into a path.
                    p.LayoutName = p.Layout;
                    p.Layout = p.Layout == null ? null : Path.Combine(layPath, p.Layout);
                }

            }
                return ts;
        }

        /// <summary>
        /// This strips the paths from the live objects before writing. After writing, the in-memory
        /// themes get their absolute paths back.
        /// </summary>
        private static void SerializeTemi(string filePath, Themes temi)
        {
            // Values are recorded in a fixed order: each theme's image, then each page's
            // background, example and layout. The restore loop must walk the collection in the
            // same order.
            List<string> saved = new List<string>();
            foreach (Theme t in temi)
            {
                saved.Add(t.PathImage);
                t.PathImage = Path.GetFileName(t.PathImage);
                foreach (PageTheme p in t.ListaPagine)
                {
                    saved.Add(p.Background);
                    saved.Add(p.Example);
                    saved.Add(p.Layout);
                    // GetFileName leaves null as null, so pages without a file get no element in
                    // the XML.
                    p.Background = Path.GetFileName(p.Background);
                    p.Example = Path.GetFileName(p.Example);
                    p.Layout = Path.GetFileName(p.Layout);
                }
            }

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Themes));
            using (StreamWriter sw = new StreamWriter(filePath))
            {
                xmlSerializer.Serialize(sw, temi);
                sw.Close();
                sw.Dispose();
            }

            // If writing throws, this loop is not reached and the objects keep bare file names.
            int i = 0;
            foreach (Theme t in temi)
            {
                t.PathImage = saved[i++];
                foreach (PageTheme p in t.ListaPagine)
                {
                    p.Background = saved[i++];
                    p.Example = saved[i++];
                    p.Layout = saved[i++];
                }
            }


        }

    }

  
}
