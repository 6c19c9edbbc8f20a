/*
 * Data types for the product catalogue. The accessory type derives its display name from the raw
 * stored name. There are two initials holders with the same members, and a dedication text that
 * round-trips through XML. The accessory owns one Iniziali object for the cover and one for the
 * box, each created on first read, and its description strings depend on whether those initials
 * exist. Dedica.Serialize produces the text that Dedica.Deserialize reads back, and Deserialize
 * returns null for any text that fails to parse.
 */
using CommonData;
using TorvoLin.Manager;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;

namespace TorvoLin.Manager
{
    public class AccessorioProfessionale
    {
        /// <summary>
        /// Derives a display name from the raw name. It lowercases the name, drops the cover and
        /// suitcase words, turns "vlg" into "Valigia", capitalises the first letter and then
        /// removes the last word. Example: "Copertina Pelle Nera 30x30" becomes "pelle nera 30x30",
        /// then "Pelle nera 30x30", which splits into three words and keeps "Pelle nera". Names
        /// starting with "senza", the name "solo blocco" and the five listed cover names come back
        /// unchanged.
        /// </summary>
        public string Nome
        {
            get
            {
                string nomereturned = nome.ToLower().Replace("copertina ", "").Replace("valigia", "").Replace("vlg", "Valigia").Trim();


                // This check uses the untouched raw name, so matching names keep their original
                // case and wording.
                if (nome.ToLower().StartsWith("senza"))
                    return nome;


                if (nome.ToLower() == "solo blocco")
                    return nome;

                // A leading asterisk is dropped before capitalising, so a raw "*Lino" shows as
                // "Lino".
                if (nomereturned.Length > 0 && nomereturned.Substring(0, 1) == "*")
                    nomereturned = nomereturned.Substring(1);
                if (nomereturned.Length > 0)
                    nomereturned = nomereturned.Substring(0, 1).ToUpper() + nomereturned.Substring(1);

                // These exact cover names are compared with the raw name after the cleanup above
                // has run, and are returned as stored.
                if (nome.ToLower() == "copertina personalizzata")
                    return nome;
                if (nome.ToLower() == "copertina unica")
                    return nome;
                if (nome.ToLower() == "copertina ricami preziosi")
                    return nome;
                if (nome.ToLower() == "copertina linea design")
                    return nome;
                if (nome.ToLower() == "copertina linea foil")
                    return nome;



                string[] nomeDivisored = nomereturned.Split(' ');
                if (nomeDivisored != null)
                {
                    // The loop below drops the last word. When that word contains "desig",
                    // "satinat", "lucid" or "person", a dummy "end" word is appended so that the
                    // dummy is dropped instead. So "Lino lucido" stays "Lino lucido", while "Lino
                    // 20x20" becomes "Lino".
                    if (nomeDivisored[nomeDivisored.Length - 1].ToLower().Contains("desig") ||
                        nomeDivisored[nomeDivisored.Length - 1].ToLower().Contains("satinat") ||
                        nomeDivisored[nomeDivisored.Length - 1].ToLower().Contains("lucid") ||
                        nomeDivisored[nomeDivisored.Length - 1].ToLower().Contains("person"))
                    {
                        Array.Resize<string>(ref nomeDivisored, nomeDivisored.Length + 1);
                        nomeDivisored[nomeDivisored.Length - 1] = "end";
                    }
                }

                nomereturned = "";
 
                    // The bound is Length - +1, that is Length - 1, so every word except the last
                    // is joined with a trailing space, which is trimmed on return.
                    for (int i=0; i < (nomeDivisored.Length-+1);i++)
                    {
                        nomereturned += nomeDivisored[i] + " ";
                    }
 

                // A one-word name leaves nothing once its last word is dropped. Two compact
                // twin-set names are mapped to readable labels here, and any other single word
                // yields an empty string.
                if (nomereturned.Trim() == "" && nomeDivisored.Length >= 1)
                {
                    if (nomeDivisored[0].ToLower().Contains("copertinatwin"))
                        nomereturned = "Copertina twin set";
                    else if (nomeDivisored[0].ToLower().Contains("scatolatwin"))
                        nomereturned = "Scatola twin set";
                }

                // Rewrites the pairs "0f", "5f", "0g" and "5g" to end in "x", so a kept word
                // "30f30" reads "30x30".
                nomereturned = nomereturned.Replace("0f", "0x");
                nomereturned = nomereturned.Replace("5f", "5x");

                nomereturned = nomereturned.Replace("0g", "0x");
                nomereturned = nomereturned.Replace("5g", "5x");


                return nomereturned.Trim();
            }
            set { nome = value; }
        }
        /// <summary>
        /// The raw stored name, without the cleanup that Nome does.
        /// </summary>
        public string NomeCompleto
        {
            get
            {
                return nome;

            }
      
        }


   

