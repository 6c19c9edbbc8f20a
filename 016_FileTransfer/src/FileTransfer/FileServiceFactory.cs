/*
 * Builds a client for the file transfer service from the endpoints declared in the application's
 * system.serviceModel/client configuration. When no endpoint is named, it tries the configured
 * endpoints in random order, pings each one and keeps the first that answers. If the error
 * mentions chunked transfer, it falls back to a fixed buffered endpoint. A named endpoint is used
 * directly, with no ping. Finally, when the caller turns the proxy off, the binding is set to skip
 * the default web proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Windows;

namespace FileTransfer
{
    class FileServiceFactory
    {
        /// <summary>
        /// Holds the endpoint names to try; its initial contents are replaced on every
        /// CreateFileService call by the names read from configuration.
        /// </summary>
        private static string[] ServiceList = new string[]
        {
              "BasicHttpBinding_IFileTransferServiceStreamed05"
            , "BasicHttpBinding_IFileTransferServiceStreamed02"
            , "BasicHttpBinding_IFileTransferServiceStreamed508"
            , "BasicHttpBinding_IFileTransferServiceStreamedC15"
            , "BasicHttpBinding_IFileTransferServiceStreamedC70"
            , "BasicHttpBinding_IFileTransferServiceStreamedC71"
    };
        private System.ServiceModel.Configuration.ClientSection clientSection = (System.ServiceModel.Configuration.ClientSection)System.Configuration.ConfigurationManager.GetSection("system.serviceModel/client");
        public static FileTransferClient.FileTransferServiceClient CreateFileService(bool useproxy, string service = "")
        {
            string endpointName = "";

            var clientSection = (System.ServiceModel.Configuration.ClientSection)System.Configuration.ConfigurationManager.GetSection("system.serviceModel/client");
            System.Collections.Generic.List<string> lstServices = new List<string>();
            // Endpoints whose name contains wcf, in any letter case, are left out of the candidate
            // pool.
            foreach (System.ServiceModel.Configuration.ChannelEndpointElement endpointElement in clientSection.Endpoints)
                if(!endpointElement.Name.ToLower().Contains("wcf"))
                    lstServices.Add(endpointElement.Name);
            ServiceList = lstServices.ToArray();

            FileTransfer.FileTransferClient.FileTransferServiceClient service2 = null;

            // An empty service name means picking at random; the loop runs once per candidate, so
            // three endpoints give three attempts, and each pick is removed so the random choice
            // never repeats it.
            if (service == "")
            {
                List<string> candidates = ServiceList.ToList();
                Random random = new Random();
                int attempts = candidates.Count;
                
                for (int i = 0; i < attempts; i++)
                {

                    if (endpointName == "" && candidates.Count >0)
                    {
                        endpointName = candidates[(random.Next(candidates.Count))];
                        candidates.Remove(endpointName);
                    }
                        
                    try
                    {
                        service2 = new FileTransferClient.FileTransferServiceClient(endpointName);
                        // Ping checks that the endpoint really answers before the client is
                        // returned; a failure throws into the catch below.
                        service2.Ping();
                        break;
                    }
                    catch (Exception ex)
                    {
                        // An error mentioning chunked gets a second try on the buffered endpoint;
                        // if that fails too, or the error is of another kind, the client is
                        // cleared and another random candidate is taken.
                        if (ex.Message.ToLower().Contains("chunked"))
                        {
                            try
                            {
                                service2 = new FileTransferClient.FileTransferServiceClient("BasicHttpBinding_IFileTransferServiceBuffered05");
                                service2.Ping();
                            }catch(Exception){
                                service2 = null;
                                if (candidates.Count == 0) break;
                                endpointName = candidates[(random.Next(candidates.Count))];
                                candidates.Remove(endpointName);
                                continue;                                
                            }
                        }
                        else
                        {
                            service2 = null;
                            // Once every candidate is used up the loop stops, and the method
                            // returns null.
                            if (candidates.Count == 0) break;
                            endpointName = candidates[(random.Next(candidates.Count))];
                            candidates.Remove(endpointName);

                        }
                        
                        continue;
                    }
                }
            }
            else
            {
                endpointName = service;
                service2 = new FileTransferClient.FileTransferServiceClient(service);
            }

            // Proxy settings change only when the caller disables the proxy; the cast expects the
            // configured binding to be a BasicHttpBinding.
            if (service2 != null && !useproxy)
            {
                ((System.ServiceModel.BasicHttpBinding)service2.Endpoint.Binding).BypassProxyOnLocal = !useproxy;
                ((System.ServiceModel.BasicHttpBinding)service2.Endpoint.Binding).UseDefaultWebProxy = useproxy;

            }


            return service2;
        }
    }
}
