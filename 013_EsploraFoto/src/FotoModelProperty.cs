/*
 * Holds a photo-selection setup (image type, target count, minimum, block size, photos already
 * inserted, lock flag) and turns it into a short Italian status message for the current selection
 * count. The factories build instances with zero counts by default. NumFotoSelezionabili reads the
 * counts and, when a block size is set, also overwrites NumFotoCount, so repeated calls depend on
 * that stored value.
 */
using CommonData;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;

namespace EsploraFoto
{
    public class FotoModelProperty
    {
        public ImagesType ImgType { get; set; }
        
        public int NumFotoCount { get; set; }
        public int NumFotoMinCount { get; set; }
        public int NumFotoMultiple { get; set; }
        public int NumFotoGiaInserite { get; set; }
        public bool LockNumFotoCount{get;set;}

        /// <summary>
        /// Defaults to ImagesTEST with all counts zero and no lock; with those values
        /// NumFotoSelezionabili returns an empty string.
        /// </summary>
        public static FotoModelProperty FotoModelPropertyFactory(){
            return FotoModelPropertyFactory(ImagesType.ImagesTEST,0, 0, 0, 0,  false);
        }
        public static FotoModelProperty FotoModelPropertyFactory(ImagesType ImgType)
        {
            return FotoModelPropertyFactory(ImgType, 0, 0, 0, 0, false);
        }
        public static FotoModelProperty FotoModelPropertyFactory(ImagesType ImgType,  int NumFotoCount,  int NumFotoMinCount,  int NumFotoMultiple,  int NumFotoGiaInserite,  bool LockNumFotoCount)
        {
            return new FotoModelProperty(){
                ImgType = ImgType,

                NumFotoCount = NumFotoCount,
                NumFotoMinCount = NumFotoMinCount,
                NumFotoMultiple = NumFotoMultiple,
                NumFotoGiaInserite = NumFotoGiaInserite,
                LockNumFotoCount = LockNumFotoCount };
        }
        /// <summary>
        /// Count is the number of photos selected now; photos already inserted are added to it only
        /// in the block and target checks.
        /// </summary>
        public string NumFotoSelezionabili(int Count)
        {
            if(NumFotoMultiple <= 0 && NumFotoCount <= 0 && NumFotoMinCount <= 0){
                return "";
            }
            int NumFotoBlocchiCompleti = 0;
            if (NumFotoMultiple > 0)
            {
                // Integer division gives the number of full blocks, e.g. block 10, inserted 3,
                // Count 14: total 17 gives 1 block.
                int _NumFotoCount = ((Count + NumFotoGiaInserite) / NumFotoMultiple);
                NumFotoBlocchiCompleti = _NumFotoCount;
                _NumFotoCount = _NumFotoCount * NumFotoMultiple;
                // Rounds up to the next block boundary, so 17 becomes 20, and a total of 0 becomes
                // 10 because at least one block is always asked for.
                if(((Count + NumFotoGiaInserite) % NumFotoMultiple) != 0 || _NumFotoCount == 0){
                    _NumFotoCount = _NumFotoCount + NumFotoMultiple;
                }
                // Writing the rounded value back replaces any target count set through the
                // factory.
                NumFotoCount = _NumFotoCount;
            }
            // Without blocks, the minimum check uses Count alone, not the already inserted photos.
            if (NumFotoCount - (Count + NumFotoGiaInserite) > 0 || (NumFotoMultiple == 0 && NumFotoMinCount - Count > 0))
            {
                if (NumFotoMultiple != 0){
                    string NumFotoBlocchiCompletiStr = "";
                    if(NumFotoBlocchiCompleti > 0){
                        NumFotoBlocchiCompletiStr = NumFotoBlocchiCompleti == 1 ?
                            "Blocco completo" :
                            "Blocchi completi";
                        NumFotoBlocchiCompletiStr = NumFotoBlocchiCompleti.ToString() + @" " + NumFotoBlocchiCompletiStr + @"; ";
                    }
                    return NumFotoBlocchiCompletiStr + @" Seleziona almeno " +
                        (NumFotoCount - (Count + NumFotoGiaInserite)).ToString() +
                        @" foto";
                }
                else
                {
                    // With no minimum, the gap to the target is reported as needed photos.
                    if(NumFotoMinCount <= 0){
                        return (NumFotoCount - Count).ToString()
                             +@" foto necessarie";    
                    }else{
                        int valore = NumFotoMinCount - Count;
                        if(valore>0){
                            return @"Seleziona almeno " + valore.ToString();
                        }else{
                            // Minimum reached but target not yet, e.g. target 10, minimum 3, Count
                            // 5 gives "Seleziona max 5 foto".
                            return @"Seleziona max " + (NumFotoCount - Count).ToString() + @" foto";
                        }
                    }
                }
            }
            else
            {
                // Target reached exactly on a block boundary, e.g. total 20 with block 10, reports
                // "2 Blocchi completi; " instead of "Numero foto ok".
                if(NumFotoBlocchiCompleti > 0){
                    string NumFotoBlocchiCompletiStr = "";
                    NumFotoBlocchiCompletiStr = NumFotoBlocchiCompleti == 1 ?
                        "Blocco completo" :
                        "Blocchi completi";
                    NumFotoBlocchiCompletiStr = NumFotoBlocchiCompleti.ToString() + @" " + NumFotoBlocchiCompletiStr + @"; ";
                    return NumFotoBlocchiCompletiStr;
                }
                return @"Numero foto ok";
            }
        }
    }
}
