/*
 * Holds one set of cover measurements: a resample width, height, X offset and Y offset, a client
 * width and height, all as doubles, plus an integer DPI. It is a plain settable holder with no
 * logic.
 */
namespace CommonData
{
    public class CoverFacts
    {
        /// <summary>
        /// Sets the six double properties to 0. iCoverDPI is not assigned here, so it keeps the int
        /// default of 0.
        /// </summary>
        public CoverFacts()
        {
            dCoverResampleWidth = 0;
            dCoverResampleHeight = 0;
            dCoverResampleXoffset = 0;
            dCoverResampleYoffest = 0;
            dCoverClientWidth = 0;
            dCoverClientHeight = 0;
        }

        /// <summary>
        /// Copies each argument into the matching property, one to one, with no range or sign
        /// checks.
        /// </summary>
        public CoverFacts(double dResampleWidth, double dResampleHeight, double dResampleXoffset, double dResampleYoffest,
            double dClientWidth,double dClientHeight,int iDPI)

        {
            dCoverResampleWidth = dResampleWidth;
            dCoverResampleHeight = dResampleHeight;
            dCoverResampleXoffset = dResampleXoffset;
            dCoverResampleYoffest = dResampleYoffest;
            dCoverClientWidth = dClientWidth;
            dCoverClientHeight = dClientHeight;
            iCoverDPI = iDPI;
        }


        public double dCoverResampleWidth { get; set; }
        
        public double dCoverResampleHeight { get; set; }
        
        public double dCoverResampleXoffset { get; set; }
        
        public double dCoverResampleYoffest { get; set; }
        
        public double dCoverClientWidth { get; set; }

        public double dCoverClientHeight { get; set; }

        public int iCoverDPI { get; set; }
    }
}
