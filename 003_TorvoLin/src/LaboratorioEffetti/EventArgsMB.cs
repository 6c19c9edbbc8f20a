/*
 * Event data that carries a single MBType value to event handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace TorvoLin.LaboratorioEffetti {
    public class EventArgsMB : EventArgs {
        public MBType MBType { get; set; }

    }
}
