/*
 * Saves a start index and a list of pages to XML with XmlSerializer, and loads them back. The
 * XmlInclude attributes register the derived page types, so list items keep their concrete type
 * when written and read. Deserialize never returns null: an empty path, a missing file or a read
 * error all give a fresh instance with StartIndex 0 and a null list. Errors in both directions are
 * shown in a message box, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using CalroBex.LibriElement;
using System.Windows;

namespace CalroBex.ServerPrinter
{
    /// <summary>
    /// The same XmlInclude set sits on the list class and on XamlPageAdd, so both can serialize the
    /// derived page types when they are the root type.
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(PageBase))]
    [XmlInclude(typeof(Page))]
    [XmlInclude(typeof(Copertina))]
    [XmlInclude(typeof(FaceOff))]
    [XmlInclude(typeof(Pockets))]
    [XmlInclude(typeof(Pocket))]
    public class ListPageBase : List<PageBase>
    {

    }

    [Serializable()]
    [XmlInclude(typeof(PageBase))]
    [XmlInclude(typeof(Page))]
    [XmlInclude(typeof(Copertina))]
    [XmlInclude(typeof(FaceOff))]
    [XmlInclude(typeof(Pockets))]
    [XmlInclude(typeof(Pocket))]
    public class XamlPageAdd
    {

        #region StartIndex
        [XmlElement]
        public int StartIndex { get; set; }
        #endregion

        #region NucleoPageSerialize
        [XmlElement]
        public ListPageBase NucleoPageSerialize { get; set; }
        #endregion;

        #region serializzazione

        static public XamlPageAdd Deserialize(string FilePath)
        {
            XamlPageAdd _temp = null;

            // A null path also passes this check, but File.Exists returns false for null, so it
            // falls through to a fresh instance.
            if (FilePath != "")
            {
                if (File.Exists(FilePath))
                {
                    try
                    {
                        var serpcui = new XmlSerializer(typeof(XamlPageAdd));
                        using (StreamReader sr = new StreamReader(FilePath))
                        {
                            _temp = (XamlPageAdd)serpcui.Deserialize(sr);
                            sr.Close();
                            sr.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a failure _temp is still null, so the check below returns a new
                        // empty instance instead of the exception.
                        MessageBox.Show(ex.Message);
                    }
                }
            }

            if (_temp == null)
            {
                _temp = new XamlPageAdd();
            }
            return _temp;
        }

        public void Serialize(string FilePath)
        {
            try
            {
                var serpcui = new XmlSerializer(typeof(XamlPageAdd));
                // StreamWriter creates the file or overwrites an existing one, so each save
                // replaces the file's previous contents.
                using (StreamWriter wr = new StreamWriter(FilePath))
                {
                    serpcui.Serialize(wr, this);
                    wr.Close();
                    wr.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so callers never learn that the write failed.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
