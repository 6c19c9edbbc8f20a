/*
 * Frame entry of the catalogue: it reports the Cornici family, starts with IsPhotoLoader on, and
 * overrides both image-path properties so they can be assigned instead of throwing.
 */
using CommonData;
using System.Windows.Media.Effects;
using System.Windows;
using System.Xml.Serialization;
namespace FxTool.DataModel {
    public class AppCorniciDM : AppEffetti {

	public AppCorniciDM(): base() {
		IsPhotoLoader = true;
	}

	public override TagFxFamiglia GetTagFamiglia() {
		return TagFxFamiglia.Cornici;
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
