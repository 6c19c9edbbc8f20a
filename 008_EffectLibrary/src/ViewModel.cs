/*
 * Gives the view a binding surface that hands out the effect lists and content types held in
 * EffectsList and ContentList. The constructor calls EffectsList.ClearEffect before any list is
 * read through the new instance. Each getter returns whatever list those holders give back.
 */
using System.Collections.Generic;
using GarbeRel;

namespace EffectLibrary
{
    public class ViewModel
    {
        public ViewModel()
        {
            // Runs on every construction, so each new ViewModel calls EffectsList.ClearEffect
            // again.
            ClearEffect();
        }

        private void ClearEffect()
        {
            EffectsList.ClearEffect();
        }

        public List<EffectViewItem> Effects
        {
            get
            {
                return EffectsList.All;
            }
        }

        public List<EffectViewItem> Regolazioni
            {
                get
                {
                    return EffectsList.Regolazioni;
                }
            }

        public List<EffectViewItem> Cromatici
        {
            get
            {
                return EffectsList.Cromatici;
            }
        }

        public List<EffectViewItem> Speciali
        {
            get
            {
                return EffectsList.Speciali;
            }
        }

        public List<ContentViewItem> ContentTypes
        {
            get
            {
                return ContentList.All;
            }
        }
    }
}
