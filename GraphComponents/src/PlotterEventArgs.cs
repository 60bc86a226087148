/*
 * Event data that carries one Plotter. It is set once in the constructor and exposed read-only
 * through CurrentPlotter, so handlers see the instance the raiser passed.
 */
using System;

namespace GraphComponents
{
    public class PlotterEventArgs : EventArgs
    {
        private Plotter plotter;
        public Plotter CurrentPlotter
        {
            get
            {
                return plotter;
            }
        }

        public PlotterEventArgs(Plotter plotter)
        {
            this.plotter = plotter;
        }
    }
}
