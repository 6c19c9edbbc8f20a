/*
 * Typed rectangle carrying an area, a kind, a string payload and a rotation; GetCoverAddendum
 * returns its logo and text boxes in this form.
 */
using System.Drawing;

namespace CommonData
{
   public class DataRect
    {
       /// <summary>
       /// Leaves Tipologia at its enum default and the area at zero size.
       /// </summary>
       public DataRect()
       {
           this.Area = new RectangleF();
           this.SynkableImage = "";
           this.Rotate = 0;
       }

       public DataRect(TipoDataRect Tipologia, RectangleF Area, string SynkableImage, int Rotazione = 0)
       {
           this.Area = Area;
           this.SynkableImage = SynkableImage;

           this.Tipologia = Tipologia;
           this.Rotate= Rotazione;
       }

       public TipoDataRect Tipologia { get; set; }
       /// <summary>
       /// True when Area's width or height is zero or less, as RectangleF.IsEmpty defines it.
       /// </summary>
       public bool IsEmpity { get { return this.Area.IsEmpty; } }       
       public RectangleF Area { get; set; }
       public string  SynkableImage { get; set; }
       public int Rotate { get; set; }
    }
}
