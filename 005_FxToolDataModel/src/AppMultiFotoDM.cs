/*
 * Multi-photo entry: it reports the MultiFoto family, starts with IsPhotoLoader off, and adds a
 * preview path and a photo-count range.
 */
using CommonData;
using System.Windows.Media.Effects;
using System.Windows;
using System.Xml.Serialization;
namespace FxTool.DataModel {
    public class AppMultiFotoDM : AppEffetti {

	public AppMultiFotoDM() : base() {
		IsPhotoLoader = false;
	}

	public override TagFxFamiglia GetTagFamiglia() {
		return TagFxFamiglia.MultiFoto;
	}

	public string PathAnteprima { get; set; }

	/// <summary>
	/// Neither count is checked, so MinFoto can exceed MaxFoto.
	/// </summary>
	public int MinFoto { get; set; }
	public int MaxFoto { get; set; }
}
}
