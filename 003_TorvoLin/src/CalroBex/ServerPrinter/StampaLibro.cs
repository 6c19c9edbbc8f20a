/*
 * PagineLibro holds a book's cover page and body pages, and keeps an XamlPageAdd that is loaded
 * from an XML file and written back to that same file. One of the NucleoPageSerializeInit
 * overloads must run first: it stores the path and loads the file. NucleoPageSerializeAdd then
 * appends pages, and NucleoPageSerializeFinalize saves everything to the stored path. StreamLibro
 * simply pairs a cover stream with a body stream.
 */
using System.Collections.Generic;
using CalroBex.LibriElement;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Serialization;
using CalroBex.ServerPrinter;
using PyInfoData;
using System.IO;
using CommonData;
using System.Printing;

namespace CalroBex.ServerPrinter
{
    #region PagineLibro
    public class StreamLibro
    {
        public Stream CopertinaStream
        {
            get; set;
        }
        public Stream NucleoStream
        {
            get; set;
        }
    }

    public class PagineLibro
    {
        /// <summary>
        /// Set by either Init overload and read back by NucleoPageSerializeFinalize, so the save
        /// goes to the same file that was loaded; it stays empty until Init runs.
        /// </summary>
        private string filepath = "";

        public PageBase CopertinaPage
        {
            get; set;
        }

        public List<PageBase> NucleoPage
        {
            get; set;
        }

        public XamlPageAdd XamlPageAdd
        {
            get; set;
        }

        public bool IsWebEffect { get; set; }

        public string ListaPagineWebEffect { get; set; }

        public bool UsaOffsetXY { get; set; }

        public void NucleoPageSerializeInit(string PathFile, int startindex)
        {
            filepath = PathFile;
            this.XamlPageAdd = XamlPageAdd.Deserialize(PathFile);
            // This replaces any pages read from the file, so the saved file holds only the pages
            // added after this call, together with the new start index.
            this.XamlPageAdd.NucleoPageSerialize = new ListPageBase();
            this.XamlPageAdd.StartIndex = startindex;
        }

        /// <summary>
        /// This overload keeps the page list exactly as the file held it. If the file was missing
        /// or held no list, NucleoPageSerialize is null and a later Add throws.
        /// </summary>
        public void NucleoPageSerializeInit(string PathFile)
        {
            filepath = PathFile;
            this.XamlPageAdd = XamlPageAdd.Deserialize(PathFile);
        }

        public void NucleoPageSerializeAdd(PageBase page)
        {
            // NucleoPageSerialize must be non-null at this point, which only the two-argument Init
            // guarantees.
            this.XamlPageAdd.NucleoPageSerialize.Add(page);
        }

        public void NucleoPageSerializeFinalize()
        {
            // Serialize reports a failure in a message box and does not throw, so the caller
            // cannot tell whether the save worked.
            this.XamlPageAdd.Serialize(filepath);
        }
    }
    #endregion
}
