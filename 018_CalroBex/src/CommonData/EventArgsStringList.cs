/*
 * Event data holding a list of strings as Files, stored by reference.
 */
using System;
using System.Collections.Generic;

namespace CommonData
{
    public class EventArgsStringList : EventArgs
    {
        public List<string> Files { get; set; }

        public EventArgsStringList(List<string> Files)
        {
            this.Files = Files;
        }
    }
}
