/*
 * Defines the abstract catalogue entry that the family classes derive from, with the enums that
 * tag an entry's family, its category and the specific effect. Each subclass fixes its family by
 * overriding GetTagFamiglia and sets IsPhotoLoader in its constructor. The base stores the image
 * paths, the WPF effect and the category list in protected fields, but its setters throw, so a
 * subclass accepts a value only by overriding that property. Entries go through XmlSerializer as
 * AppEffetti, so the derived types are registered here and state that exists only at run time is
 * marked XmlIgnore.
 */
using CommonData;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Effects;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
namespace FxTool.DataModel {
	/// <summary>
	/// XmlInclude lets XmlSerializer write and read these subclasses through an AppEffetti-typed
	/// member or list, recording which type each element is.
	/// </summary>
	[XmlInclude(typeof(AppEffettiDM))]
	[XmlInclude(typeof(AppCorniciDM))]
	[XmlInclude(typeof(AppFiltriDM))]
	[XmlInclude(typeof(AppMaschereDM))]
	[XmlInclude(typeof(AppMultiFotoDM))]
	public abstract class AppEffetti : INotifyPropertyChanged {
		[field: XmlIgnore]
		private Boolean isSelected;

		#region X Serializzazione

		public string TitoloBreve { get; set; }
		public string Titolo { get; set; }
		public string PathIco { get; set; }

		public string Nodo { get; set; }

		// Categoria --> Categoria o Sotto Categoria
		public string Categoria { get; set; }

		/// <summary>
		/// Takes the category from the title prefix before the first underscore and falls back to
		/// Categoria otherwise. For example, Titolo "Vintage_Rosa" gives "Vintage" and "Rosa" gives
		/// Categoria, while "_Rosa" gives an empty string.
		/// </summary>
		public string CategoriaInner {
			get {
                string cat = Categoria;

                if (!string.IsNullOrEmpty( Titolo ) && Titolo.Contains("_") ){
                    cat = Titolo.Split('_')[0];
                }
                return cat;

            }
        }
        

		// Top
		public Boolean IsTop { get; set; }

		[XmlIgnore]
		public Boolean IsPreferiti { get; set; }

		public int PrioritaTop { get; set; }
		public int PrioritaDiTendenza { get; set; }
		public int PrioritaViraggi { get; set; }
		public int PrioritaSpeciali { get; set; }

		public TagFxApp tagFxApp { get; set; }

		/// <summary>
		/// As a public field, XmlSerializer writes and reads it, so a stored value replaces the one
		/// set by the subclass constructor.
		/// </summary>
		public Boolean IsPhotoLoader = false;
		public abstract TagFxFamiglia GetTagFamiglia();

