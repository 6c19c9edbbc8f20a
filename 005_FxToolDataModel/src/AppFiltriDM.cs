/*
 * Filter entry of the catalogue: it reports the Filtri family, starts with IsPhotoLoader on, and
 * overrides both image-path properties so they store the value instead of throwing.
 */
using CommonData;
using System.Windows.Media.Effects;
using System.Windows;
using System.Xml.Serialization;
namespace FxTool.DataModel {
    public class AppFiltriDM : AppEffetti {

	public AppFiltriDM()
		: base() {
		IsPhotoLoader = true;
	}

	public override TagFxFamiglia GetTagFamiglia() {
		return TagFxFamiglia.Filtri;
	}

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