        public string Descrizione { get; set; }
        public int IDFormato { get; set; }
        public double Prezzo { get; set; }

        /// <summary>
        /// Formats Prezzo with two decimals in the current culture's currency format.
        /// </summary>
        public string PrezzoPY
        {
            get
            {
                // The price is hidden when App.IsBrivobex is set.
                if (App.IsBrivobex) return ""; else
                return Prezzo.ToString("C2");
            }
        }
        public bool IsComposer { get; set; }
        public bool IsDTF { get; set; }
        public int IsFoil { get; set; }

        string nome = "";

        /// <summary>
        /// Created on first read. Setting null only makes the next read create a fresh empty
        /// instance, so the getter never returns null.
        /// </summary>
        Iniziali hasIniziali;
        public Iniziali Iniziali
        {
            get
            {
                if (hasIniziali == null) hasIniziali = new Iniziali();
                return hasIniziali;
            }
            set
            { hasIniziali = value; }
        }

        /// <summary>
        /// Initials for the box, kept apart from the cover's and created lazily in the same way.
        /// </summary>
        Iniziali hasInizialiscatola;
        public Iniziali InizialiScatola
        {

            get
            {
                if (hasInizialiscatola == null) hasInizialiscatola = new Iniziali();
                return hasInizialiscatola;
            }
            set
            { hasInizialiscatola = value; }
        }

        /// <summary>
        /// Group label for covers. With initials it is the personalisable label. Without them, the
        /// choice depends on the static CopertineManager.isFoil rather than this item's IsFoil.
        /// Every label ends with a space.
        /// </summary>
        public string DesIniziali {
            get
            {
                if (!Iniziali.Exist)
                {
                    if (CopertineManager.isFoil > 0)
                        return "Copertine con dedica ";
                    else
                        return "Copertine classiche ";
                }
                else
                    return "Copertine personalizzabili con iniziali ";
            }
          }

        public string DesInizialiScatola
        {
            get
            {
                if (!InizialiScatola.Exist)
                    return "Scatole ";
                else
                    return "Scatole personalizzabili con iniziali ";
            }
        }

        /// <summary>
        /// Uses the cleaned name, falling back to the raw one when cleaning yields an empty string,
        /// then adds a space and the price. When the price is hidden, the text ends with that
        /// space.
        /// </summary>
        public override string ToString()
        {
            return (Nome != "" ? Nome : nome) + " " + PrezzoPY;
        }
    }

    /// <summary>
    /// Cover initials data with the same members and behaviour as Iniziali.
    /// </summary>
    public class CopertinaPersonalizzata
    {


        public double Prezzo { get; set; }
        public int IDFormato { get; set; }
        public bool Exist { get; set; }
        public string Nome1 { get; set; }
        public string Nome2 { get; set; }

        public string Iniziali1 { get; set; }
        public string Iniziali2 { get; set; }
        /// <summary>
        /// Reading either initials property writes empty strings back over null initials on the
        /// object itself. Example: "A" and "B" give "AB" here and "A-B" in InizialiScript; two
        /// nulls give "" and "-".
        /// </summary>
        public string InizialiComplete
        {
            get
            {
                if (Iniziali1 == null)
                    Iniziali1 = "";
                if (Iniziali2 == null)
                    Iniziali2 = "";

                return Iniziali1 + Iniziali2;


            }
        }

        public string InizialiScript
        {
            get
            {
                if (Iniziali1 == null)
                    Iniziali1 = "";
                if (Iniziali2 == null)
                    Iniziali2 = "";

                return Iniziali1 + "-" +Iniziali2;


            }
        }

        public int TipologiaIniziali { get; set; }


