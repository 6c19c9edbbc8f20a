/*
 * Holds one category of an effect family for display. The name, family and node are fixed by the
 * constructor. The text colour is the only value that changes and raises PropertyChanged.
 */
using CommonData;
using System;
using System.ComponentModel;

namespace FxTool.DataModel {
	public class CategoriaDettDM : INotifyPropertyChanged {

		string nodo;
		public string Nodo { get { return nodo; } }
		TagFxFamiglia tag_FxFamiglia;
		public TagFxFamiglia Tag_FxFamiglia { get { return tag_FxFamiglia; } }

		string nome;
		public string Nome { get { return nome; } }

		string colorText;
		public string ColorText {
			// Empty or null falls back to "Black" and stores it without notifying. So after
			// ColorText = "", the next read returns "Black".
			get {
				if (String.IsNullOrEmpty(colorText)) {
					return this.colorText = "Black";
				}
				return colorText;
			}
			set {
				this.colorText = value;
				OnPropertyChanged("ColorText");
			}
		}


		public CategoriaDettDM(string nomeFamigliaDett, TagFxFamiglia tagFamiglia, string sNodo)
			: base() {
			this.nome = nomeFamigliaDett;
			this.tag_FxFamiglia = tagFamiglia;
			this.nodo = sNodo;
		}


		#region INotifyPropertyChanged Membri di

		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string name) {
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null) {
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		#endregion
	}
}
