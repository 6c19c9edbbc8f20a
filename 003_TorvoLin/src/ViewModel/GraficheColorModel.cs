/*
 * Builds catalogues of WPF brushes (solid colours, linear gradients, radial gradients or the
 * user's saved backgrounds) and wraps each as a named CommonData.ColorCategory. The single
 * CatColors property exposes whichever catalogue was built last. Each Refresh method assembles a
 * new collection from scratch and assigns it through the CatColors setter, which raises
 * PropertyChanged so bound views switch to the new list. The methods share no other state and can
 * be called in any order; the last call wins. The private create helpers only build brushes and
 * never touch the collection. The constructor runs RefreshData, so solid colours are the initial
 * content.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace TorvoLin.ViewModel
{
    /// <summary>
    /// View Model del catalogo dei colori
    /// </summary>

    public class GraficheColorModel:INotifyPropertyChanged 
    {

        /// <summary>
        /// Backing store for CatColors. After construction it holds RefreshData's list, and each
        /// refresh replaces the whole reference instead of editing the current list.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory> colors;
      
        /// <summary>
        /// Collezione dei colori
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory> CatColors {
        
            get { return colors; }
            // The setter always raises the event, even when the same reference is assigned again,
            // because the value is not compared first.
            set { colors = value; RaisePropertyChangedEvent("CatColors"); }

        }

        /// <summary>
        /// Aggiorna la collezione dei colori con i colori standard di Windows, escluse le varianti Medium, Dark e Light
        /// </summary>
        public void RefreshData() {
            System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory> items = new System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory>();
            // Reads every public property of System.Windows.Media.Colors, one per named WPF
            // colour, and uses the property name as both the label and the colour to convert.
            System.Reflection.PropertyInfo[] pis = typeof(System.Windows.Media.Colors).GetProperties();
            foreach (System.Reflection.PropertyInfo pi in pis) {
                // Names containing "Medium", "Dark" or "Light" are dropped first. The inner test
                // then drops any remaining name containing "Green" unless it is exactly "Green".
                // For example, "DarkGreen" fails the first test, "LawnGreen" and "YellowGreen"
                // fail the second, while "Green", "Red" and "Transparent" pass. Both tests use
                // case-sensitive substring matching.
                if (!pi.Name.Contains("Medium") && !pi.Name.Contains("Dark") && !pi.Name.Contains("Light")) { 
                   if(!pi.Name.Contains("Green") || pi.Name=="Green")
                    items.Add(new CommonData.ColorCategory(pi.Name, new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(pi.Name))));
                }
            }

            // Assigned once the list is complete, so subscribers are notified one time rather than
            // once per item.
            CatColors = items;
        }

        /// <summary>
        /// Aggiorna la collezione dei colori con {colori personali}
        /// </summary>
        public void RefreshPersonal() {
            System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory> items = new System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory>();
            // Copies the saved entries into a new collection. Adding to or removing from CatColors
            // afterwards does not change the membership of App.MySettings.SfondiColors, although
            // the ColorCategory objects themselves are shared.
            foreach (CommonData.ColorCategory c in App.MySettings.SfondiColors) {
                items.Add(c);
            }

            CatColors = items;
        }

        /// <summary>
        /// Two-stop gradient from c1 at offset 0 to c2 at offset 1. Start and end points are in the
        /// 0–1 space of the filled area.
        /// </summary>
        private System.Windows.Media.LinearGradientBrush createVH(System.Windows.Media.Color c1, System.Windows.Media.Color c2, int v)
        {
            System.Windows.Media.LinearGradientBrush lgb = new System.Windows.Media.LinearGradientBrush(
                       new System.Windows.Media.GradientStopCollection() { 
                    new System.Windows.Media.GradientStop(c1 ,0),
                    new System.Windows.Media.GradientStop(c2, 1),
                           });
            
            // Only v == 1 gives a top-to-bottom gradient; every other value, including the 0 that
            // RefreshLinear passes, gives a left-to-right one.
            if (v == 1)
            {
                //Verticale
                lgb.StartPoint = new System.Windows.Point(0.5, 0);
                lgb.EndPoint = new System.Windows.Point(0.5, 1);
            }
            else
            {
                //Orizzontale
                lgb.StartPoint = new System.Windows.Point(0, 0.5);
                lgb.EndPoint = new System.Windows.Point(1, 0.5);
            }
            return lgb;
        }

        /// <summary>
        /// Five-stop banded gradient. c1 is solid from 0 to 0.15, switches sharply to c2 at 0.15,
        /// holds c2 to 0.8, and then blends back to c1 at 1. The direction follows the same v rule
        /// as createVH.
        /// </summary>
        private System.Windows.Media.LinearGradientBrush createBandaVH(System.Windows.Media.Color c1, System.Windows.Media.Color c2, int v)
        {
            System.Windows.Media.LinearGradientBrush lgb = new System.Windows.Media.LinearGradientBrush(
                       new System.Windows.Media.GradientStopCollection() { 
                    new System.Windows.Media.GradientStop(c1 ,0),
                    new System.Windows.Media.GradientStop(c1, 0.15),

                    new System.Windows.Media.GradientStop(c2 ,0.15),
                    new System.Windows.Media.GradientStop(c2, 0.8),

                    new System.Windows.Media.GradientStop(c1 ,1),
                           });

            if (v == 1)
            {
                //Verticale
                lgb.StartPoint = new System.Windows.Point(0.5, 0);
                lgb.EndPoint = new System.Windows.Point(0.5, 1);
            }
            else
            {
                //Orizzontale
                lgb.StartPoint = new System.Windows.Point(0, 0.5);
                lgb.EndPoint = new System.Windows.Point(1, 0.5);
            }
            return lgb;
        }

        private System.Windows.Media.LinearGradientBrush createAngle(System.Windows.Media.Color c1, System.Windows.Media.Color c2, double Angle)
        {
            System.Windows.Media.LinearGradientBrush lgb = new System.Windows.Media.LinearGradientBrush(
                       new System.Windows.Media.GradientStopCollection() { 
                    new System.Windows.Media.GradientStop(c1 ,0),
                    new System.Windows.Media.GradientStop(c2, 1),
                           });

            // Both endpoints come from the same angle and differ only in the flag passed to
            // AngleToPoint, so the line between them sets the gradient's direction.
            lgb.StartPoint = TorteNex.LinearColorGradient.AngleToPoint(Angle,false);
            lgb.EndPoint = TorteNex.LinearColorGradient.AngleToPoint(Angle, true);
            return lgb;
        }

        /// <summary>
        /// Aggiorna la collezione dei colori con sfondi lineari
        /// </summary>
        public void RefreshLinear() {

            System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory> items = new System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory>();
            // Each colour in c1 gets one diagonal brush per angle, so four angled variants.
            double[] angles = { 45, 135, 225, 315 };
            System.Windows.Media.Color[] c1 = { System.Windows.Media.Colors.Black, System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Green, System.Windows.Media.Colors.Gray, System.Windows.Media.Colors.Brown,System.Windows.Media.Colors.SteelBlue,System.Windows.Media.Colors.Pink,System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Violet };
            System.Windows.Media.Color[] c2 = { System.Windows.Media.Colors.White };
            // Labels are matched to c1 by position, so coloricol[i] names c1[i]. Both arrays must
            // keep the same order and length, or labels shift or the index runs past the end.
            string[] coloricol = { "Nero", "Blu", "Rosso", "Verde", "Grigio", "Marrone", "Blu acciaio", "Rosa", "Giallo", "Viola" };
          
            //Sfumature di rosa
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(247, 173, 216), System.Windows.Media.Color.FromRgb(252, 224, 241), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(238, 148, 174), System.Windows.Media.Color.FromRgb(247, 203, 216), 0)));

            //E già che ci sono, faccio anche qualche colore ("decente"), una-due sfumature rosse piacevoli sono una bazza per il packaging
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(213, 138, 146), System.Windows.Media.Color.FromRgb(236, 197, 199), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(198, 89, 103), System.Windows.Media.Color.FromRgb(224, 156, 160), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(180, 69, 87), System.Windows.Media.Color.FromRgb(238, 148, 174), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(210, 148, 137), System.Windows.Media.Color.FromRgb(240, 213, 207), 0)));
          
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(176, 101, 161), System.Windows.Media.Color.FromRgb(249, 209, 202), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(176, 101, 209), System.Windows.Media.Color.FromRgb(255, 236, 181), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(138,66,161), System.Windows.Media.Color.FromRgb(219,122, 159), 0))); //il viola è sempre bello
          
            //E in mezzo faccio anche l'azzurro, ( il possibile cielo = meteo )
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(245, 186, 211), System.Windows.Media.Color.FromRgb(110, 213, 239), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(137, 164, 191), System.Windows.Media.Color.FromRgb(176, 214, 235), 0))); //Decenti anche quelli
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(107, 214, 234), System.Windows.Media.Color.FromRgb(213, 237, 246), 0))); 
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(125, 199, 214), System.Windows.Media.Color.FromRgb(192,209, 222), 0))); 

            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(0, 154, 195), System.Windows.Media.Color.FromRgb(201, 220, 255), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(0, 121, 187), System.Windows.Media.Color.FromRgb(123, 196, 226), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(0, 123, 189), System.Windows.Media.Color.FromRgb(51, 180, 222), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(116, 198, 208), System.Windows.Media.Color.FromRgb(0, 151, 140), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(110, 213, 239), System.Windows.Media.Color.FromRgb(208, 222, 144), 0)));

            //E faccio anche dei rossi accesi che hanno una loro direzione
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(228, 48, 77), System.Windows.Media.Color.FromRgb(237, 126, 122), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(224, 0, 63), System.Windows.Media.Color.FromRgb(237, 126, 122), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(226, 0, 26), System.Windows.Media.Color.FromRgb(237, 124, 89), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(232, 106, 86), System.Windows.Media.Color.FromRgb(246, 192, 96), 0)));
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(219, 77, 74), System.Windows.Media.Color.FromRgb(255, 224, 161), 0)));

            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(255, 255, 161), System.Windows.Media.Color.FromRgb(255, 219, 89), 0)));//Lime esplosivo
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(255, 219, 85), System.Windows.Media.Color.FromRgb(119, 183, 84), 0)));//Lime esplosivo con il verde
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(119, 183, 84), System.Windows.Media.Color.FromRgb(0, 145, 65), 0)));//Verde a gradazione
            items.Add(new CommonData.ColorCategory("", createVH(System.Windows.Media.Color.FromRgb(0,145,65), System.Windows.Media.Color.FromRgb(0, 217, 215), 0)));//Verde con il piscina

            // c2 holds only White, so the outer loop runs once. No colour in c1 is White, so each
            // of the 10 colours adds 2 + 4 = 6 brushes. That gives 60 labelled entries after the
            // 27 fixed ones, 87 in all.
            foreach (System.Windows.Media.Color ce2 in c2) { 
                
                // i is reset for each ce2 and incremented whether or not the pair was skipped, so
                // it always indexes the label of the current ce1.
                int i = 0;
                foreach (System.Windows.Media.Color ce1 in c1) {
                    if (ce1 != ce2)
                    {
                        // For example, Blue gives the labels "Blu Verticali " and "Blu Orizzontale
                        // ", then "Blu D45°", "Blu D135°", "Blu D225°" and "Blu D315°", each
                        // ending as its format string shows.
                        items.Add(new CommonData.ColorCategory(coloricol[i] + " Verticali ", createVH(ce1, ce2,1)));
                        items.Add(new CommonData.ColorCategory(coloricol[i] + " Orizzontale ", createVH(ce1, ce2,0)));
                        foreach (double d in angles)
                        {
                            if (ce1 != ce2)
                            {
                                items.Add(new CommonData.ColorCategory(coloricol[i] + " D" + d.ToString() + "°" , createAngle(ce1, ce2, d)));
                            }
                        }
                    }
                    i++; 
                }
            }

            // The whole linear catalogue replaces the current CatColors in one assignment.
            CatColors = items;
        }

        /// <summary>
        /// Centred circular gradient: c1 at the middle fading to c2 at the edge of an ellipse that
        /// touches the sides of the area. The corners beyond it take c2.
        /// </summary>
        private System.Windows.Media.RadialGradientBrush createRadial(System.Windows.Media.Color c1, System.Windows.Media.Color c2)
        {
            System.Windows.Media.GradientStopCollection gsc = new System.Windows.Media.GradientStopCollection();
            gsc.Add(new System.Windows.Media.GradientStop(c1, 0));
            gsc.Add(new System.Windows.Media.GradientStop(c2, 1));
            System.Windows.Media.RadialGradientBrush rgb = new System.Windows.Media.RadialGradientBrush(gsc);
            rgb.GradientOrigin = new System.Windows.Point(0.5, 0.5);
            rgb.Center = new System.Windows.Point(0.5, 0.5);
            rgb.RadiusX = 0.5;
            rgb.RadiusY = 0.5;
            return rgb;
        }

        /// <summary>
        /// Note the order: c2 is placed at offset v and c1 at v2. With RefreshRadial's v = v2 =
        /// 0.95, c2 fills from the centre out to 95% of the radius. The colour then switches
        /// sharply to c1, which also fills the corners outside the ellipse.
        /// </summary>
        private System.Windows.Media.RadialGradientBrush createRadial(System.Windows.Media.Color c1, System.Windows.Media.Color c2,double v,double v2)
        {
            System.Windows.Media.GradientStopCollection gsc = new System.Windows.Media.GradientStopCollection();
            gsc.Add(new System.Windows.Media.GradientStop(c2, v));
            gsc.Add(new System.Windows.Media.GradientStop(c1, v2));
            System.Windows.Media.RadialGradientBrush rgb = new System.Windows.Media.RadialGradientBrush(gsc);
            rgb.GradientOrigin = new System.Windows.Point(0.5, 0.5);
            rgb.Center = new System.Windows.Point(0.5, 0.5);
            rgb.RadiusX = 0.5;
            rgb.RadiusY = 0.5;
            return rgb;
        }

        /// <summary>
        /// Origin and centre sit at the bottom-left corner with a radius equal to the full width
        /// and height. c1 starts in that corner and reaches c2 one full side away, and the far
        /// top-right corner lies outside the radius and takes c2.
        /// </summary>
        private System.Windows.Media.RadialGradientBrush createRadialAngolo(System.Windows.Media.Color c1, System.Windows.Media.Color c2)
        {
            System.Windows.Media.GradientStopCollection gsc = new System.Windows.Media.GradientStopCollection();
            gsc.Add(new System.Windows.Media.GradientStop(c1, 0));
            gsc.Add(new System.Windows.Media.GradientStop(c2, 1));
            System.Windows.Media.RadialGradientBrush rgb = new System.Windows.Media.RadialGradientBrush(gsc);
            rgb.GradientOrigin = new System.Windows.Point(0,1);
            rgb.Center = new System.Windows.Point(0, 1);
            rgb.RadiusX = 1;
            rgb.RadiusY = 1;
            return rgb;
        }

        /// <summary>
        /// The ellipse is centred on the top edge, as wide as the area on each side and half its
        /// height tall. It runs from c1 at the top, reaches c2 at 0.8 of the radius and returns to
        /// c1 at the edge, which leaves a band of c2 near the rim.
        /// </summary>
        private System.Windows.Media.RadialGradientBrush createRadialBande(System.Windows.Media.Color c1, System.Windows.Media.Color c2)
        {
            System.Windows.Media.GradientStopCollection gsc = new System.Windows.Media.GradientStopCollection();
            gsc.Add(new System.Windows.Media.GradientStop(c1, 0));
            gsc.Add(new System.Windows.Media.GradientStop(c2, 0.8));
            gsc.Add(new System.Windows.Media.GradientStop(c1, 1));
            System.Windows.Media.RadialGradientBrush rgb = new System.Windows.Media.RadialGradientBrush(gsc);
            rgb.GradientOrigin = new System.Windows.Point(0.5, 0);
            rgb.Center = new System.Windows.Point(0.5, 0);
            rgb.RadiusX = 1;
            rgb.RadiusY = 0.5;
            return rgb;
        }
        /// <summary>
        /// Aggiorna la collezione dei colori con sfondi radiali
        /// </summary>
        public void RefreshRadial() {


            System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory> items = new System.Collections.ObjectModel.ObservableCollection<CommonData.ColorCategory>();

            // c1, c2 and coloricol are the same 11 colours in the same order, so coloricol[i]
            // names c1[i]. All 11 colours are distinct, so each ce2 is skipped against exactly one
            // ce1.
            System.Windows.Media.Color[] c1 = { System.Windows.Media.Colors.White, System.Windows.Media.Colors.Black, System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Green, System.Windows.Media.Colors.Gray, System.Windows.Media.Colors.Brown, System.Windows.Media.Colors.SteelBlue, System.Windows.Media.Colors.Pink, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Violet};
            System.Windows.Media.Color[] c2 = { System.Windows.Media.Colors.White, System.Windows.Media.Colors.Black, System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Green, System.Windows.Media.Colors.Gray, System.Windows.Media.Colors.Brown, System.Windows.Media.Colors.SteelBlue, System.Windows.Media.Colors.Pink, System.Windows.Media.Colors.Yellow, System.Windows.Media.Colors.Violet};
            string[] coloricol = { "Bianco", "Nero", "Blu", "Rosso", "Verde", "Grigio", "Marrone", "Blu acciaio", "Rosa", "Giallo", "Viola" };

            // The outer loop over ce2 groups the results by second colour. There are 11 × 10 = 110
            // ordered pairs of different colours with 4 brushes each, 440 entries in all. Labels
            // come from ce1 alone, so a label such as "Blu Centrato " appears once for each of the
            // 10 other second colours.
            foreach (System.Windows.Media.Color ce2 in c2) { 
                
                int i=0;
                foreach (System.Windows.Media.Color ce1 in c1) {
                    if (ce1 != ce2)
                    {
                        // The four styles per pair are, in order: a disc with a sharp rim, a
                        // centred gradient, a corner gradient and a top band. Their labels use the
                        // first colour's name plus the style word.
                        items.Add(new CommonData.ColorCategory (coloricol[i]+" Bucato ",createRadial(ce1, ce2,0.95,0.95)));
                        items.Add(new CommonData.ColorCategory (coloricol[i]+" Centrato ",createRadial(ce1, ce2)));
                        items.Add(new CommonData.ColorCategory (coloricol[i]+" Angolo ",createRadialAngolo(ce1, ce2)));
                        items.Add(new CommonData.ColorCategory (coloricol[i]+" Banda ",createRadialBande(ce1, ce2)));
                        
                    }
                    i++;
                }
             
            }

            CatColors = items;
        }




        /// <summary>
        /// Evento di modifica colori
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Chiama l'evento
        /// </summary>
        /// <param name="propertyName"></param>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            // The event is null when no handler is attached, and raising it then would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
          
        }
        /// <summary>
        /// Costruttore, Solo dei sfondi semplici
        /// </summary>
        public GraficheColorModel() {
            // No handler can be attached yet during construction, so this first notification
            // reaches no one. It ensures CatColors already holds the solid colours when first
            // read.
            RefreshData();
        }

    }

}
