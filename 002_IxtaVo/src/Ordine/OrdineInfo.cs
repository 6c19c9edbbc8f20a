/*
 * Holds plain data for orders. EsitoOrdine carries an order's outcome: error texts, a status code
 * and the order ID. It derives from EventArgs so it can travel as an event payload. OrdineInfo
 * gathers the settings of one order detail, such as format and color IDs, script strings, files
 * and book pockets. Neither type validates its values.
 */
using System;
using System.Collections.Generic;
using CalroBex.LibriElement;
using CommonData;

namespace IxtaVo.Ordine
{
    public class EsitoOrdine : EventArgs
    {
        public string MessaggioErrore { get; set; }
        public string MessaggioErroreWeb { get; set; }
        public int Esito { get; set; } //<0 = errore
        public int IDOrdine { get; set; }
    }

    public class OrdineInfo
    {
        /// <summary>
        /// Only LibriPocket is given an object here, so it is non-null on a new instance, while
        /// Files stays null until a caller assigns it.
        /// </summary>
        public OrdineInfo()
        {
            LibriPocket = new Pockets();
            // The explicit false matches the bool default, so a new instance starts as a non-web
            // format.
            IsFormatoWeb = false;
        }
        public int IDOrdine { get; set; }
        public int IDDettOrdine { get; set; }
        public bool CancellaFiles { get; set; }
        public int IDFormato { get; set; }
        public int NumeroCopie { get; set; }
        public int NumeroPagineLibro { get; set; }
        public int IDFormatoCopertina { get; set; }
        public int IDColoreCopertina { get; set; }
        public int IDFormatoCornice { get; set; }
        public int IDColoreCornice { get; set; }
        public int IDFormatoValigia { get; set; }
        public int IDColoreValigia { get; set; }
        public int IDFaceOffPers { get; set; } //identifica il formato faceoff
        public int IDFormatoFoil { get; set; }
        public int IDSubDettOrdine { get; set; }
        public int IDVetroSintetico { get; set; } 
        public int IDSupportoTavolo { get; set; } 
        public string ScriptFormatoFoil { get; set; }
        public string ScriptDedica { get; set; }
        public int IDFIniziali { get; set; }
        public string ScriptIniziali { get; set; }
        public int IDFInizialiScatola { get; set; }
        public string ScriptInizialiScatola { get; set; }
        public int IDFInizialiFaceoff { get; set; }
        public string ScriptInizialiFaceoff { get; set; }
        public string ScriptTessile { get; set; }
        public int IDFormatoCopertinaPrersonalizzata { get; set; }
        public string ScriptCopertinaPrersonalizzata { get; set; }
        public int IDFormatoScatolaDesign { get; set; }
        public string ScriptScatolaDesign { get; set; }
        public int Parent { get; set; }
        /// <summary>
        /// Null on a fresh instance; code reading it must check or assign it first.
        /// </summary>
        public List<FileTransferInfo> Files { get; set; }
        public Pockets LibriPocket { get; set; }
        public bool IsFormatoWeb { get; set; }
        public bool IsAccessorio { get; set; }
        public int FormatoWebIDCarrello2Dett { get; set; }
        public string NomeClienteBRIVOBEX { get; set; }
        public bool RichiediCorrezione { get; set; }
    }


}
