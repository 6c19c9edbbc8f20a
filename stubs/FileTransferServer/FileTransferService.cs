// Stand-in for the product's file service (FileService): keeps what it is sent and serves what it
// holds, in a data folder of its own:
//   files/   the files it serves by name (listino.xml, grafiche.xml, ComuniItalia.xml, sync files);
//            price list, graphics price list and towns list (IDFile -100, -200, -250) and any
//            request with DoZIP go out zipped; their versions are read from these files.
//   upload/  the photos and fonts it received, named <id><extension>, listed in upload/index.txt.
// A photo already held (same user and MD5) is answered with its id instead of being stored again.
// The files of one order (one upload GUID) form an order detail; order details are numbered 1, 2...
// in the order their first file arrived.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Xml.Linq;
using Ionic.Zip;

namespace FileService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class FileTransferService : IFileTransferService
    {
        private class FileRicevuto
        {
            public int ID;
            public string User;
            public string Guid;
            public string FileName;
            public string MD5;
            public int Width;
            public int Height;
            public int TipologiaFile;
            public string Path;
        }

        private readonly string filesDir;
        private readonly string uploadDir;
        private readonly string indexPath;
        private readonly List<FileRicevuto> ricevuti = new List<FileRicevuto>();

        public FileTransferService(string dataDir)
        {
            filesDir = Path.Combine(dataDir, "files");
            uploadDir = Path.Combine(dataDir, "upload");
            indexPath = Path.Combine(uploadDir, "index.txt");
            Directory.CreateDirectory(filesDir);
            Directory.CreateDirectory(uploadDir);
            if (File.Exists(indexPath))
            {
                foreach (string riga in File.ReadAllLines(indexPath))
                {
                    string[] c = riga.Split('\t');
                    if (c.Length < 8) continue;
                    ricevuti.Add(new FileRicevuto
                    {
                        ID = int.Parse(c[0]), User = c[1], Guid = c[2], FileName = c[3], MD5 = c[4],
                        Width = int.Parse(c[5]), Height = int.Parse(c[6]), TipologiaFile = int.Parse(c[7]),
                        Path = Path.Combine(uploadDir, c[0] + Path.GetExtension(c[3]))
                    });
                }
            }
        }

        public void Ping()
        {
        }

        public UploadEsito UploadFile_V2(RemoteFileInfo_V2 request)
        {
            string parte = Path.Combine(uploadDir, Guid.NewGuid().ToString("N") + ".part");
            string md5;
            long ricevutiBytes = 0;
            try
            {
                using (MD5 hash = System.Security.Cryptography.MD5.Create())
                using (FileStream outStream = File.Create(parte))
                {
                    byte[] buffer = new byte[65536];
                    int letti;
                    while ((letti = request.FileByteStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        outStream.Write(buffer, 0, letti);
                        hash.TransformBlock(buffer, 0, letti, null, 0);
                        ricevutiBytes += letti;
                    }
                    hash.TransformFinalBlock(new byte[0], 0, 0);
                    md5 = Convert.ToBase64String(hash.Hash);
                }
                // A transfer cut short does not match the length and checksum the client sent.
                if (request.Length > 0 && request.Length != ricevutiBytes)
                    throw new FaultException("File incompleto: ricevuti " + ricevutiBytes + " byte di " + request.Length);
                if (!string.IsNullOrEmpty(request.MD5) && request.MD5 != md5)
                    throw new FaultException("Checksum MD5 errato per " + request.FileName);
            }
            catch
            {
                File.Delete(parte);
                throw;
            }

            lock (ricevuti)
            {
                FileRicevuto file = new FileRicevuto
                {
                    ID = ricevuti.Count == 0 ? 1 : ricevuti.Max(r => r.ID) + 1,
                    User = request.User ?? "", Guid = request.GUID ?? "", FileName = Path.GetFileName(request.FileName ?? ""), MD5 = md5,
                    Width = request.PixelWidth, Height = request.PixelHeight, TipologiaFile = request.TipologiaFile
                };
                file.Path = Path.Combine(uploadDir, file.ID + Path.GetExtension(file.FileName));
                File.Move(parte, file.Path);
                ricevuti.Add(file);
                File.AppendAllText(indexPath, string.Join("\t", new[] { file.ID.ToString(), Pulito(file.User), Pulito(file.Guid), Pulito(file.FileName), file.MD5,
                    file.Width.ToString(), file.Height.ToString(), file.TipologiaFile.ToString() }) + Environment.NewLine);
                Console.WriteLine("Ricevuto " + file.FileName + " -> id " + file.ID);
                return new UploadEsito { IDFoto = file.ID };
            }
        }

        public int CheckFileExistMD5_V2(string User, string Password, string FileName, long Dimensione, int PixelHeight, int PixelWidth, string MD5, string AccountGoogle, string Nominativo)
        {
            lock (ricevuti)
            {
                FileRicevuto file = ricevuti.FirstOrDefault(r => r.User == (User ?? "") && r.MD5 == MD5);
                return file == null ? 0 : file.ID;
            }
        }

        public FotoExistsEsito FileExists_V2(int IDFoto, string User, string PasswordCrypt, string AccountGoogle, string Nominativo)
        {
            FileRicevuto file = Trova(IDFoto);
            if (file == null || !File.Exists(file.Path))
                return new FotoExistsEsito { IsFotoPresent = false };
            return new FotoExistsEsito { IsFotoPresent = true, WidthFoto = file.Width, HeigthFoto = file.Height };
        }

        public SyncFileInfo DownloadFile(DownloadRequest request)
        {
            string path = Path.Combine(filesDir, Path.GetFileName(request.NomeFile ?? ""));
            if (!File.Exists(path))
            {
                // Photos of an order are asked for by their id.
                FileRicevuto file = Trova(request.IDFile);
                if (file == null || !File.Exists(file.Path))
                    throw new FaultException("File non presente sul server: " + request.NomeFile + " (" + request.IDFile + ")");
                path = file.Path;
            }

            Stream stream;
            if (request.DoZIP || request.IDFile == -100 || request.IDFile == -200 || request.IDFile == -250)
            {
                MemoryStream zipped = new MemoryStream();
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddFile(path, "");
                    zip.Save(zipped);
                }
                zipped.Position = 0;
                stream = zipped;
            }
            else
            {
                stream = File.OpenRead(path);
            }
            return new SyncFileInfo { FileType = request.TipoFileDwnld, Length = stream.Length, FileByteStream = stream };
        }

        public DownloadFotoInfo[] GetDettOrdineFiles_V2(int IDDettOrdine, string User, string PasswordCrypt, string AccountGoogle, string Nominativo)
        {
            lock (ricevuti)
            {
                List<string> ordini = ricevuti.Select(r => r.Guid).Where(g => g != "").Distinct().ToList();
                if (IDDettOrdine < 1 || IDDettOrdine > ordini.Count)
                    return new DownloadFotoInfo[0];
                string guid = ordini[IDDettOrdine - 1];
                return ricevuti.Where(r => r.Guid == guid && r.User == (User ?? ""))
                               .Select(r => new DownloadFotoInfo { IDFoto = r.ID, Estensione = Path.GetExtension(r.FileName) })
                               .ToArray();
            }
        }

        /// <summary>
        /// The "Versione" node of the price list, where the program's loader (NodoManager.LoadFromXML,
        /// GetListaNodi("Versione")) finds it: the element Versione under Root, its number in Value.
        /// </summary>
        public int GetListinoVersion()
        {
            return VersioneNodo(Path.Combine(filesDir, "listino.xml"));
        }

        public int GetListinoGraficheVersion()
        {
            return VersioneNodo(Path.Combine(filesDir, "grafiche.xml"));
        }

        /// <summary>
        /// The version attribute of the towns list's root, ComuniItalia.
        /// </summary>
        public int GetComuniItaliaVersion()
        {
            string path = Path.Combine(filesDir, "ComuniItalia.xml");
            if (!File.Exists(path)) return 0;
            XAttribute version = XDocument.Load(path).Root.Attribute("version");
            return version == null ? 0 : int.Parse(version.Value);
        }

        private static int VersioneNodo(string path)
        {
            if (!File.Exists(path)) return 0;
            XElement root = XDocument.Load(path).Descendants("Root").FirstOrDefault();
            XElement valore = root == null ? null : root.Elements("Versione").Elements("Value").FirstOrDefault();
            return valore == null ? 0 : int.Parse(valore.Value.Trim());
        }

        private FileRicevuto Trova(int id)
        {
            lock (ricevuti)
            {
                return ricevuti.FirstOrDefault(r => r.ID == id);
            }
        }

        private static string Pulito(string testo)
        {
            return testo.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }
    }
}
