/*
 * Event data holding a list of InfoFile entries; the list is stored by reference, not copied.
 */
using System;
using System.Collections.Generic;

namespace CommonData
{
    public class EventArgsInfoFile : EventArgs
    {
        public List<InfoFile> Files { get; set; }

        public EventArgsInfoFile(List<InfoFile> Files)
        {
            this.Files = Files;
        }
    }
}