		/// <summary>
		/// Only this property raises PropertyChanged; bound views see no change made through the
		/// other setters.
		/// </summary>
		[XmlIgnore]
		public Boolean IsSelected {
			get { return isSelected; }
			set {
				isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		#region Speciali
		Boolean isSpeciale;
		public Boolean IsSpeciale {
			get { return isSpeciale; }
			set { isSpeciale = value; }
		}
		#endregion

		#region IsSettings
		Boolean isSettings;
		public Boolean IsSettings {
			get { return isSettings; }
			set { isSettings = value; }
		}
		#endregion

		#region GraficawithImage
		GraficaWithImage graficawithImage;
		public GraficaWithImage GraficawithImage {
			get { return graficawithImage; }
			set { graficawithImage = value; }
		}
		#endregion

		#region EffectFX
		[field: XmlIgnore]
		protected Effect effectFX;

		[XmlIgnore]
		public virtual Effect EffectFX {
			get { return effectFX; }
			set { throw new Exception("Per Cornici, Filtri, maschere ecc, non ha senso lo ShaderEffect."); }
		}
		#endregion

		#region ListTagFxCategoria
		[field: XmlIgnore]
		protected List<TagFxCategoria> listTagFxCategoria;

		[XmlIgnore]
		public virtual List<TagFxCategoria> ListTagFxCategoria {
			get { return listTagFxCategoria; }
			set {
				throw new Exception("Cornici, Filtri, maschere, hanno la categoria nel listino");
			}
		}

		#endregion



		#region VisibilitySIPhLoaderDM
		/// <summary>
		/// Visible when IsPhotoLoader is true. It is the complement of VisibilityNOPhLoaderDM, so
		/// one of the pair is always Collapsed. It is computed on each read and raises no change
		/// notification.
		/// </summary>
		[XmlIgnore]
		public System.Windows.Visibility VisibilitySIPhLoaderDM {
			get {
				if (IsPhotoLoader) {
					return System.Windows.Visibility.Visible;
				}
				else {
					return System.Windows.Visibility.Collapsed;
				}
			}
		}
		#endregion

		#region VisibilityNOPhLoaderDM
		[XmlIgnore]
		public System.Windows.Visibility VisibilityNOPhLoaderDM {
			get {
				if (IsPhotoLoader) {
					return System.Windows.Visibility.Collapsed;
				}
				else {
					return System.Windows.Visibility.Visible;
				}
			}
		}

		#endregion

		#region PathFileImgTop
		protected string pathFileImgTop;

		/// <summary>
		/// Not XmlIgnore, so XmlSerializer also reads and writes it. AppMultiFotoDM keeps this
		/// setter, so assigning a path to it throws.
		/// </summary>
		public virtual string PathFileImgTop {
			get { return pathFileImgTop; }
			set {
				throw new Exception("Per questo effetto, non ha senso settara il PathFileImgTop.");
			}
		}
		#endregion

		#region PathFileMaschera
		protected string pathFileMaschera;

		/// <summary>
		/// Same pattern as PathFileImgTop: the family classes override it to store the value, and
		/// the base setter throws.
		/// </summary>
		public virtual string PathFileMaschera {
			get { return pathFileMaschera; }
			set {
				throw new Exception("Per questo effetto, non ha senso settara il PathFileMaschera.");
			}
		}
		#endregion

		#endregion


		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name) {
			// Copying the handler to a local keeps a listener that unsubscribes between the null
			// check and the call from causing a null dereference.
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null) {
				handler(this, new PropertyChangedEventArgs(name));
			}
		}
	}

	public enum TagFxCategoria {
		catTopTen,
		catViraggi,
		catSpeciali,
		catReset,

		// Names the callers use: the effects bar (TopTen, Viraggi, Speciali) filters the list built
		// with Normale, BiancoeNero and Astratto, so each pair is one category.
		TopTen = catTopTen,
		Normale = catTopTen,
		Viraggi = catViraggi,
		BiancoeNero = catViraggi,
		Speciali = catSpeciali,
		Astratto = catSpeciali,
		Reset = catReset,

		// Start categories of the composers' effect lists.
		Standard = 4,
		PROOT,
		None,
		ND,
		FotoQuadro,
	}

	public enum TagFxApp {
		Nulla,

		//Effetti
		fx_BN,//1
		fx_Seppia,
		fx_Ritaglia,
		fx_incarnato,
		fx_mappatonalita,
		fx_mixercolor,
		fx_negativo,
		fx_neon,
		fx_nitido,
		fx_penombra,
		fx_schiarisci,
		fx_RGB,
		fx_scurisci,
		fx_tonalita,


		//Cornici
		fx_BordinoBianco,
		fx_Ombra,
		fx_Polaroid,
		fx_BordinoGrigio,
		fx_PolaPlus,
		fx_FotoInfo,
		fx_PellicolaVecchia,
		fx_Puzzle,

		//Maschere
		fx_FascioLuminoso,
		fx_Riflesso,
		fx_OmbraBordo,


		//Filtri
		fx_BN_Bordo,
		/// <summary>
		/// The explicit values leave numbers with no member, for example 26 to 28, 32 and 44.
		/// Enum.IsDefined is false for these.
		/// </summary>
		fx_Bande = 29,
		fx_Carboncino,
		fx_Congelato,
		fx_Matita = 33,
		fx_Pioggia = 36,
		fx_Rilievo,
		fx_Vetro = 40,
		fx_Fumetto,
		fx_Graffiti = 43,

		//Alterazione
		fx_RegolazioneColore = 45,
		fx_Reset,

		//MultiFoto Estesa
		mf_CoverFlow = 100,
		mf_FotoApp,
		mf_Sparigliate,
		mf_MuroDiFoto,
		mf_Foto2x2,
		mf_FotoBandiere,
		mf_Sparse,
		mf_BlackWall,
		mf_Sfere,
		mf_Onde,
		mf_Gocce,
		mf_FotoBlock,//111

