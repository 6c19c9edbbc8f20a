/*
 * Event data carrying one PreventivoEsito result to subscribers.
 */
using System;

namespace TorvoLin.Manager
{
    public class EventArgsPreventivo : EventArgs
    {
        public IxtaVo.SolviMex.PreventivoEsito Preventivo { get; set; }
    }
}
