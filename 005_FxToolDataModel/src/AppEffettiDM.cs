/*
 * Effect entry of the catalogue: it reports the Effetti family and starts with IsPhotoLoader off.
 * Unlike the base, it accepts a WPF Effect and a category list, and both stay out of the XML.
 */
using CommonData;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.Windows;
using System.Xml.Serialization;

namespace FxTool.DataModel {
    public class AppEffettiDM : AppEffetti {

	public AppEffettiDM(): base() {
		IsPhotoLoader = false;
	}

	public override TagFxFamiglia GetTagFamiglia() {
		return TagFxFamiglia.Effetti;
	}

	#region EffectFX

	#region EffectFX
	[XmlIgnore]
	public override Effect EffectFX {
		get { return effectFX; }
		set { effectFX = value; }
	}
	#endregion
	[XmlIgnore]
	public override List<TagFxCategoria> ListTagFxCategoria {
		get {
			if (listTagFxCategoria == null) {
				listTagFxCategoria = new List<TagFxCategoria>();
			}

			return listTagFxCategoria;
		}
		set {
			if (listTagFxCategoria == null) {
				listTagFxCategoria = new List<TagFxCategoria>();
			}

			listTagFxCategoria = value;
		}
	}

	#endregion

	#region PathFileImgTop
	public override string PathFileImgTop {
		get { return pathFileImgTop; }
		set { pathFileImgTop = value; }
	}
	#endregion

	#region PathFileMaschera
	public override string PathFileMaschera {
		get { return pathFileMaschera; }
		set { pathFileMaschera = value; }
	}
	#endregion
}
}
