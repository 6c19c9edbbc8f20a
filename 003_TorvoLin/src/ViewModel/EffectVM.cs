/*
 * Builds the catalogue of image effects a view binds to and tracks which ones the user has ticked.
 * The constructor fills two lists: TopEffect holds preset entries, and the private _Effetti holds
 * shader-based effects, each tagged with an ITipoEffetto family. Effetti shows _Effetti filtered
 * by EffectFamily. EffettiSelezionati and TopEffectSelezionati are rebuilt from the IsChecked
 * flags on every read. UpdateStato sets those flags by name and then calls NotificaSelezionati,
 * because bindings only re-read the selection lists when that method raises their change notices.
 */
using GarbeRel;
using ShaderEffectLibrary;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace TorvoLin.ViewModel
{
	public class EffectVM : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		void RaisePropertyChangedEvent(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// The setter raises the notice for "Effetti", not for this property, so bindings on
		/// Effetti re-run the family filter whenever the family changes.
		/// </summary>
		public ITipoEffetto EffectFamily
		{
			get { return effectfamily; }
			set { effectfamily = value; RaisePropertyChangedEvent("Effetti"); }
		}

		
		/// <summary>
		/// Starts on Grafici, so until a family is set Effetti only exposes the entries tagged
		/// Grafici.
		/// </summary>
		ITipoEffetto effectfamily = ITipoEffetto.Grafici;

		public ObservableCollection<InfoTopEffect> TopEffect
		{
			get { return _TopEffect; }
		}
		/// <summary>
		/// Preset entries. TopEffectSelezionati and UpdateStato treat its InfoTopEffect items as
		/// EffectViewItem values, so they carry IsChecked like the shader entries.
		/// </summary>
		ObservableCollection<InfoTopEffect> _TopEffect = new ObservableCollection<InfoTopEffect>();


		/// <summary>
		/// Master list of shader effects. It is private because Effetti usually returns a filtered
		/// copy. Items are listed in the order they are added, and Where keeps that order when
		/// filtering.
		/// </summary>
		ObservableCollection<EffectViewItem> _Effetti = new ObservableCollection<EffectViewItem>();

		/// <summary>
		/// Both collections are still empty when the field initializers have run, so the Clear
		/// calls here start from an empty list and change nothing.
		/// </summary>
		public EffectVM()
		{
			TopEffect.Clear();
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Ritaglia", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/rt.png" });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Ombra", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/io.png" });
			TopEffect.Add(new InfoTopEffect("Bordino grigio") { Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ibg.png" });
			TopEffect.Add(new InfoTopEffect("Bordino bianco") { Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ibb.png" });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Pola", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ip.png" });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Ombra + bordino", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ibbo.png" });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Riflesso", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ir.png" });
			// Entries from here to the sepia one carry their own Effect and set VisibleAdvanced to
			// Collapsed. The entries above them set only a name and an image.
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Bianco/Nero", Source = "pack://application:,,,/TorvoLin;component/Images/2866544-bel-paesaggio-con-montagne-e-cielo-blu.jpg", Effect = new Monocromatico(), VisibleAdvanced = Visibility.Collapsed });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Bianco/Nero+Bordo", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ibbo.png", Effect = new Monocromatico(), VisibleAdvanced = Visibility.Collapsed });
			// The sepia entry is the only one that configures its shader's properties here. The
			// other effects use their defaults.
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Seppia", Effect = new SepiaEffect() { DarkColor = Color.FromArgb(0, 73, 33, 1), LightColor = Color.FromArgb(255, 251, 213, 181), DesaturationFactor = 0.5, Toned = 1 }, VisibleAdvanced = Visibility.Collapsed, Source = "pack://application:,,,/TorvoLin;component/Images/2866544-bel-paesaggio-con-montagne-e-cielo-blu.jpg" });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "Invecchiato", Effect = new PellicolaVecchia(), VisibleAdvanced = Visibility.Collapsed, Source = "pack://application:,,,/TorvoLin;component/Images/2866544-bel-paesaggio-con-montagne-e-cielo-blu.jpg" });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "PolaPlus", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ip.png" });
			TopEffect.Add(new InfoTopEffect() { DisplayName = "FotoInfo", Source = "pack://application:,,,/TorvoLin;component/Images/topeffect/ip.png" });

			_Effetti.Clear();
			#region Correzione Immagini
			_Effetti.Add(new EffectViewItem(new Incarnato()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			_Effetti.Add(new EffectViewItem(new MappaTonalita()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			_Effetti.Add(new EffectViewItem(new Penombra()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			_Effetti.Add(new EffectViewItem(new Regolazione()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			_Effetti.Add(new EffectViewItem(new Scurisci()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			_Effetti.Add(new EffectViewItem(new Tonalita()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			#endregion
			// FascioLuminoso is the only shader entry given its own DisplayName ("Neon"). The
			// others rely on whatever name EffectViewItem takes from the effect.
			_Effetti.Add(new EffectViewItem(new FascioLuminoso()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini, DisplayName = "Neon" });
			_Effetti.Add(new EffectViewItem(new MixerColorChannels()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			_Effetti.Add(new EffectViewItem(new Negativo()) { VisibleAdvanced = Visibility.Collapsed, Family = ITipoEffetto.Correzione_Immagini });
			// MatitaPlus is tagged Grafici even though it sits among the correction entries, so it
			// only appears with the artistic group when filtering by family.
			_Effetti.Add(new EffectViewItem(new MatitaPlus()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });

			_Effetti.Add(new EffectViewItem(new RGBChannel()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });
			_Effetti.Add(new EffectViewItem(new TrasparenzaColore()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Correzione_Immagini });

			#region Artistici
			_Effetti.Add(new EffectViewItem(new Bande()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Carboncino()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Congelato()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Fumetto()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new IngrandisciLevigato()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Matita()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Onda()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Piastrelle()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Pioggia()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Pixel()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Rilievo()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Sfera()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Sfocato()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			_Effetti.Add(new EffectViewItem(new Vetro()) { VisibleAdvanced = Visibility.Visible, Family = ITipoEffetto.Grafici });
			#endregion 
		}

		/// <summary>
		/// With Tutti the live master list is returned. For any other family a new collection is
		/// built on each read. Adding to or removing from that copy does not touch _Effetti, but
		/// the items are shared, so ticking one still changes the master entry.
		/// </summary>
		public ObservableCollection<EffectViewItem> Effetti
		{
			get
			{
				if (EffectFamily == ITipoEffetto.Tutti)
					return _Effetti;
				else
					return
					new ObservableCollection<EffectViewItem>(_Effetti.Where(x => x.Family == EffectFamily));
			}
		}

		/// <summary>
		/// A fresh snapshot is built on each read. Bindings only see new selections after
		/// NotificaSelezionati raises this property's change notice.
		/// </summary>
		public ObservableCollection<EffectViewItem> EffettiSelezionati
		{
			get
			{
				return new ObservableCollection<EffectViewItem>(_Effetti.Where(x => x.IsChecked));
			}
		}


		/// <summary>
		/// Same snapshot rule as EffettiSelezionati, applied to the preset entries.
		/// </summary>
		public ObservableCollection<EffectViewItem> TopEffectSelezionati
		{
			get
			{
				return new ObservableCollection<EffectViewItem>(_TopEffect.Where(x => x.IsChecked));
			}
		}

		/// <summary>
		/// Call this after changing IsChecked flags outside UpdateStato so views re-read both
		/// selection lists.
		/// </summary>
		public void NotificaSelezionati()
		{
			RaisePropertyChangedEvent("EffettiSelezionati");
			RaisePropertyChangedEvent("TopEffectSelezionati");
		}


		/// <summary>
		/// Matches shader entries when the string equals the effect's ToString(), and preset
		/// entries through their Exist method. Only the first match in each list is updated. If
		/// nothing matches, no flags change but the notices are still raised.
		/// </summary>
		public void UpdateStato(string s, bool value)
		{

			var foundElementsByShaderName = _Effetti.Where(x => x.Effect.ToString() == s);
			var eff1 = foundElementsByShaderName.FirstOrDefault();
			if (eff1 != null)
				eff1.IsChecked = value;

			var foundElementsBySource = TopEffect.Where(x => x.Exist(s));
			EffectViewItem eff2 = foundElementsBySource.FirstOrDefault();
			if (eff2 != null)
				eff2.IsChecked = value;

			NotificaSelezionati();

		}
	}
}
