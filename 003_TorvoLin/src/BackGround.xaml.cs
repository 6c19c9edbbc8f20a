/*
 * Hosts the BackGround XAML content; if the control already has a Grid parent when constructed, it
 * spans every row and column of that grid.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ImageUtility;
using CalroBex;

namespace TorvoLin {
	/// <summary>
	/// Interaction logic for BackGround.xaml
	/// </summary>
	public partial class BackGround : UserControl {
        public BackGround() {
            InitializeComponent();
            if (Parent != null && Parent is Grid) {
                Grid.SetRowSpan(this,((Grid)Parent).RowDefinitions.Count);
                Grid.SetColumnSpan(this,((Grid)Parent).ColumnDefinitions.Count);
            }
        }
	}
}