		// Names the callers use for the members above; each keeps the number of its member, so
		// stored values stay as they were. A value written by name (ToString, XamlWriter) may come out
		// under any of its names: fx_RegolazioneColore, which the page saves replace as text, has no other.
		NoEffect = Nulla,
		Nessuno = Nulla,
		None = Nulla,
		Nothing = Nulla,
		ND = Nulla,

		Monocromatico = fx_BN,
		B_N = fx_BN,
		SepiaEffect = fx_Seppia,
		Crop = fx_Ritaglia,
		AppDefaultCrop3 = fx_Ritaglia,
		Incarnato = fx_incarnato,
		Luminosita = fx_schiarisci,
		RGB = fx_RGB,
		Ombra = fx_scurisci,	// the catalogue's "Scurisci" effect; the shadow frame is Shadow
		Tonalita = fx_tonalita,
		BordoBianco = fx_BordinoBianco,
		AppCornFrame15 = fx_BordinoBianco,
		Shadow = fx_Ombra,
		AppDefault16 = fx_Ombra,
		Polaroid = fx_Polaroid,
		AppPola17 = fx_Polaroid,
		BordoGrigio = fx_BordinoGrigio,
		AppLineSilver18 = fx_BordinoGrigio,
		PolaPlus = fx_PolaPlus,
		AppPolaPlus19 = fx_PolaPlus,
		MyPhotoInfo = fx_FotoInfo,
		AppFotoInfo20 = fx_FotoInfo,
		Pellicola = fx_PellicolaVecchia,
		Puzzle = fx_Puzzle,
		FascioLuminoso = fx_FascioLuminoso,
		SpecialShadow = fx_Riflesso,
		AppRiflesso24 = fx_Riflesso,
		ShadowBorder = fx_OmbraBordo,
		AppShadowBordo25 = fx_OmbraBordo,
		BAndNEffBorder = fx_BN_Bordo,
		AppBN26 = fx_BN_Bordo,
		Bande = fx_Bande,
		Carboncino = fx_Carboncino,
		Congelato = fx_Congelato,
		Matita = fx_Matita,
		Pioggia = fx_Pioggia,
		Rilievo = fx_Rilievo,
		Vetro = fx_Vetro,
		Fumetto = fx_Fumetto,
		MatitaPlus = fx_Graffiti,
		Reset = fx_Reset,
		AppBrush46 = fx_Reset,

		CoverFlow = mf_CoverFlow,
		FotoApp = mf_FotoApp,
		Sparigliate = mf_Sparigliate,
		MuroDiFoto = mf_MuroDiFoto,
		IconeMaxiFoto = mf_MuroDiFoto,
		Foto2x2 = mf_Foto2x2,
		FotoBandiere = mf_FotoBandiere,
		tagWarpUno = mf_FotoBandiere,
		Sparse = mf_Sparse,
		IconePaesaggi = mf_Sparse,
		BlackWall = mf_BlackWall,
		bWall = mf_BlackWall,
		Sfere = mf_Sfere,
		tagWarpDue = mf_Sfere,
		Onde = mf_Onde,
		tagWarpTre = mf_Onde,
		Gocce = mf_Gocce,
		tagWarpQuattro = mf_Gocce,
		FotoBlock = mf_FotoBlock,

		// Tags with no member above.
		Action = 112,
		RuotaImmagine,
		tagStormPhoto,
		tagUbriacheFoto,
	}


	public enum TagFxFamiglia {
		Nulla,
		Effetti,
		Cornici,
		Filtri,
		Maschere,
		MultiFoto,
		DiTendenza,

		// Names the callers use for the members above.
		no_selezionato = Nulla,
		effetti = Effetti,
		cornici = Cornici,
		filtri = Filtri,
		Filtro = Filtri,
		maschere = Maschere,
		Tendenza = DiTendenza,
		di_tendenza = DiTendenza,

		// Reset scopes of an element and panels with no member above.
		Default = 7,
		Elemento,
		UnTaggeabile,
		Principale,
		Abbellimenti,
		Nessuna_Forme,
		TUTTO,
		EffettiFoto,
		SegnaPosto,
		FotoQuadro,
		MagicEffect,
	}
}
