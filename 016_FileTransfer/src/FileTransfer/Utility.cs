/*
 * Static helpers that each build a fresh service client through FileServiceFactory, make one call
 * on it and return the result. Each passes an empty service name, so the factory picks a reachable
 * endpoint at random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Threading;
using FileTransfer.FileTransferClient;
using Ionic.Zip;
using CommonData;

namespace FileTransfer
{
    public class Utility
    {
        public static String Service{get;set;}

        public static Int32 GetListinoVersion()
        {
           // The proxy flag is the negation of the file check: a file named bypassproxy in
           // HaltoPath.HaltoFolderBase turns the web proxy off, and without it the proxy is used.
           FileTransferClient.FileTransferServiceClient service = FileServiceFactory.CreateFileService(!System.IO.File.Exists(System.IO.Path.Combine(HaltoPath.HaltoFolderBase, "bypassproxy")), "");

            return service.GetListinoVersion();
        }
        public static Int32 GetListinoGraficheVersion()
        {
            FileTransferClient.FileTransferServiceClient service = FileServiceFactory.CreateFileService(!System.IO.File.Exists(System.IO.Path.Combine(HaltoPath.HaltoFolderBase, "bypassproxy")), "");

            return service.GetListinoGraficheVersion();
        }
        public static Int32 GetComuniItaliaVersion()
        {
            FileTransferClient.FileTransferServiceClient service = FileServiceFactory.CreateFileService(!System.IO.File.Exists(System.IO.Path.Combine(HaltoPath.HaltoFolderBase, "bypassproxy")), "");

            return service.GetComuniItaliaVersion();
        }

        public static List<FileTransferClient.DownloadFotoInfo> GetDettOrdineFiles(Int32 IDDettOrdine, String User, String PasswordCrypt,String AccountGoogle,string Nominativo)
        {
            FileTransferClient.FileTransferServiceClient service = FileServiceFactory.CreateFileService(!System.IO.File.Exists(System.IO.Path.Combine(HaltoPath.HaltoFolderBase, "bypassproxy")), "");

            // Calls the _V2 operation, so the account and name travel with the user and encrypted
            // password; the returned array is then copied into a list.
            var info = service.GetDettOrdineFiles_V2(IDDettOrdine, User, PasswordCrypt,AccountGoogle,Nominativo);

            return info.ToList();
        }


    }
}