        /// <summary>
        /// Resets names, initials and type only; Prezzo, IDFormato and Exist keep their values.
        /// </summary>
        public void Clear()
        {
            Nome1 = "";
            Nome2 = "";
            Iniziali1 = "";
            Iniziali2 = "";
            TipologiaIniziali = 0;
        }


    }



    /// <summary>
    /// Initials chosen for a cover or a box; Exist decides which description the accessory shows.
    /// </summary>
    public class Iniziali
    {


        public double Prezzo { get; set; }
        public int IDFormato { get; set; }
        public bool Exist { get; set; }
        public string Nome1 { get; set; }
        public string Nome2 { get; set; }

        public string Iniziali1 { get; set; }
        public string Iniziali2 { get; set; }

        /// <summary>
        /// Applies the same null-to-empty write-back as CopertinaPersonalizzata.
        /// </summary>
        public string InizialiComplete
        {
            get
            {
                if (Iniziali1 == null)
                    Iniziali1 = "";
                if (Iniziali2 == null)
                    Iniziali2 = "";

                return Iniziali1 + Iniziali2;
                 

            }
        }

        public string InizialiScript
        {
            get
            {
                if (Iniziali1 == null)
                    Iniziali1 = "";
                if (Iniziali2 == null)
                    Iniziali2 = "";

                return Iniziali1 + "-" + Iniziali2;


            }
        }


        public int TipologiaIniziali { get; set; }


        /// <summary>
        /// Like CopertinaPersonalizzata.Clear, this leaves Prezzo, IDFormato and Exist untouched.
        /// </summary>
        public void Clear()
        {
            Nome1 = "";
            Nome2 = "";
            Iniziali1 = "";
            Iniziali2 = "";
TipologiaIniziali = 0;
        }
    }

    /// <summary>
    /// Up to three lines of dedication text plus font, size, alignment and colour, all stored as
    /// strings, with each field starting as an empty string.
    /// </summary>
    public class Dedica
    {
        string riga1 = "";

        public string Riga1
        {
            get { return riga1; }
            set { riga1 = value; }
        }
        string riga2 = "";

        public string Riga2
        {
            get { return riga2; }
            set { riga2 = value; }
        }
        string riga3 = "";

        public string Riga3
        {
            get { return riga3; }
            set { riga3 = value; }
        }

        string font = "";
        public string Font
        {
            get { return font; }
            set { font = value; }
        }


        string textAlign = "";
        public string TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; }
        }

        string fontSize = "";
        public string FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        string color = "";
        public string Color
        {
            get { return color; }
            set { color = value; }
        }

        public void Clear()
        {
            Riga1 = "";
            Riga2 = "";
            Riga3 = "";
            Font = "";
            FontSize = "";
            textAlign="";
            Color = "";
        }

        /// <summary>
        /// Parses XML written by Serialize back into a Dedica. Any failure, including null or
        /// malformed input, returns null instead of throwing. Elements missing from the XML keep
        /// their empty-string defaults.
        /// </summary>
        public static Dedica Deserialize(string ScriptDedica)
        {
            Dedica dedica = null;
            try
            {
                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(Dedica));

                // Call the Deserialize method and cast to the object type.
                using (TextReader tr = new StringReader(ScriptDedica))
                {
                    dedica = (Dedica)s.Deserialize(tr);
                    tr.Close();
                    tr.Dispose();
                }
            }
            catch (Exception)
            {
                return null;
            }

            return dedica;
        }

        /// <summary>
        /// Writes indented XML without the declaration. The empty prefix mapping stops the
        /// serializer from adding its default xsi and xsd namespace attributes.
        /// </summary>
        public string Serialize()
        {
            System.Xml.Serialization.XmlSerializer xsSubmit = new System.Xml.Serialization.XmlSerializer(typeof(Dedica));

            var sw = new StringBuilder();
          
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(sw, 
            new System.Xml.XmlWriterSettings() { Indent = true, OmitXmlDeclaration = true }))
            {
                var ns = new System.Xml.Serialization.XmlSerializerNamespaces();
                ns.Add("", "");
                xsSubmit.Serialize(writer, this, ns);
            }
            return sw.ToString(); // Your XML
        }


    }
}
