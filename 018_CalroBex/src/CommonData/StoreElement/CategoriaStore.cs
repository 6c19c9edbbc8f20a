/*
 * Holds one store category's name, image path, tag, display mode, and animation timing and
 * offsets; a new instance starts in Thumb display mode.
 */
using System;

namespace CommonData.StoreElement
{
    public class CategoriaStore
    {
        public string NomeCategoria { get; set; }

        public string ImagePath { get; set; }

        public string Tag { get; set; }

        public StoreVisualization VisualizzazioneStore { get; set; }

        public TimeSpan StartTimeAnimation { get; set; }

        public double AnimationXTraslation { get; set; }

        public double AnimationYTraslation { get; set; }

        public CategoriaStore()
        {
            VisualizzazioneStore = StoreVisualization.Thumb;
        }

    }
}
