/*
 * Saves lists of photos as XML files and loads them back. The SerializeFoto overloads turn
 * view-model or print photos into objSerialize records, and DeserializeFoto, GetFoto and
 * VerificaFileMancanti read those records again. On load, a photo whose saved path no longer
 * exists is searched for next to the XML file and then in
 * CommonData.HaltoPath.HaltoFotoScioltePath; photos still not found are collected and reported to
 * the user. The desk variants use PhotoPrintDesks with objSerializeex records, and the first
 * record also carries a graphic ID, a path, a colour brush and a file list. Static fields hold the
 * last file list, the missing paths, the path and the view model, and each load overwrites them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using FolderBrowser;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Interop;
using TorvoLin.ViewModel;

namespace TorvoLin.Manager
{
    public class FotosManager
    {
        /// <summary>
        /// Set by DeserializeFoto; this is the view model that loaded photos are appended to.
        /// </summary>
        static FotosVM fotosvm;
        static BackgroundWorker workerObject = new BackgroundWorker();
        private static ProgressBar dispMain;
        /// <summary>
        /// Shared list that SerializeFoto(string, List) fills and that each load overwrites. The
        /// other SerializeFoto overloads declare a local variable of the same name, which shadows
        /// this field.
        /// </summary>
        static List<objSerialize> files = new List<objSerialize>();
        /// <summary>
        /// Paths not found during the last check or load; VerificaFileMancanti and DeserializeFoto
        /// clear it at their start.
        /// </summary>
        static List<string> FileMancanti = new List<string>();
        /// <summary>
        /// Path of the XML file last passed to a load. Its directory is the first place searched
        /// for photos that have moved.
        /// </summary>
        static string FilePath = "";

        /// <summary>
        /// Writes a plain List&lt;objSerialize&gt;. Each photo's angle, truncated to int, goes into
        /// the IndexPhoto slot, Used is fixed at 0 and Categoria is empty.
        /// </summary>
        public static void SerializeFoto(string filePath, ObservableCollection<PhotoPrint> Foto)
        {
            List<objSerialize> files = new List<objSerialize>();
          
                foreach (var foto in Foto)
                { 
                        files.Add(new objSerialize(foto.FullPath, foto.ShowPath, 0, (int)foto.Angle, foto.IsMultifoto, foto.WidthPXReali, foto.HeightPXReali, foto.KeyFile, ""));
                }
            
            SerializeFoto(filePath, files);

        }

        /// <summary>
        /// Writes a PhotoPrintDesks list. The calendar graphic and the extra file list are attached
        /// only to the first entry, so when Foto is empty only an empty list is saved. The angle
        /// goes into IndexPhoto, which DeserializeFotoDesk reads back as Angle.
        /// </summary>
        public static void SerializeFotoDesk(string filePath, ObservableCollection<PhotoPrint> Foto,object[] gfCalendar, List<CalroBex.StoreElement.H5FileInfo> files)
        {
      
            PhotoPrintDesks desks = new PhotoPrintDesks();

            foreach (var foto in Foto)
            {
                desks.Add(new objSerializeex(foto.FullPath, foto.ShowPath, 0, (int)foto.Angle, foto.IsMultifoto, foto.WidthPXReali, foto.HeightPXReali, foto.KeyFile));
            }

            // gfCalendar is read by position: [0] is an ID convertible to int, [1] is a path and
            // [2] is a brush. When it is not null it must have at least three elements.
            if (gfCalendar != null && desks.Count > 0)
            {
                if (gfCalendar[0] != null)
                {
                    desks[0].IDGrafica= Convert.ToInt32(gfCalendar[0]);
                }

                if (gfCalendar[1] != null)
                {
                    desks[0].PathGrafica = gfCalendar[1].ToString();

                }

                // An ImageBrush in slot 2 is skipped and leaves GraficaColore unset. Any other
                // value is cast to Brush, so a non-brush object there throws.
                if (!(gfCalendar[2] is ImageBrush))
                {
                    desks[0].GraficaColore = (Brush)gfCalendar[2];
                }
              

            }

            if (desks.Count > 0)
            {
                desks[0].Files = files;
            }
            XmlSerializer ser = new XmlSerializer(typeof(PhotoPrintDesks));
            // StreamWriter(path) replaces any existing file at filePath.
            using (var sw = new StreamWriter(filePath))
            {
                ser.Serialize(sw, desks);
                sw.Close();
                sw.Dispose();
            }
        }
   
        /// <summary>
        /// Besides building the records, counts how often each photo's path appears in the pages'
        /// XML and records which pages use it. Each xmlcount entry is read as [0] page index, [1]
        /// page XML text and [2] page title.
        /// </summary>
        public static void SerializeFoto(string FilePath, FotosVM fotosvm,List<string[]> xmlcount = null)
        {
     
            List<objSerialize> files = new List<objSerialize>();
            int IndexPhoto = 0;
            foreach (PhotoBrowser foto in fotosvm.Fotos)
            {
                IndexPhoto++;
                // A photo without an index gets its 1-based position in fotosvm.Fotos; an index it
                // already has is kept.
                if (foto.IndexPhoto == 0)
                {
                    foto.IndexPhoto = IndexPhoto;
                }
                if (xmlcount != null)
                {
                    // The search keys are the attribute prefix plus the path with no closing
                    // quote. A path that is a prefix of a longer path therefore also matches
                    // inside that longer one.
                    string sFilepathImgBkg = "PathSource=\"" + foto.FullPath;
                    string sFilepathGraf = "PathGrafica=\"" + foto.FullPath;
                    // uso accumulates over all pages for this photo, so after the loop Used holds
                    // the total count. usoPagina takes a snapshot so the code can tell whether the
                    // current page added any hits.
                    int uso = 0;
                    foto.ListaPagineOnSave.Clear();
                    foreach (string[] datiPagina in xmlcount)
                    {
                        int usoPagina = uso;
                        int posImgBkg = 0;
                        // Finds every occurrence: each hit restarts IndexOf one character later
                        // and adds one to uso, and -1 ends the loop. An empty page text breaks out
                        // at once.
                        while (posImgBkg >= 0)
                        {
                            if (!string.IsNullOrEmpty(datiPagina[1]) && !string.IsNullOrEmpty(sFilepathImgBkg))
                            {
                                posImgBkg = datiPagina[1].IndexOf(sFilepathImgBkg, posImgBkg + 1);
                                if (posImgBkg >= 0)
                                    ++uso;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // Same scan for the graphic attribute, so one page can count a photo both
                        // as a background and as a graphic.
                        int posGrafica = 0;
                        while (posGrafica >= 0)
                        {
                            if (!string.IsNullOrEmpty(datiPagina[1]) && !string.IsNullOrEmpty(sFilepathGraf))
                            {
                                posGrafica = datiPagina[1].IndexOf(sFilepathGraf, posGrafica + 1);
                                if (posGrafica >= 0)
                                    ++uso;
                            }
                            else
                            {
                                break;
                            }
                        }
                        foto.Used = uso;
                        // Example: uso was 2 before this page and is 5 after it, so this page is
                        // added with its title and its index.
                        if (uso > usoPagina)
                        {
                            foto.ListaPagineOnSave.Add(new PageContainer()
                            {
                                Titolo = datiPagina[2],
                                Index = Convert.ToInt32(datiPagina[0])
                            });
                        }
                    }
                }

                // TipoOrderBy is fotosvm.ActualOrder on the first record and is copied from the
                // first record on every later one, so all records carry the same order.
                // DeserializeFoto restores the order from the first record. Used keeps its
                // previous value when xmlcount is null.
                files.Add(new objSerialize(foto.FullPath, foto.ShowPath, foto.Used,foto.IndexPhoto, foto.IsMultiFoto, foto.PxWidth, foto.PxHeight, foto.KeyFile, foto.Categoria) { ListaPagineOnSave = foto.ListaPagineOnSave.ToList(), TipoOrderBy = (IndexPhoto==1)?(int)fotosvm.ActualOrder: files[0].TipoOrderBy });
            }
            SerializeFoto(FilePath, files);

        }

        /// <summary>
        /// Copies ls into the shared static list and writes it as XML, replacing the file. The
        /// plain SerializeFoto overloads all end here.
        /// </summary>
        public static void SerializeFoto(string FilePath, List<objSerialize> ls)
        {
       
            files.Clear();
            foreach (objSerialize foto in ls)
            {
                files.Add(foto);
            }

            XmlSerializer ser = new XmlSerializer(typeof(List<objSerialize>));
                using (var sw = new StreamWriter(FilePath))
                {
                    ser.Serialize(sw, files);
                    sw.Close();
                    sw.Dispose();
                }
            
        }

        /// <summary>
        /// Reads a saved list without building photos and reports used entries that cannot be
        /// found. It returns false with OK when the file does not exist. Otherwise it returns true
        /// only if something is missing, and resultdialog then holds the dialog's answer.
        /// </summary>
        public static bool VerificaFileMancanti(string filePath, out MessageBoxResult resultdialog)
        {
            resultdialog = MessageBoxResult.OK;

            FilePath = filePath;
            if (!File.Exists(FilePath))
            {
                return false;
            }

            Mouse.OverrideCursor = Cursors.Wait;



            XmlSerializer ser = new XmlSerializer(typeof(List<objSerialize>));
            try
            {
                using (var sw = new StreamReader(FilePath))
                {
                    // Unreadable or malformed XML is treated as an empty list, so the check then
                    // finds nothing missing.
                    files = (List<objSerialize>)ser.Deserialize(sw);
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch
            {
                files = new List<objSerialize>();
            }


            FileMancanti.Clear();
            foreach (var foto in files)
            {
              
                // Only photos in use are checked; unused photos can be absent without being
                // reported.
                if (foto.Used > 0)
                {
                    if (!File.Exists(foto.FullPath))
                    {
                        // Search order: the saved path, then the file name in the XML file's
                        // directory, then the file name in HaltoFotoScioltePath. Only the original
                        // saved path is reported.
                        string filemodif = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, System.IO.Path.GetFileName(foto.FullPath));


                        if (!File.Exists(filemodif))
                        {
                            filemodif = System.IO.Path.Combine(CommonData.HaltoPath.HaltoFotoScioltePath, System.IO.Path.GetFileName(filemodif));
                            if (!File.Exists(filemodif))
                            {
                                FileMancanti.Add(foto.FullPath);
                            }
                        }
                    }
                }
            }

            if (FileMancanti.Count > 0)
            {
                string msgmanc = "";
                foreach (var fileMancante in FileMancanti)
                {
                    // Each missing path ends with a semicolon and a line break.
                    msgmanc += fileMancante + ";" + Environment.NewLine;
                }
                Mouse.OverrideCursor = null;
                resultdialog = wfilemancanti.openDialog(msgmanc);
            }



            return FileMancanti.Count > 0;
        }

         

        public static List<string[]> GetFoto(string filePath,bool SoloUsate)
        {
            List<string[]> fileout = new List<string[]>();
       
            if (!File.Exists(filePath))
            {
                return fileout;
            }

            Mouse.OverrideCursor = Cursors.Wait;



         
            XmlSerializer ser = new XmlSerializer(typeof(List<objSerialize>));
            try
            {
                using (var sw = new StreamReader(filePath))
                {
                    files = (List<objSerialize>)ser.Deserialize(sw);
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch
            {
                files = new List<objSerialize>();
            }

            foreach (var foto in files)
            {
                if (SoloUsate)
                {
                    if (foto.Used > 0)
                    {
                        if (foto.ShowPath.Contains("pack://"))
                        {
                            foto.ShowPath = foto.FullPath;
                        }
                        fileout.Add(new string[] { foto.FullPath, foto.ShowPath });
                    }
                }
                else
                {
                    if (foto.ShowPath.Contains("pack://"))
                    {
                        foto.ShowPath = foto.FullPath;
                    }
                    fileout.Add(new string[] { foto.FullPath, foto.ShowPath });
                }
            }
      
            return fileout;
        }

        /// <summary>
        /// Unlike the overload above, this one does not catch deserialization errors, so they reach
        /// the caller. It works on a local list, which leaves the shared static list untouched.
        /// </summary>
        public static List<objSerialize> GetFoto(string filePath)
        {
            List<objSerialize> fileout = new List<objSerialize>();

            if (!File.Exists(filePath))
            {
                return fileout;
            }

            Mouse.OverrideCursor = Cursors.Wait;



            XmlSerializer ser = new XmlSerializer(typeof(List<objSerialize>));
         
                using (var sw = new StreamReader(filePath))
                {
                    fileout = (List<objSerialize>)ser.Deserialize(sw);
                    sw.Close();
                    sw.Dispose();
                }
            

            foreach (var foto in fileout)
            {
                if (foto.ShowPath.Contains("pack://"))
                {
                    foto.ShowPath = foto.FullPath;
                }
            }
            Mouse.OverrideCursor = null;
            return fileout;
        }

        /// <summary>
        /// Loads into Fotosvm with no progress bar, loads each photo's image and keeps the saved
        /// use counts.
        /// </summary>
        public static bool DeserializeFoto(string filePath, FotosVM Fotosvm)
        {
           return DeserializeFoto(filePath, Fotosvm,null);
        }

        /// <summary>
        /// Rebuilds PhotoBrowser items from a saved list, moving paths that no longer resolve and
        /// reading an EXIF date for each photo, then appends them to Fotosvm.Fotos. It returns
        /// false when the file does not exist, and otherwise true only if some photo was not found;
        /// missing photos are listed in a message box. If Fotosvm is null, photos are built but not
        /// kept.
        /// </summary>
        public static bool DeserializeFoto(string filePath, FotosVM Fotosvm,pyProgressBar pb,bool LoadFoto=true,bool ResetUsed=false)
        {

            // Stored in the static field so that the rest of this method works on the same view
            // model.
            fotosvm = Fotosvm;

            FilePath = filePath;
            if (!File.Exists(FilePath))
            {
                return false;
            }

            Mouse.OverrideCursor = Cursors.Wait;



                XmlSerializer ser = new XmlSerializer(typeof(List<objSerialize>));
                try
                {
                    using (var sw = new StreamReader(FilePath))
                    {
                        files = (List<objSerialize>)ser.Deserialize(sw);
                        sw.Close();
                        sw.Dispose();
                    }
                }
                catch
                {
                    files = new List<objSerialize>();
                }
                

                FileMancanti.Clear();
                int IndexPhoto = 0;
                if (pb != null)
                {
                    // Maximum is the record count, while PerformStep runs only for photos that are
                    // actually added.
                    pb.Maximum = files.Count;
                }
                foreach (var foto in files)
                {
                    IndexPhoto++;
                    if (foto.IndexPhoto == 0)
                    {
                        foto.IndexPhoto = IndexPhoto;
                    }
                    // The first record carries the sort order saved by SerializeFoto.
                    if (IndexPhoto == 1 && fotosvm != null)
                    {
                        fotosvm.ActualOrder = (FotosVM.OrderBy)foto.TipoOrderBy;
                    }
                    string catego = foto.Categoria;
                    string key = foto.KeyFile;
                    string fullpath = foto.FullPath;
                    string showpath = foto.ShowPath;
                    if (showpath.Contains("pack://"))
                    {
                        showpath = fullpath;
                    }
                    bool ismulti = foto.IsMultifoto;
                    int used = foto.Used;
                    // ResetUsed zeroes the use count on the loaded photos only; the records in
                    // files keep their counts.
                    if (ResetUsed)
                    {
                        used = 0;
                    }
                    double widthpx = foto.PxWidth;
                    double heightpx = foto.PxHeight;
                    int index = foto.IndexPhoto;
                    
                    // Relocation runs only for a non-empty path that no longer exists; paths that
                    // still exist are used as saved.
                    if (!File.Exists(fullpath) && fullpath!="")
                    {

                        bool showuguale = fullpath == showpath;
                        
                        // Splits the directory on backslashes. The last part is the photo's own
                        // folder name, which is reused under the XML file's directory.
                        string[] nomecartella = System.IO.Path.GetDirectoryName(fullpath).Split('\\');

                        // Rotated copies are looked for under Service\FotoRuotate\<folder> beside
                        // the XML file. Example: C:\Old\Service\FotoRuotate\A\x.jpg loaded from
                        // D:\Prj\list.xml is tried as D:\Prj\Service\FotoRuotate\A\x.jpg, and
                        // otherwise as D:\Prj\x.jpg.
                        if (nomecartella.Contains("Service") && nomecartella.Contains("FotoRuotate"))
                        {
                            if (File.Exists(System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName + @"\Service\FotoRuotate", nomecartella[nomecartella.Length-1], System.IO.Path.GetFileName(fullpath))))
                            {
                                fullpath = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName + @"\Service\FotoRuotate", nomecartella[nomecartella.Length - 1], System.IO.Path.GetFileName(fullpath));
                            }
                            else
                            {
                                fullpath = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, System.IO.Path.GetFileName(fullpath));
                            }
                        }
                        else
                        {
                            // Other photos are tried in <XML dir>\<folder>\name, then in <XML
                            // dir>\name. The second path is taken without a check; the existence
                            // test further down covers it.
                            if (File.Exists(System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, nomecartella[nomecartella.Length - 1], System.IO.Path.GetFileName(fullpath))))
                            {
                                fullpath = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, nomecartella[nomecartella.Length - 1], System.IO.Path.GetFileName(fullpath));
                            }
                            else
                            {
                                fullpath = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, System.IO.Path.GetFileName(fullpath));
                            }
                        }


                        // A show path that equalled the full path follows the new full path.
                        // Otherwise a multi-photo looks for its thumbnail directly in the XML
                        // directory, and a single photo looks in that directory's Thumb subfolder.
                        if (showuguale)
                        {
                            showpath = fullpath;
                        }
                        else
                        {
                            if (foto.IsMultifoto)
                            {
                                showpath = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, System.IO.Path.GetFileName(showpath));
                            }
                            else
                            {
                                showpath = System.IO.Path.Combine(System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, "Thumb"), System.IO.Path.GetFileName(showpath));
                            }
                        }



                        // Last fallback is HaltoFotoScioltePath, with the same show-path rules. If
                        // the file is still absent, the path is recorded as missing and the photo
                        // is skipped.
                        if (!File.Exists(fullpath))
                        {
                           
                            fullpath = System.IO.Path.Combine(CommonData.HaltoPath.HaltoFotoScioltePath, System.IO.Path.GetFileName(fullpath));

                            if (showuguale)
                            {
                                showpath = fullpath;
                            }
                            else
                            {
                                if (foto.IsMultifoto)
                                {
                                    // Here the multi-photo show path takes the full path's file
                                    // name rather than the show path's.
                                    showpath = System.IO.Path.Combine(CommonData.HaltoPath.HaltoFotoScioltePath, System.IO.Path.GetFileName(fullpath));
                                }
                                else
                                {
                                    showpath = System.IO.Path.Combine(System.IO.Path.Combine(CommonData.HaltoPath.HaltoFotoScioltePath, "Thumb"), System.IO.Path.GetFileName(showpath));
                                }
                            }
                            if (!File.Exists(fullpath))
                            { 
                                FileMancanti.Add(fullpath);
                                continue;
                            }
                        }
                       
                    }
                    
               
                    if (showpath.Contains("pack://"))
                    {
                        showpath = fullpath;
                    }
                    PhotoBrowser ph = new PhotoBrowser() { IsMultiFoto = ismulti, Thumbs = false, FullPath = fullpath, ShowPath = showpath, Used = used, PxWidth = widthpx, PxHeight = heightpx, Categoria = catego, KeyFile = key };
                  
                    // A show path with the .tmb extension marks the photo as a multi-photo even if
                    // the record says it is not one.
                    if (!ph.IsMultiFoto)
                    {
                        ph.IsMultiFoto = new FileInfo(showpath).Extension.ToLower() == ".tmb";
                    }

                    if (ph.IsMultiFoto)
                    {
                        // A missing multi-photo thumbnail falls back to the full path with its
                        // extension changed to .tmb.
                        if (!File.Exists(ph.ShowPath))
                        {
                            ph.ShowPath = System.IO.Path.ChangeExtension(fullpath, ".tmb");
                        }
                     
                    }
                    string datafoto = "";

                    ExifManager.ExifTagCollection exif=null;
            
                     
                    // EXIF is read only for single photos that exist. The DateTime tag text is
                    // split on ':' and ' ' into year, month, day, hour, minute and second, and any
                    // missing or unparsable field becomes 0.
                    if (!ph.IsMultiFoto && File.Exists(ph.FullPath))
                          {
                              try
                              {
                                  exif = new ExifManager.ExifTagCollection(ph.FullPath);

                                  if (exif != null)
                              {
                                   if (exif.Count() > 0)
                                  {

                                      var dataexif = exif[(ushort)ExifManager.ExifTagID.DateTime];
                                      if (dataexif != null)
                                      {

                                          datafoto = dataexif.Value.ToString();
                                          string[] splitdata = datafoto.Split(new char[] { ':', ' ' });
                                          int year = 0;
                                          if (splitdata.Length > 0)
                                          {
                                              int.TryParse(splitdata[0], out year);
                                          }
                                          int month = 0;
                                          if (splitdata.Length > 1)
                                          {
                                              int.TryParse(splitdata[1], out month);
                                          }
                                          int day = 0;
                                          if (splitdata.Length > 2)
                                          {
                                              int.TryParse(splitdata[2], out day);
                                          }
                                          int hour = 0;
                                          if (splitdata.Length > 3)
                                          {
                                              int.TryParse(splitdata[3], out hour);
                                          }
                                          int minute = 0;
                                          if (splitdata.Length > 4)
                                          {
                                              int.TryParse(splitdata[4], out minute);
                                          }
                                          int second = 0;
                                          if (splitdata.Length > 5)
                                          {
                                              int.TryParse(splitdata[5], out second);
                                          }
                                          // If year, month or day is not positive, datafoto keeps
                                          // the raw EXIF text. An impossible date such as month 13
                                          // throws inside the try and leaves datafoto empty.
                                          if (year > 0 && month > 0 && day > 0)
                                          {
                                              try
                                              {
                                                  DateTime datae = new DateTime(year, month, day, hour, minute, second);
                                                  datafoto = datae.ToString("dddd dd/MM/yyyy HH:mm:ss");
                                              }
                                              catch
                                              {
                                                  datafoto = "";
                                              }


                                          }
                                      }
                                  }
                              }
                              }
                              catch
                              {
                                  datafoto = "";
                              }
                          }
                          // Multi-photos, unreadable EXIF data and invalid dates all fall back to
                          // the file's creation time in the same format.
                          if (datafoto == "")
                        {
                            datafoto = new FileInfo(ph.FullPath).CreationTime.ToString("dddd dd/MM/yyyy HH:mm:ss");
                        }
                        ph.Data = datafoto;
                        ph.IndexPhoto = index;
                    if (LoadFoto)
                    {
                        ph.LoadFoto(true, ph.IsMultiFoto, false);
                    }
                   
                    
                    // At this point every non-empty path has been found to exist, so this adds
                    // used photos whose path is empty.
                    if (ph.Used > 0)
                    {
                        if (!File.Exists(ph.FullPath))
                        {
                            FileMancanti.Add(ph.FullPath);
                        }
                    }

                    if (fotosvm != null)
                    {
                        fotosvm.Fotos.Add(ph);

                        if (pb != null)
                        {
                            pb.PerformStep();
                        }
                    }

                }

                if (FileMancanti.Count > 0)
                {
                    string msgmanc = "";
                    foreach (var fileMancante in FileMancanti)
                    {
                        msgmanc += fileMancante + ";" + Environment.NewLine;
                    }
                    // The message lists the missing paths and asks the user either to put the
                    // files back or to place them all in HaltoFotoScioltePath, the last folder
                    // searched above.
                    MessageBox.Show("Attenzione le seguenti immagini sono state rinominate e/o spostate e/o eliminate" + Environment.NewLine + msgmanc + Environment.NewLine + "Per proseguire, rimetti i files nelle cartelle originarie, oppure inserisci tutti i files nella seguente cartella:" + Environment.NewLine +
                        CommonData.HaltoPath.HaltoFotoScioltePath);
                }

              
                if (fotosvm != null)
                {
                    // Publishes the loaded collection as App.CurrentFotos.
                    App.CurrentFotos = fotosvm.Fotos;
                }



            return FileMancanti.Count > 0;
        }


        /// <summary>
        /// Loads a desk list into FotoDesk, keeping only entries whose full path exists. The saved
        /// IndexPhoto becomes the rotation angle, and the format size is left as NaN. The return
        /// value is the whole deserialized list, skipped entries included, so callers can read the
        /// first entry's graphic data. A missing file or bad XML yields an empty list.
        /// </summary>
        public static PhotoPrintDesks DeserializeFotoDesk(string filePath, ObservableCollection<PhotoPrint> FotoDesk, pyProgressBar pb)
        {
    
            PhotoPrintDesks files = new PhotoPrintDesks();


            if (!File.Exists(filePath))
            {
                return new PhotoPrintDesks();
            }

            Mouse.OverrideCursor = Cursors.Wait;


            XmlSerializer ser = new XmlSerializer(typeof(PhotoPrintDesks));
            try
            {
                using (var sw = new StreamReader(filePath))
                {
                    files = (PhotoPrintDesks)ser.Deserialize(sw);
                    sw.Close();
                    sw.Dispose();
                }
            }
            catch
            {
                files = new PhotoPrintDesks();
            }


      
            if (pb != null)
            {
                pb.Maximum = files.Count;
            }
            foreach (var foto in files)
            {
             
                string fullpath = foto.FullPath;
                string showpath = foto.ShowPath;

                if (showpath.Contains("pack://"))
                {
                    showpath = fullpath;
                }
                bool ismulti = foto.IsMultifoto;
                int used = foto.Used;
                double widthpx = foto.PxWidth;
                double heightpx = foto.PxHeight;
                int index = foto.IndexPhoto;

                if (File.Exists(fullpath))
                {

                    if (showpath.Contains("pack://"))
                    {
                        showpath = fullpath;
                    }

              

                    PhotoPrint ph = new PhotoPrint() { IsMultifoto = ismulti, WidthFormato = Double.NaN, HeightFormato = Double.NaN, FullPath = fullpath, ShowPath = showpath, Stretch = System.Windows.Media.Stretch.Fill, Angle = index };

                   
                    if (FotoDesk != null)
                    {
                        FotoDesk.Add(ph);

                        if (pb != null)
                        {
                            pb.PerformStep();
                        }
                    }
                }

            }

            return files;
          
        }

    

    }

    /// <summary>
    /// One saved photo record. XmlSerializer writes its public read-write properties and needs the
    /// parameterless constructor to read records back.
    /// </summary>
    [XmlRoot("objSerialize")]
    [XmlInclude(typeof(objSerialize))]
    [XmlInclude(typeof(PageContainer))]
    [Serializable]
    public class objSerialize
    {

        public objSerialize()
        {

        }


        /// <summary>
        /// Leaves the index, sizes, flags, Categoria and TipoOrderBy at their defaults, and
        /// ListaPagineOnSave null.
        /// </summary>
        public objSerialize(string FullPath, string ShowPath, int Used,string KeyFile)
        {
            this.Used = Used;
            this.FullPath = FullPath;
            this.ShowPath = ShowPath;
            this.KeyFile = KeyFile;
        }

        public objSerialize(string FullPath, string ShowPath, int Used, int IndexPhoto, bool IsMultifoto, double PxWidth, double PxHeight,string KeyFile,string Categoria)
        {
            this.Used = Used;
            this.FullPath = FullPath;
            this.ShowPath = ShowPath;
            this.IndexPhoto = IndexPhoto;
            this.IsMultifoto = IsMultifoto;
            this.PxWidth = PxWidth;
            this.PxHeight = PxHeight;
            this.KeyFile = KeyFile;
            this.Categoria = Categoria;
        }

        
        public string KeyFile
        {
            get;
            set;
        }

        public string ShowPath
        {
            get;
            set;
        }

        public string FullPath
        {
            get;
            set;
        }
        public string Categoria
        {
            get;
            set;
        }

        public int Used
        {
            get;
            set;
        }

        public int IndexPhoto
        {
            get;
            set;
        }

        public int TipoOrderBy
        {
            get;
            set;
        }

        public bool IsMultifoto
        {
            get;
            set;
        }

        public double PxWidth
        {
            get;
            set;
        }

        public double PxHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Pages that used this photo at save time. SerializeFoto(FotosVM) always sets it, possibly
        /// to an empty list; records built only by the constructors leave it null.
        /// </summary>
        public List<PageContainer> ListaPagineOnSave { get; set; } 
    }
    /// <summary>
    /// Desk record that adds calendar graphic data. The XmlInclude attributes name the brush and
    /// transform types GraficaColore can hold, so that XmlSerializer can write them.
    /// </summary>
    [XmlRoot("PhotoDesk")]
    [XmlInclude(typeof(objSerializeex))]
    [XmlInclude(typeof(CalroBex.StoreElement.H5FileInfo))]
    [XmlInclude(typeof(Brush))]
    [XmlInclude(typeof(SolidColorBrush))]
    [XmlInclude(typeof(LinearGradientBrush))]
    [XmlInclude(typeof(MatrixTransform))]
    [Serializable]
    public class objSerializeex : objSerialize
    {

        public objSerializeex()
        {

        }

        /// <summary>
        /// Leaves Categoria null, unlike the nine-argument base constructor.
        /// </summary>
        public objSerializeex(string FullPath, string ShowPath, int Used, int IndexPhoto, bool IsMultifoto, double PxWidth, double PxHeight, string KeyFile)
        {
            this.Used = Used;
            this.FullPath = FullPath;
            this.ShowPath = ShowPath;
            this.IndexPhoto = IndexPhoto;
            this.IsMultifoto = IsMultifoto;
            this.PxWidth = PxWidth;
            this.PxHeight = PxHeight;
            this.KeyFile = KeyFile;
        }

        public int IDGrafica
        {
            get;
            set;
        }


        public string PathGrafica
        {
            get;
            set;
        }

        public  Brush GraficaColore
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty list, so Files is null only if a caller sets it to null.
        /// </summary>
        private List<CalroBex.StoreElement.H5FileInfo> files = new List<CalroBex.StoreElement.H5FileInfo>();
        public List<CalroBex.StoreElement.H5FileInfo> Files
        {
            get { return files; }
            set { files = value; }
        }
    }

    /// <summary>
    /// Stores an answer together with a flag saying whether the notice is suppressed.
    /// </summary>
    [Serializable]
    public class HelpQuestion
    {
        public HelpQuestion()
        {

        }

        /// <summary>
        /// NoAvviso stores the negation of Avviso, so passing true saves false.
        /// </summary>
        public HelpQuestion(bool Avviso, string Risposta)
        {
            NoAvviso = !Avviso;
            this.Risposta = Risposta;
        }

        public bool NoAvviso
        {
            get;
            set;
        }

        public string Risposta
        {
            get;
            set;
        }
    }
}
