/*
 * Page shown inside the store's Frame where the user picks how to create a product. Two of its
 * buttons open a ProductInfoList page on the same Frame, and the back arrow steps back through
 * that Frame's history. The Frame given to the constructor is the page's only state, and it is
 * handed on to each page opened from here.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using CommonData;
using CalroBex;
using System.Runtime.Serialization.Json;

namespace TorvoLin.Store2
{
    ///<summary>    
    ///  Interaction logic for SelComposerView.xaml    
    ///</summary>    

    public partial class SelComposerView : System.Windows.Controls.Page
    {


        /// <summary>
        /// Frame that hosts this page; it is passed on to every ProductInfoList this page creates.
        /// </summary>
        Frame StoreFrame;

        public SelComposerView(Frame storeFrame)
        {
            InitializeComponent();
            StoreFrame = storeFrame;
        }

        private void Back_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no earlier entry in the Frame's journal the click does nothing, because GoBack
            // throws when there is nowhere to go back to.
            if (StoreFrame.CanGoBack)
            {
                StoreFrame.GoBack();
            }
        }

        private void UsaSilver_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void UsaSwEsterno_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void SendPhoto_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Professionali_Click(object sender, RoutedEventArgs e)
        {
            // Builds the same kind of page as arte_Click, with the same last four arguments; only
            // the second and third arguments differ.
            ProductInfoList pproductinfolist = new ProductInfoList(StoreFrame, "Professionali", "Creato da Te: Professionali", CommonData.StoreVisualization.Prodotti, CommonData.TipoComposer.Editoria, CommonData.ProvenienzaOrdine.Store, 0);
            StoreFrame.Navigate(pproductinfolist);
        }

        private void Catalogo_Click(object sender, RoutedEventArgs e)
        {

        }

        private void arte_Click(object sender, RoutedEventArgs e)
        {
            ProductInfoList pproductinfolist = new ProductInfoList(StoreFrame, "Editoria", "Creato da Te: Libri d'Arte", CommonData.StoreVisualization.Prodotti, CommonData.TipoComposer.Editoria, CommonData.ProvenienzaOrdine.Store, 0);
            StoreFrame.Navigate(pproductinfolist);
        }

        private void Xmpie_Click(object sender, RoutedEventArgs e)
        {

        }


    }
}
