using System;

namespace CommonData
{
    /// <summary>
    /// Event argument carrying one success flag to the handler.
    /// </summary>
    public class BoolEventArg : EventArgs
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public bool Result { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoolEventArg"/> class.
        /// </summary>
        /// <param name="Result">if set to <c>true</c> [result].</param>
        public BoolEventArg(bool Result)
        {
            this.Result = Result;
        }
    }
    /// <summary>
    /// Result reports whether the update ran; NuovoListinoScaricato separately reports whether a
    /// new file was actually downloaded.
    /// </summary>
    public class AggiornaListinoEventArg : EventArgs
    {
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public bool Result { get; set; }
        public bool NuovoListinoScaricato { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="AggiornaListinoEventArg"/> class.
        /// </summary>
        /// <param name="Result">if set to <c>true</c> [result].</param>
        public AggiornaListinoEventArg(bool Result, bool NuovoListinoScaricato)
        {
            // Both flags are independent, so a handler can see Result true with
            // NuovoListinoScaricato false.
            this.Result = Result;
            this.NuovoListinoScaricato = NuovoListinoScaricato;
        }
    }
}
