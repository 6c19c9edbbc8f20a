/*
 * Lists saved work areas found in a folder, pairing each XML file with a PNG preview of the same
 * name; only files that have a preview are listed.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

using ShaderEffectLibrary;
using System.Windows;
using CalroBex;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.IO;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// contenitore di oggetti MioDesign
    /// </summary>
    public class MioDesignVM : INotifyPropertyChanged
    {
        ObservableCollection<MioDesign> sourceMioDesign= new ObservableCollection<MioDesign>();

        public MioDesignVM() { }

        public void LoadFromPathMioDesign(String Path)
        {
            // Clears first so a reload of the same folder does not duplicate entries.
            sourceMioDesign.Clear();

            foreach (var item in Directory.GetFiles(Path, "*.xml"))
            {
                if (File.Exists(item.ToLower().Replace(".xml",".png")))
                {
                    SourceMioDesign.Add(new MioDesign
                    {
                        PathPNG = item.ToLower().Replace(".xml", ".png"),
                        PathXML = item
                    });
                }
            }
        }

        public ObservableCollection<MioDesign> SourceMioDesign
        {
            get { return sourceMioDesign; }
        }
   
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChangedEvent(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// rappresenta un design creato come mio design (mio design == area di lavoro salvata su file)
    /// </summary>
    public class MioDesign
    {
        public String PathXML { get; set; }
        public String PathPNG { get; set; }

        /// <summary>
        /// Replace is case-sensitive, so Uno.xml gives Uno while Uno.XML keeps its extension as
        /// Uno.XML.
        /// </summary>
        public String Titolo { get {
            return new FileInfo(PathXML).Name.Replace(".xml", "");
        } }
    }
}
