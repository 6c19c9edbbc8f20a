using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace CommonData
{
    /// <summary>
    /// One entry of the help assistant: a sample question and its answers.
    /// </summary>
    public class H5HelpVoce
    {
        public string Domanda { get; set; }

        public List<string> Risposte { get; set; } = new List<string>();
    }

    /// <summary>
    /// The help assistant's answers, shipped beside the program as help.xml (a list of H5HelpVoce).
    /// A question is matched word by word against each entry's sample question.
    /// </summary>
    public class H5HelpManager
    {
        public List<H5HelpVoce> Voci { get; set; } = new List<H5HelpVoce>();

        public static string HelpPath { get { return Path.Combine(ZentazoPath.ApplicationPath, "help.xml"); } }

        /// <summary>
        /// Reads help.xml; a missing or unreadable file gives an assistant with no answers.
        /// </summary>
        public static H5HelpManager Load()
        {
            return Load(HelpPath);
        }

        public static H5HelpManager Load(string path)
        {
            H5HelpManager help = new H5HelpManager();
            try
            {
                if (File.Exists(path))
                {
                    using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        help.Voci = (List<H5HelpVoce>)new XmlSerializer(typeof(List<H5HelpVoce>)).Deserialize(fs);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Help non caricato: " + ex.Message);
            }
            return help;
        }

        /// <summary>
        /// Entries sharing words with the question, best first. Each item is { List&lt;string&gt;
        /// answers, int accuracy }: the percentage of the question's words found in the entry's
        /// sample question. Words are compared ignoring case; words shorter than 3 letters are skipped.
        /// </summary>
        public List<object[]> TrovaRisposte(string domanda)
        {
            List<string> parole = Parole(domanda);
            List<object[]> risultato = new List<object[]>();
            if (parole.Count == 0)
                return risultato;
            foreach (H5HelpVoce voce in Voci)
            {
                if (voce.Risposte == null || voce.Risposte.Count == 0)
                    continue;
                List<string> paroleVoce = Parole(voce.Domanda);
                int trovate = parole.Count(p => paroleVoce.Contains(p));
                if (trovate > 0)
                    risultato.Add(new object[] { voce.Risposte, trovate * 100 / parole.Count });
            }
            return risultato.OrderByDescending(r => (int)r[1]).ToList();
        }

        private static List<string> Parole(string testo)
        {
            if (string.IsNullOrEmpty(testo))
                return new List<string>();
            return testo.ToLowerInvariant()
                .Split(testo.Where(c => !char.IsLetterOrDigit(c)).Distinct().ToArray(), StringSplitOptions.RemoveEmptyEntries)
                .Where(p => p.Length >= 3)
                .Distinct()
                .ToList();
        }
    }
}
