/*
 * Pairs a clipboard payload with a TypeClipBoardObject tag, letting a reader check Type before
 * casting the untyped Data.
 */
using System;
using CalroBex;

namespace CommonData
{
    public class ClipBoardObject
    {
        public ClipBoardObject(TypeClipBoardObject Type, object Data)
        {
            this.Type = Type;
            this.Data = Data;
        }

        public TypeClipBoardObject Type { get; set; }
        public object Data { get; set; }
    }        
}
