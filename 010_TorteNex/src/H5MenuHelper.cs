namespace TorteNex
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// Classe che fornisce metodi spausiliari per  H5Menu.
    /// </summary>
    public class H5MenuHelper
    {
        /// <summary>
        /// Restituisce l'oggetto menu che corrisponde al titolo passato
        /// Rieffettua inoltre il posizionamento calcolando l'offset dell'oggetto.
        /// </summary>
        /// <param name="container">Il contenitore degli oggetti H5Menu</param>
        /// <param name="Title">Titolo ricercato</param>
        /// <returns>Oggetto H5Menu</returns>
        public static H5Menu getMenuByTitle(Panel container, string Title)
        {
            // Running top edge of each panel: the sum of the heights and vertical margins of the
            // panels before it.
            double OffSet = 0;

            // Every child must be an H5Menu, or the cast in foreach throws. Position and
            // MiddelPosition are refreshed only up to the match.
            foreach (H5Menu itm in container.Children)
            {
                OffSet += itm.Margin.Top;
                itm.Position = new System.Windows.Point(itm.Margin.Left, OffSet);
                itm.MiddelPosition = new System.Windows.Point(itm.Margin.Left + itm.ActualWidth / 2, OffSet + itm.ActualHeight / 2);
                OffSet += itm.Margin.Bottom + itm.ActualHeight;
                // Titles are compared case-insensitively; a null Title on a panel or as the
                // argument throws. Returns null when no panel matches.
                if (itm.Title.ToLower() == Title.ToLower())
                {
                    return itm;
                }
            }

            return null;
        }
    }
}
