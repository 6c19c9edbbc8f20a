/*
 * Holds the result of one generation: a status code and message, the 300 dpi image, and a file
 * name whose extension decides the encoding. The thumbnail and the encoded bytes are built on
 * first read and then cached. ImageHightResolution and NomePattern therefore have to be set before
 * either is read, and later changes to them are not reflected.
 */
using System;
using System.Text;

namespace PatternGenerator
{
    public class Pattern
    {
        string desstato = "";
        public string Desstato { get => desstato; set => desstato = value; }
        int stato = 0;
        /// <summary>
        /// 1 means success, and -1 means a failure described by Desstato.
        /// </summary>
        public int Stato { get => stato; set => stato = value; }

        System.Drawing.Image imageHightResolution = null;
        public System.Drawing.Image ImageHightResolution { get => imageHightResolution; set => imageHightResolution = value; }

        System.Drawing.Image imageLowResolution = null;
        public System.Drawing.Image ImageLowResolution
        {
            get
            {
                if (imageHightResolution != null && imageLowResolution == null)
                {
                    // The thumbnail is scaled from 300 dpi to 72 dpi, multiplying before the
                    // integer division, so 1181 px becomes 1181 * 72 / 300 = 283 px.
                    var thmbWidth = imageHightResolution.Width * 72 / 300;
                    var thmbHeight = imageHightResolution.Height * 72 / 300;
                    // GetThumbnailImage requires an abort callback, and this one never asks to
                    // abort.
                    imageLowResolution = imageHightResolution.GetThumbnailImage(thmbWidth, thmbHeight, () => false, IntPtr.Zero);
                }

                return imageLowResolution;
            }
        }


        byte[] byteImageHightResolution = null;
        public byte[] ByteImageHightResolution
        {
            get
            {
                if (byteImageHightResolution == null && imageHightResolution != null)
                {
                    using (var ms = new System.IO.MemoryStream())
                    {
                        // The extension written by Generator.CreaPattern picks the format: .png is
                        // saved as PNG, and .jpg is saved as JPEG at quality 100. A name with
                        // neither extension leaves the stream empty, and an empty array is cached.
                        if (nomePattern.Contains(".png"))
                            imageHightResolution.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        else if (nomePattern.Contains(".jpg"))
                        {

                            System.Drawing.Imaging.ImageCodecInfo jgpEncoder = null;
                            // The JPEG codec is found by matching its format GUID, and the single
                            // encoder parameter then asks for quality 100.
                            System.Drawing.Imaging.ImageCodecInfo[] codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
                            foreach (System.Drawing.Imaging.ImageCodecInfo codec in codecs)
                            {
                                if (codec.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
                                {
                                    jgpEncoder = codec;
                                    break;
                                }
                            }

                            // Creo la codifica per la qualità
                            System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Quality;

                            // Juno in un contenitore
                            System.Drawing.Imaging.EncoderParameters encoderParameters;
                            encoderParameters = new System.Drawing.Imaging.EncoderParameters(1);

                            // Imposto i parametri di qualità ( 0 qualità infima, 100 = MAX QUALITY )
                            System.Drawing.Imaging.EncoderParameter encoderParameter = new System.Drawing.Imaging.EncoderParameter(encoder, 100L);
                            encoderParameters.Param[0] = encoderParameter;
                            imageHightResolution.Save(ms, jgpEncoder, encoderParameters);
                        }

                        byteImageHightResolution = ms.ToArray();
                    }
                }
                    
                return byteImageHightResolution;
            }
        
        
        }

        string nomePattern = "";
        public string NomePattern { get => nomePattern; set => nomePattern = value; }
    }
}
