/*
 * Builds the sorted list of fonts offered to the user. The list keeps only installed system font
 * families whose names appear in ListFontCompatibili. FontFamilyEx adds name-based ordering to
 * FontFamily.
 */
using CommonData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;

namespace TorvoLin.ViewModel
{


	public class FontsVM : INotifyPropertyChanged
	{
		
		public FontsVM()
		{
			#region font
			List<System.Windows.Media.FontFamily> FontList = new List<System.Windows.Media.FontFamily>();
		
			ListFontCompatibili listaFont = new ListFontCompatibili();

			try
			{
				// A family is kept only when its ToString() text is found in the compatible list.
				// If an exception is thrown partway through, the fonts gathered so far are kept
				// unsorted and still published below.
				foreach (var fo in System.Windows.Media.Fonts.SystemFontFamilies)
				{
					if (listaFont.Contains(fo.ToString()))
					{
						FontList.Add(fo);
					}
				}
				FontList = FontList.OrderBy(font => font.ToString()).ToList();
			}
			catch (Exception e)
			{
				Trace.TraceError("errore creazione lista font " + e.Message);
				Trace.WriteLine(e);
			}

			foreach (var f in FontList)
			{
				_Fonts.Add(f);
			}

			// No handler can be attached while the constructor is still running, so this call
			// raises nothing.
			RaisePropertyChangedEvent("Fonts");


			#endregion
		}


		public ObservableCollection<FontFamily> Fonts
		{
			get
			{
				return _Fonts;
			}
		}


		ObservableCollection<FontFamily> _Fonts = new ObservableCollection<FontFamily>();


		public event PropertyChangedEventHandler PropertyChanged;

		void RaisePropertyChangedEvent(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}


	#region FontFamilyEx
	/// <summary>
	/// Orders font families by their ToString() text using string.CompareTo. Comparing with null or
	/// with anything that is not a FontFamilyEx throws ArgumentException.
	/// </summary>
	public class FontFamilyEx : FontFamily, IComparable
	{

		public int CompareTo(object obj)
		{
			FontFamilyEx p = obj as FontFamilyEx;
			if (p == null)
				throw new ArgumentException("Object is not Preson");

			return this.ToString().CompareTo(p.ToString());
		}

	}
	#endregion
}
