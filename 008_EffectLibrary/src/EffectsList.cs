/*
 * Builds EffectViewItem wrappers around shader effects, on first request, as four lists. One list,
 * All, holds every effect; the three others hold separate groups that together cover the same
 * effect types. Each property checks its own backing field, fills it once, and then returns that
 * same list object until ClearEffect sets all four fields back to null. Each list creates its own
 * effect instances, so an effect in All is a different object from the same effect type in a
 * group. Callers get the cached list itself, not a copy.
 */
using ShaderEffectLibrary;
using System.Collections.Generic;
using GarbeRel;
using EffectLibrary;
using System.Windows;

namespace EffectLibrary
{

    public static class EffectsList
    {
        /// <summary>
        /// Each backing field stays null until its property is first read, and returns to null
        /// after ClearEffect.
        /// </summary>
        private static List<EffectViewItem> _effects = null;
        private static List<EffectViewItem> _regolazioni = null;
        private static List<EffectViewItem> _cromatici = null;
        private static List<EffectViewItem> _speciali = null;
		
        /// <summary>
        /// Drops all four cached lists, so the next read of each property builds a fresh list with
        /// new effect and wrapper instances. Lists already handed out keep their contents but are
        /// no longer held here.
        /// </summary>
        public static void ClearEffect()
        {
            _effects = null;
            _regolazioni = null;
            _cromatici = null;
            _speciali = null;
        }
		
        /// <summary>
        /// Holds 38 entries, one per effect type, in the order added. Each of these types appears
        /// in exactly one of Regolazioni, Cromatici or Speciali. An effect added here needs a
        /// matching line in one group to keep that correspondence.
        /// </summary>
        public static List<EffectViewItem> All 
        { 
            get 
            {
                if (_effects == null)
                {
                    _effects = new List<EffectViewItem>(); 
                    // Each entry wraps a newly created effect. The object initializer runs after
                    // the EffectViewItem constructor, so it overrides any VisibleAdvanced value
                    // the constructor set.
                    _effects.Add(new EffectViewItem(new Bande()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new BandeVorticose()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Carboncino()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new CartaPiegata()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Congelato()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Contorno()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new DirezioneSfocata()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Elica()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new FascioLuminoso()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Fumetto()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Incarnato()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Increspato()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Ingrandisci()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new IngrandisciLevigato()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new MappaTonalita()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Matita()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new MixerColorChannels()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Monocromatico()) { VisibleAdvanced = Visibility.Visible });
                    // Negativo is the only effect whose VisibleAdvanced is Collapsed, here and in
                    // Cromatici. Every other entry in all four lists uses Visible.
                    _effects.Add(new EffectViewItem(new Negativo()) { VisibleAdvanced = Visibility.Collapsed });
                    // MatitaPlus follows Negativo here, but Speciali adds it last, so the two
                    // lists place it differently.
                    _effects.Add(new EffectViewItem(new MatitaPlus()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Onda()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Piastrelle()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new PellicolaVecchia()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Penombra()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Perno()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Pioggia()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Pixel()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Regolazione()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Rilievo()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new RGBChannel()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Scurisci()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new SepiaEffect()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Sfera()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Sfocato()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Tonalita()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new TrasparenzaColore()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new Vetro()) { VisibleAdvanced = Visibility.Visible });
                    _effects.Add(new EffectViewItem(new ZoomSfocato()) { VisibleAdvanced = Visibility.Visible });
                }
				// Later reads return this same list object, so a caller that adds or removes
				// entries changes what every other reader of All sees until ClearEffect runs.
				return _effects;
            }
        }
       /// <summary>
       /// Six entries, each a separate instance from the matching type in All: Incarnato,
       /// MappaTonalita, Penombra, Regolazione, Scurisci and Tonalita.
       /// </summary>
       public static List<EffectViewItem> Regolazioni 
       { 
           get
           {
               // As with All, the list is built only while the field is null, so a change to these
               // lines takes effect on the first read after start or after ClearEffect.
               if (_regolazioni == null)
               {
                   _regolazioni = new List<EffectViewItem>();
                   _regolazioni.Add(new EffectViewItem(new Incarnato()) { VisibleAdvanced = Visibility.Visible });
                   _regolazioni.Add(new EffectViewItem(new MappaTonalita()) { VisibleAdvanced = Visibility.Visible });
                   _regolazioni.Add(new EffectViewItem(new Penombra()) { VisibleAdvanced = Visibility.Visible });
                   _regolazioni.Add(new EffectViewItem(new Regolazione()) { VisibleAdvanced = Visibility.Visible });
                   _regolazioni.Add(new EffectViewItem(new Scurisci()) { VisibleAdvanced = Visibility.Visible });
                   _regolazioni.Add(new EffectViewItem(new Tonalita()) { VisibleAdvanced = Visibility.Visible });
               }
               return _regolazioni;
           }
       }
       /// <summary>
       /// Seven entries, each a new instance distinct from the one in All.
       /// </summary>
       public static List<EffectViewItem> Cromatici 
       { 
           get 
           {
               if (_cromatici == null)
               {
                   _cromatici = new List<EffectViewItem>();
                   _cromatici.Add(new EffectViewItem(new FascioLuminoso()) { VisibleAdvanced = Visibility.Visible });
                   _cromatici.Add(new EffectViewItem(new MixerColorChannels()) { VisibleAdvanced = Visibility.Visible });
                   _cromatici.Add(new EffectViewItem(new Monocromatico()) { VisibleAdvanced = Visibility.Visible });
                   // Negativo keeps VisibleAdvanced Collapsed here, matching its setting in All,
                   // so it shows the same way whichever list supplies it.
                   _cromatici.Add(new EffectViewItem(new Negativo()) { VisibleAdvanced = Visibility.Collapsed });
                   _cromatici.Add(new EffectViewItem(new RGBChannel()) { VisibleAdvanced = Visibility.Visible });
                   _cromatici.Add(new EffectViewItem(new SepiaEffect()) { VisibleAdvanced = Visibility.Visible });
                   _cromatici.Add(new EffectViewItem(new TrasparenzaColore()) { VisibleAdvanced = Visibility.Visible });
               }
               return _cromatici;               
           }
       }
       /// <summary>
       /// Twenty-five entries: every effect of All that is in neither Regolazioni nor Cromatici.
       /// This gives 6 + 7 + 25 = 38, the count of All.
       /// </summary>
       public static List<EffectViewItem> Speciali
       {
           get 
           {
               if (_speciali == null)
               {
                   _speciali = new List<EffectViewItem>();
                   _speciali.Add(new EffectViewItem(new Bande()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new BandeVorticose()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Carboncino()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new CartaPiegata()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Congelato()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Contorno()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new DirezioneSfocata()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Elica()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Fumetto()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Increspato()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Ingrandisci()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new IngrandisciLevigato()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Matita()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Onda()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Piastrelle()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new PellicolaVecchia()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Perno()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Pioggia()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Pixel()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Rilievo()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Sfera()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Sfocato()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new Vetro()) { VisibleAdvanced = Visibility.Visible });
                   _speciali.Add(new EffectViewItem(new ZoomSfocato()) { VisibleAdvanced = Visibility.Visible });
                   // MatitaPlus is appended after ZoomSfocato, unlike its position in All.
                   _speciali.Add(new EffectViewItem(new MatitaPlus()) { VisibleAdvanced = Visibility.Visible });
               }
               // Returns the cached list object, shared with every other caller until ClearEffect
               // resets the field.
               return _speciali;
           }
       }




    }
}
