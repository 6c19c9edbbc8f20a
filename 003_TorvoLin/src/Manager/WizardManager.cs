/*
 * Starts a named guided procedure. The name is mapped to a code, and only "facebook" in any letter
 * case is recognised; it gets an InfoWizard with four pages, opened as a modal dialog owned by the
 * given window. Any other name shows a "not available" message instead. IWizard, IWizardStep and
 * InfoWizard are plain containers describing the pages handed to the wizard window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TorvoLin.Manager;


namespace TorvoLin.Manager
{
    public class WizardManager
    {
        /// <summary>
        /// Comparison is case-insensitive through ToLower, and a null name throws; "Facebook" gives
        /// 1, anything else gives 0.
        /// </summary>
        private static int convertWizardNameToCodWizard(string wizardName)
        {
            if (wizardName.ToLower() == "facebook")
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Other names get the generic title and an empty page list; only "facebook" adds pages.
        /// </summary>
        private static InfoWizard getInfoWizard(string wizardName)
        {
            InfoWizard iwrz = new InfoWizard();
            iwrz.Titolo = "Creazione guidata";
            iwrz.WizardPages = new List<IWizard>();
            if (wizardName.ToLower() == "facebook")
            {
                // The welcome text is built line by line and handed to the first page through
                // MSGBenvenuto.
                string msg = "Benvenuti nella procedura guidata per \"il libro con le foto di facebook\" " + Environment.NewLine;
                msg = msg + "Questa procedura ti permetterà di selezionare le foto dal tuo account facebook e di impaginarle nel libro associandone i relativi commenti " + Environment.NewLine;
                msg = msg + "Fai Click su [Avanti] per continuare " + Environment.NewLine;
                msg = msg + "Fai Click su [Annulla] per uscire dal wizard " + Environment.NewLine;
 
                iwrz.Titolo = "Creazione guidata per \"Il libro con le foto di Facebook\"";
                iwrz.Key = IKeyWizard.Facebook;
                // Pages are added in display order: welcome, photo selection, book title, end. The
                // first three start with a step whose state is false and whose info is null.
                iwrz.WizardPages.Add(new IWizard()
                {
                    Stato=IStatusWizard.Normal,
                    Controllo = new TorvoLin.Wizard.Facebook.Benvenuto() { MSGBenvenuto=msg },
                    StepInfo = new IWizardStep() { Stato = false, InfoStep = null }
                });
                iwrz.WizardPages.Add(new IWizard()
                {
                    Stato = IStatusWizard.Normal,
                    Controllo = new TorvoLin.Wizard.Facebook.fcbSelectFoto(),
                    StepInfo = new IWizardStep() { Stato = false, InfoStep = null }
                });
                iwrz.WizardPages.Add(new IWizard()
                {
                    Stato = IStatusWizard.Normal,
                    Controllo = new TorvoLin.Wizard.Facebook.TitoloLibro(),
                    StepInfo = new IWizardStep() { Stato = false, InfoStep = null }
                });
                // The last page sets no StepInfo, so its StepInfo is null.
                iwrz.WizardPages.Add(new IWizard()
                {
                    Stato = IStatusWizard.Normal,
                    Controllo = new TorvoLin.Wizard.Facebook.Fine()
                });
               
            }
            return iwrz;
        }

        public static void startWizard(string wizardName,Window Owner)
        {
            int codwizard = convertWizardNameToCodWizard(wizardName);
            // Only code 1 builds and shows the wizard, so getInfoWizard is never reached with an
            // unrecognised name.
            if (codwizard == 1)
            {
                TorvoLin.Wizard.wizard w = new Wizard.wizard(getInfoWizard(wizardName)) { Owner = Owner };
                w.ShowDialog();
            }
            else
            {
                MessageBox.Show("Wizard non disponibile");
            }
        }
    }
    /// <summary>
    /// One wizard page: the control shown, its status and its step data.
    /// </summary>
    public class IWizard
    {
        public System.Windows.Controls.UserControl Controllo { get; set; }
        public IStatusWizard Stato { get; set; }
        public IWizardStep StepInfo { get; set; }
    }
    /// <summary>
    /// InfoStep holds step data of any type alongside a boolean state.
    /// </summary>
    public class IWizardStep
    {
        public object InfoStep { get; set; }
        public Boolean Stato { get; set; }
    }

    /// <summary>
    /// Key identifies the wizard; WizardPages is the ordered page list.
    /// </summary>
    public class InfoWizard
    {
        public IKeyWizard Key { get; set; }
        public string Titolo { get; set; }
        public List<IWizard> WizardPages { get; set; }
    }

   
}
