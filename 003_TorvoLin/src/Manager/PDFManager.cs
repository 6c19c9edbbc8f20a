/*
 * Saves and restores a PDFVM's list of PDF entries, each pairing a file with a PDF folder, as an
 * XML file written by XmlSerializer over List<objPDF>. SerializePDF writes new objPDF objects
 * built from the view model's entries. GetPDFPath reads back only the stored file paths.
 * DeserializePDF reads the entries, tries to relocate any missing file, fills the view model, and
 * rewrites the XML when paths were repaired and every file was found.
 */
using CommonData;
using System;
using System.IO;
using System.Windows.Input;
using TorteNex;
using TorvoLin.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace TorvoLin.Manager
{
    public class PDFManager
    {
        /// <summary>
        /// Overwrites FilePath with the current entries of pdfvm.PDFs.
        /// </summary>
        public static void SerializePDF(string FilePath, PDFVM pdfvm)
        {
            List<TorvoLin.ViewModel.objPDF> objs = new List<ViewModel.objPDF>();
            foreach (TorvoLin.ViewModel.objPDF o in pdfvm.PDFs)
            {
                objs.Add(new ViewModel.objPDF(o.File, o.DirPDF));
            }
            XmlSerializer SerializerDoc = new XmlSerializer(typeof(List<TorvoLin.ViewModel.objPDF>));
            using (StreamWriter wr = new StreamWriter(FilePath))
            {
                SerializerDoc.Serialize(wr, objs);
                wr.Close();
                wr.Dispose();
            }
        }

        /// <summary>
        /// Returns every stored file path as written, without checking whether the files exist. A
        /// missing or unreadable list file gives an empty list.
        /// </summary>
        public static List<string> GetPDFPath(string FilePath)
        {
            List<string> errorPath = new List<string>();
            if (File.Exists(FilePath) == false)
            {
                return errorPath;
            }
            {
                // The wait cursor is set only when the list file exists.
                Mouse.OverrideCursor = Cursors.Wait;
                List<TorvoLin.ViewModel.objPDF> objs = null;
                XmlSerializer SerializerDoc = new XmlSerializer(typeof(List<TorvoLin.ViewModel.objPDF>));

                try
                {
                    using (StreamReader wr = new StreamReader(FilePath))
                    {
                        objs = (List<TorvoLin.ViewModel.objPDF>)SerializerDoc.Deserialize(wr);
                        wr.Close();
                        wr.Dispose();
                    }
                }
                catch
                {
                    objs = new List<TorvoLin.ViewModel.objPDF>();
                }

                if (objs != null)
                { 
                    foreach (TorvoLin.ViewModel.objPDF o in objs)
                    {
                        errorPath.Add(o.File);
                    }
                }
            }
            return errorPath;
        }

        /// <summary>
        /// Loads the list into pdfvm, each entry with its path repaired when the file was moved. It
        /// returns true only when some file could not be found.
        /// </summary>
        public static bool DeserializePDF(string FilePath, PDFVM pdfvm)
        {
            List<string> errorPath = new List<string>();
            // A missing list file returns false and leaves pdfvm untouched.
            if (File.Exists(FilePath)==false)
            {
                return false;
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Wait;
                List<TorvoLin.ViewModel.objPDF> objs = null;
                XmlSerializer SerializerDoc = new XmlSerializer(typeof(List<TorvoLin.ViewModel.objPDF>));

                try
                {
                    using (StreamReader wr = new StreamReader(FilePath))
                    {
                        objs = (List<TorvoLin.ViewModel.objPDF>)SerializerDoc.Deserialize(wr);
                        wr.Close();
                        wr.Dispose();
                    }
                }
                catch
                {
                    // Unreadable XML is treated as an empty list, so nothing is added and the
                    // method returns false.
                    objs = new List<TorvoLin.ViewModel.objPDF>();
                }
                bool hasChangePath = false;
                if (objs != null)
                {
                    foreach (TorvoLin.ViewModel.objPDF o in objs)
                    {
                        string pdfPath = o.File;
                        string dirPDFPath = o.DirPDF;
                        // A missing file is searched for first next to the list file, then under
                        // HaltoFotoScioltePath, keeping only its file name. DirPDF is rebased from
                        // its first "PDF" occurrence (case-sensitive). For example, with the list
                        // at D:\Bk\l.xml, C:\Old\PDF\A\x.pdf becomes D:\Bk\x.pdf, and DirPDF
                        // C:\Old\PDF\A becomes D:\Bk\PDF\A.
                        if (File.Exists(pdfPath) == false)
                        {
                            hasChangePath = true;
                            //Proviamo craerl path relativo
                            pdfPath = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, System.IO.Path.GetFileName(pdfPath));
                            if (dirPDFPath.Contains("PDF"))
                            {
                                dirPDFPath = System.IO.Path.Combine(new FileInfo(FilePath).DirectoryName, dirPDFPath.Substring(dirPDFPath.IndexOf("PDF")));
                            }
                            if (File.Exists(pdfPath) == false)
                            {
                                // provimao icercario nel dir normale partendo dal nome del file
                                pdfPath = System.IO.Path.Combine(HaltoPath.HaltoFotoScioltePath, Path.GetFileName(pdfPath));
                                if (dirPDFPath.Contains("PDF"))
                                {
                                    dirPDFPath = System.IO.Path.Combine(HaltoPath.HaltoFotoScioltePath, dirPDFPath.Substring(dirPDFPath.IndexOf("PDF")));
                                }

                                if (File.Exists(pdfPath) == false)
                                {
                                    // A missing file whose DirPDF is empty is not reported.
                                    if (dirPDFPath != "")
                                    {
                                        errorPath.Add(o.File);
                                    }
                                }
                            }
                        }
                        // The entry is added with the last path tried, even if that file was not
                        // found.
                        o.File = pdfPath;
                        o.DirPDF = dirPDFPath;
                        pdfvm.PDFs.Add(new ViewModel.objPDF(o.File, o.DirPDF));

                    }
                }

                // Any missing file is reported by its original path, one per line, and the list
                // file is then left unchanged.
                if (errorPath.Count > 0)
                {
                    string filePath = "";
                    foreach (string s in errorPath)
                    {
                        filePath += s + ";" + Environment.NewLine;
                    }
                    MessageBox.Show("Attenzione i seguenti file sono state rinominati e/o spostati e/o eliminati" + Environment.NewLine + filePath);
                }
                else
                {
                    // objs already holds the repaired paths, so saving it persists the relocation
                    // for the next load.
                    if (hasChangePath)
                    {
                        XmlSerializer SerializerDoc2 = new XmlSerializer(typeof(List<TorvoLin.ViewModel.objPDF>));
                        using (StreamWriter wr = new StreamWriter(FilePath))
                        {
                            SerializerDoc2.Serialize(wr, objs);
                            wr.Close();
                            wr.Dispose();
                        }
                    }
                }
            }
            // True only when at least one missing file was reported.
            return errorPath.Count > 0;
        }
    }
}
