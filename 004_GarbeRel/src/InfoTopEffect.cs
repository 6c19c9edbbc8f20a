/*
 * Describes one selectable picture effect by its display name and, for names containing "bordino",
 * derives a border color from the name itself. Exist matches a requested name either exactly or
 * through a few fixed aliases. Source raises a property-change notification through the
 * EffectViewItem base, while blur, radius, opacity, color and border settings are plain
 * auto-properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Xml.Serialization;

namespace GarbeRel
{
    /// <summary>
    /// Holds metadata for an effect.  This could be merged with the effect class itself, i.e.,
    /// include DisplayName and Description properties, but this design allows for any shader effect type.
    /// </summary>
	public class InfoTopEffect: EffectViewItem
	{ 
		private string _source;
		public InfoTopEffect()
		{

		}

		public InfoTopEffect(string DisplayName)
		{
			this.DisplayName = DisplayName;
			// The check ignores case, and the color word is the second space-separated token.
			// "Bordino Blu" gives Colors.Blue, and a word outside the ten listed leaves Colore at
			// its default value. Such a name must contain at least one space.
			if (DisplayName.ToLower().Contains("bordino"))
			{
				var t=DisplayName.Split(' ')[1];
				if(t.ToLower() == "bianco") Colore = Colors.White;
				if(t.ToLower() == "grigio") Colore = Colors.Gray;
				if (t.ToLower() == "azzurro") Colore = Colors.Azure;
				if (t.ToLower() == "blu") Colore = Colors.Blue;
				if (t.ToLower() == "verde") Colore = Colors.Green;
				if (t.ToLower() == "rosso") Colore = Colors.Red;
				if (t.ToLower() == "arancio") Colore = Colors.Orange;
				if (t.ToLower() == "giallo") Colore = Colors.Yellow;
				if (t.ToLower() == "rosa") Colore = Colors.Pink;
				if (t.ToLower() == "nero") Colore = Colors.Black;
			}
		}
		/// <summary>
		/// Exact equality is tried first. Otherwise each fixed display name accepts any input
		/// containing its alias, so both "Bianco/Nero" and "Bianco/Nero+Bordo" match a string
		/// containing "Monocromatico".
		/// </summary>
		public bool Exist(string s) { if (this.DisplayName == s) return true; else
			{
				if (this.DisplayName == "Seppia" && s.Contains("Sepia")) return true;
				if (this.DisplayName == "Bianco/Nero" && s.Contains("Monocromatico")) return true;
				if (this.DisplayName == "Bianco/Nero+Bordo" && s.Contains("Monocromatico")) return true;
				if (this.DisplayName == "Invecchiato" && s.Contains("PellicolaVecchia")) return true;
			}
			return false;
		}
		public string Source
		{
			get { return _source; }
			set { _source = value; OnPropertyChanged("Source"); }
		}
		public double Blur { get; set; }
		public double Radius { get; set; }
		public double Opacity { get; set; }
		public System.Windows.Media.Color Colore { get; set; }
		
		public System.Windows.Media.Brush BrushBorder { get; set; }
		public System.Windows.Thickness ThicknessBorder { get; set; }
	}
}
